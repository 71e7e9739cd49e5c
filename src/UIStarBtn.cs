/*
 * On click, sends this button's sibling index up to DisplayStar, so the order of the stars sets
 * the rating.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIStarBtn : MonoBehaviour
{
    void Start()
    {
        GetComponent<Button>().onClick.AddListener(OnStarBtnClick);
    }

    public void OnStarBtnClick()
    {
        SendMessageUpwards("DisplayStar", transform.GetSiblingIndex());
    }
}
