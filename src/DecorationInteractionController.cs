/*
 * Lets a decoration be pressed and dragged toward the delete zone, using the base class's drag
 * handling.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;

public class DecorationInteractionController : InteractionController
{
    void Start()
    {
        ColorBoxParent = GameObject.Find("ThirContentDup").transform;
        DeleteTriggerAnim = GameObject.Find("DeleteTrigger").GetComponent<DOTweenAnimation>();

        // drop the text for building a boxCollider2D, to replace the CustomPolygonCollider2D component. it's better efficient.
        gameObject.AddComponent<BoxCollider2D>();
    }

    public override void OnPointerDown(PointerEventData eventData)
    {
        // A press is ignored while any color box is open. Unlike bodies, a decoration does not
        // change the selected body or its sorting, and it can always target the delete zone.
        if (AnyColorBoxEnabled()) return;
        Locked = true;

        DeleteTrigger.Instance.BodyPointerId = eventData.pointerId;
        DeleteTrigger.Instance.TargetObject = gameObject;
        DeleteTriggerAnim.DOPlayForward();
    }

    public override void OnPointerUp(PointerEventData eventData)
    {
        Locked = false;
        DeleteTriggerAnim.DOPlayBackwards();
    }
}
