/*
 * Each time this object is enabled, the trigger button is disabled and then re-enabled one second
 * later by a coroutine.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class PopupBox : MonoBehaviour
{

    public Button TriggerBtn;
    Coroutine coroutine;
    private void OnEnable()
    {
        TriggerBtn.interactable = false;
        coroutine = StartCoroutine(DelayInteraction());
    }
    IEnumerator DelayInteraction()
    {
        yield return new WaitForSeconds(1.0f);
        TriggerBtn.interactable = true;
    }
}
