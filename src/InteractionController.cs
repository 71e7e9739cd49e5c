/*
 * Handles press, release and drag on a body. A press selects the body, subscribes gesture
 * handling, shows its selection box, and moves it to the top of the draw order. While more than
 * one body exists, it also makes the body a target for the delete zone. Release undoes the gesture
 * and selection state, and drag moves the body by the pointer's world-space delta. `Locked` is set
 * only between press and release, and DeleteTrigger reads it so deletion waits for release.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Rendering;
using System.Collections.Generic;

public class InteractionController : MonoBehaviour,
	IPointerDownHandler, IPointerUpHandler, IDragHandler
{
    public Transform ColorBoxParent;
    public DOTweenAnimation DeleteTriggerAnim;
    public bool Locked; // open single Touch while a colorbox is displayed

	void Start()
	{
		ColorBoxParent = GameObject.Find("ThirContentDup").transform;
		DeleteTriggerAnim = GameObject.Find("DeleteTrigger").GetComponent<DOTweenAnimation>();
	}

	public virtual void OnPointerDown(PointerEventData eventData)
	{
		if (AnyColorBoxEnabled()) return;

		var bodyList = UIController.Instance.BodyList;

        DeleteTrigger.Instance.BodyPointerId = eventData.pointerId;
        Locked = true;
		BodyController.Instance.SubscribeFingerEvent();
		var select = transform.Find("SelectedBox");
		select.gameObject.SetActive(true);

		// Moves the pressed body to the end of the list with the highest order. If orders match
		// positions, pressing A in [A,B,C] (0,1,2) gives [B,C,A] with orders 0,1,2. A body already
		// last keeps its place.
		int index = bodyList.IndexOf(transform);
        if (index != bodyList.Count - 1)
        {
            bodyList.Remove(transform);
            //re-order counter of the remaining
			for (int i = index; i < bodyList.Count; i++)
            {
				bodyList[i].GetComponent<SortingGroup>().sortingOrder--;
            }
            
            //change's target has itself's highest sotringorder
			GetComponent<SortingGroup>().sortingOrder = bodyList.Count;
			bodyList.Add(transform);
        }

		BodyController.Instance.Body = transform;

        // Only with two or more bodies can one become the delete target, so the last body cannot
        // be deleted by dragging.
        if (UIController.Instance.BodyList.Count > 1)
        {
            DeleteTrigger.Instance.TargetObject = gameObject;
            DeleteTriggerAnim.DOPlayForward();
        }
	}

	public virtual void OnPointerUp(PointerEventData eventData)
	{
		Locked = false;
		BodyController.Instance.UnsubscribeFingerEvent();
		var select = transform.Find("SelectedBox");
		select.gameObject.SetActive(false);
		DeleteTriggerAnim.DOPlayBackwards();
	}

	public void OnDrag(PointerEventData eventData)
	{
		// A press blocked by an open color box leaves Locked false, and its drag does nothing.
		if (!Locked) return;
		// Both points are converted to world space before subtracting, so the body follows the
		// finger at any camera size.
		var currentPoint = Camera.main.ScreenToWorldPoint(eventData.position);
		var lastPoint = Camera.main.ScreenToWorldPoint(eventData.position - eventData.delta);
		var offsetPoint = currentPoint - lastPoint;
		transform.position += offsetPoint;
	}

    /// <summary>
    /// Returns true as soon as any child under the color box parent is active.
    /// </summary>
    public bool AnyColorBoxEnabled()
    {
        for (int i = 0; i < ColorBoxParent.childCount; i++)
        {
            if (ColorBoxParent.GetChild(i).gameObject.activeSelf)
                return true;
        }
        return false;
    }

	IEnumerator FollowFinger(Vector3 target)
	{
		while (Mathf.Abs(transform.position.x - target.x) > .2f)
		{
			transform.position = Vector3.Lerp(transform.position, target, 3 * Time.deltaTime);
			print("following");
			yield return null;
		}
		transform.position = target;
	}
}
