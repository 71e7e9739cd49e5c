using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class DeleteTrigger : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
	public static DeleteTrigger Instance;

	// Save the targetObject ref.
	public GameObject TargetObject;
	public GraphicRaycaster CanvasUI;
	public int BodyPointerId;

	private RectTransform trashImage;
	private bool hasTarget = false;

	void Awake()
	{
		Instance = this;
	}

	void Start()
	{
		trashImage = transform.Find("TrashImage") as RectTransform;
	}

	// finger enters trash region
	public void OnPointerEnter(PointerEventData eventData)
	{
		// Only the finger dragging the object can trigger delete.
		if (eventData.pointerId != BodyPointerId) return;
		trashImage.localScale = Vector3.one * 1.2f;
	}

	// finger exits trash region
	public void OnPointerExit(PointerEventData eventData)
	{
		if (eventData.pointerId != BodyPointerId) return;
		trashImage.localScale = Vector3.one;

		// Deletion happens only after release: while the pointer is still down, the target's Locked
		// is true and leaving the zone does nothing. A deleted target is forgotten.
		if (TargetObject == null || TargetObject.GetComponent<InteractionController>().Locked) return;
		// Bodies go through RemoveBody to keep sorting orders and selection consistent. Anything
		// else is just destroyed.
		if (TargetObject.name.Contains("Body"))
		{
			AudioManager.Instance.PlayAudioEffect("effect_delete");
			BodyController.Instance.RemoveBody();
		}
		else
		{
			Destroy(TargetObject);
		}
		TargetObject = null;
	}

	// Check the finger whether still touch the screen. Forcing prevent from the invalidation touch count.
	public IEnumerator CheckTouch()
	{
		while (true)
		{
			if (Input.GetTouch(0).phase == TouchPhase.Began)
			{
			}
			yield return null;
		}
	}

	private IEnumerator CheckUIObject(Vector2 pos)
	{
		// Raycasts the UI every frame until a hit whose name contains the target's name, then
		// resets the flag for the next run.
		while (!hasTarget)
		{
			PointerEventData eventData = new PointerEventData(EventSystem.current);
			eventData.pressPosition = pos;
			eventData.position = pos;

			List<RaycastResult> list = new List<RaycastResult>();
			CanvasUI.Raycast(eventData, list);
			print(list.Count);
			foreach (var item in list)
			{
				print(item.gameObject.name);
				if (item.gameObject.name.Contains(TargetObject.name))
				{
					hasTarget = true;
					print("destory");
					break;
				}
			}
			yield return null;
		}
		hasTarget = false;
	}
}
