/*
 * Handles the ends of the gacha knob and capsule animations in one script that branches on the
 * GameObject's name. Both branches reach the UIGacha on the grandparent. When the knob's animation
 * ends, the capsule animator is shown, starts its sound and begins playing. When the capsule's
 * animation ends, UIGacha.IsAniming is cleared and the capsule is hidden. OnAnimEnding on the
 * capsule also opens DisplayPopupBox after a 0.1 s delay.
 */
using UnityEngine;
using System.Collections;

public class AnimController : MonoBehaviour {

    private Animator animator;
    private Coroutine delayCoroutine;

    // Use this for initialization
    void Start () {
        animator = GetComponent<Animator>();
    }

    public void OnAnimEnding()
    {
        if (gameObject.name == "Gacha")
        {
            // Only the object named Gacha schedules the popup, and the handle is stored so
            // DelayPopup can stop its own coroutine.
            delayCoroutine = StartCoroutine(DelayPopup());
        }
    }

    public void OnAnimEnd()
    {
       animator.SetBool("Anim", false);

       // The knob ending hands over to the capsule animation; the capsule ending ends the draw and hides itself.
       if (gameObject.name == "Knob")
        {
            transform.parent.parent.GetComponent<UIGacha>().GachaAnimator.gameObject.SetActive(true);
            transform.parent.parent.GetComponent<UIGacha>().GachaAnimator.GetComponent<AudioSource>().Play();
            transform.parent.parent.GetComponent<UIGacha>().GachaAnimator.SetBool("Anim", true);
        }
        else if (gameObject.name == "Gacha")
        {
            transform.parent.parent.GetComponent<UIGacha>().IsAniming = false;
            gameObject.SetActive(false);
        }
    }

    IEnumerator DelayPopup()
    {
        yield return new WaitForSeconds(.1f);
        // DisplayPopupBox is looked up by name under the grandparent, the same transform that
        // holds UIGacha.
        transform.parent.parent.Find("DisplayPopupBox").gameObject.SetActive(true);
        StopCoroutine(delayCoroutine);
    }

}
