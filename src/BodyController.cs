/*
 * Manages the currently selected character body as a persistent singleton. It finds the body's
 * clothing and face slots by path and resizes and rotates the body with pinch and twist gestures.
 * It removes bodies from the shared list and swaps sprites and colors in slots. Most slot methods
 * default to the slot picked by the UI's two indexes, read through FindPropsSlot. `Body` is the
 * shared state: InteractionController points it at whichever body is pressed, and RemoveBody moves
 * it to the last body left in the list.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using LitJson;
using UnityEngine;

public class BodyController : MonoBehaviour
{
	public static BodyController Instance;

	public Transform BackgroundTran;
	public Template InitialTemplate;
	public BackgroundModel CurrentBackground;

	public Transform Body;
	public Sprite InitalLower, InitalUpper;
	private ColorLump currentLump;
	private Transform upperTran, lowerTran, pantsTran, dressTran, outerTran, eyeTran;
	/// <summary>
	/// Reused by every call to Garment, so each call refills and returns the same array.
	/// </summary>
	private Transform[] garment = new Transform[4];

	/// <summary>
	/// Each slot property searches `Body` again on every read, so it follows whichever body is
	/// currently selected, and stores the result in its backing field.
	/// </summary>
	public Transform UpperTran
	{
		get
		{
			upperTran = Body.Find("Clothes/Upper");
			return upperTran;
		}
	}

	public Transform LowerTran
	{
		get
		{
			lowerTran = Body.Find("Clothes/Lower");
			return lowerTran;
		}
	}

	public Transform PantsTran
	{
		get
		{
			pantsTran = Body.Find("Clothes/Pants");
			return pantsTran;
		}
	}

	public Transform DressTran
	{
		get
		{
			dressTran = Body.Find("Clothes/Dress");
			return dressTran;
		}
	}

	/// <summary>
	/// Refills the four entries in the fixed order Dress, Upper, Lower, Pants.
	/// </summary>
	public Transform[] Garment
	{
		get
		{
			garment[0] = Body.Find("Clothes/Dress");
			garment[1] = Body.Find("Clothes/Upper");
			garment[2] = Body.Find("Clothes/Lower");
			garment[3] = Body.Find("Clothes/Pants");
			return garment;
		}
	}

	public Transform OuterTran
	{
		get
		{
			outerTran = Body.Find("Clothes/Outer");
			return outerTran;
		}
	}

	public Transform EyeTran
	{
		get
		{
			eyeTran = Body.Find("Faces/Eye");
			return eyeTran;
		}
	}

    /// <summary>
    /// Reads the skin color that Dye records on the body's Recorder.
    /// </summary>
    public ColorLump CurrentLump
    {
        get
        {
            currentLump = Body.GetComponent<Recorder>().CurrentLump;
            return currentLump;
        }
    }

    /// <summary>
    /// Sets the singleton before other scripts read it and keeps this object across scene loads.
    /// </summary>
    void Awake()
	{
		Instance = this;
		DontDestroyOnLoad(gameObject);

        // The background of the parsed initial template becomes the starting background;
        // BodyDecorator copies it into each new body's template.
        InitialTemplate = JsonMapper.ToObject<Template>(Resources.Load<TextAsset>("Data/InitialTemplate").text);
        CurrentBackground = InitialTemplate.Background;
    }

    #region Body Touch Event

	/// <summary>
	/// Called on pointer down and undone by UnsubscribeFingerEvent on pointer up, so gestures
	/// affect the body only while it is pressed.
	/// </summary>
	public void SubscribeFingerEvent()
	{
		EasyTouch.On_PinchIn += On_PinchIn;
		EasyTouch.On_PinchOut += On_PinchOut;
		EasyTouch.On_Twist += On_Twist;
	}

	public void UnsubscribeFingerEvent()
	{
		EasyTouch.On_PinchIn -= On_PinchIn;
		EasyTouch.On_PinchOut -= On_PinchOut;
		EasyTouch.On_Twist -= On_Twist;
	}

	private void On_PinchIn(Gesture gesture)
	{
		// Body resize while pinching
		float deltaScale = Time.deltaTime * gesture.deltaPinch / 25;
		Vector3 tarScale = Body.localScale;
		// Only x is checked; y shrinks by the same amount, and z stays at 1. A step that would
		// reach 0.3 or less is skipped.
		if ((tarScale.x - deltaScale) > .3f)
		{
			Body.localScale = new Vector3(tarScale.x - deltaScale, tarScale.y - deltaScale, 1.0f);
		}
	}

	private void On_PinchOut(Gesture gesture)
	{
		// Body scale by pinch out
		float deltaScale = Time.deltaTime * gesture.deltaPinch / 25;
		Vector3 tarScale = Body.localScale;
		// Growth stops below 1.0, so the scale stays between 0.3 and 1.0.
		if ((tarScale.x + deltaScale) < 1.0f)
		{
			Body.localScale = new Vector3(tarScale.x + deltaScale, tarScale.y + deltaScale, 1.0f);
		}
	}

	private void On_Twist(Gesture gesture)
	{
		// slower the rotate speed
		Body.Rotate(new Vector3(0, 0, gesture.twistAngle * .5f));
	}

	#endregion

	/// <summary>
	/// A body at position 0, or one missing from the list (-1), is never removed. Every body after
	/// the removed one drops one sorting order so the orders stay contiguous. The last body in the
	/// list becomes the selected one.
	/// </summary>
	public void RemoveBody()
	{
		var bodyList = UIController.Instance.BodyList;

		var index = bodyList.IndexOf(Body);
		if (index <= 0) return;

		bodyList.Remove(Body);

		for (int i = index; i < bodyList.Count; i++)
		{
			bodyList[i].GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder--;
		}

		Destroy(Body.gameObject);

		Body = bodyList[bodyList.Count - 1];
	}

	#region Slot Chaning

	// change single sprite in a child group
	public void ChangeSprite(Sprite spr, Transform slot = null)
	{
		if (slot == null)
			slot = FindPropsSlot();
		slot.GetComponent<SpriteRenderer>().sprite = spr;
	}

	// load a composited temp in a child group
	public void ChangeComposition(Composition composition, Transform slot = null)
	{
		if (slot == null)
			slot = FindPropsSlot();
		// Children beyond the composition's sprites are cleared. For example, 3 children and 2
		// sprites leave the third child empty.
		for (int i = 0; i < slot.childCount; i++)
		{
			if (i < composition.Sprites.Length)
			{
				slot.GetChild(i).GetComponent<SpriteRenderer>().sprite = composition.Sprites[i];
			}
			else
			{
				slot.GetChild(i).GetComponent<SpriteRenderer>().sprite = null;
			}
		}
	}

	public void ChangeEyeComposition(Composition composition, string dir, Transform slot = null)
	{
		if (slot == null)
			slot = FindPropsSlot();
		var eyeTransform = slot.Find(dir);
		// Indexes composition.Sprites by child position, so the composition needs at least as many
		// sprites as the `dir` child has children.
		for (int i = 0; i < eyeTransform.childCount; i++)
		{
			eyeTransform.GetChild(i).GetComponent<SpriteRenderer>()
			    .sprite = composition.Sprites[i];
		}
	}

	public void ClearSlot(Transform slot = null)
	{
		if (slot == null)
			slot = FindPropsSlot();
		slot.GetComponent<SpriteRenderer>().sprite = null;
	}

	public void ResetSlot(Transform slot = null)
	{
		// iterate all the sprite renderer
		if (slot == null)
			slot = FindPropsSlot();
		// Clears every sprite below the slot. Base and Subline renderers turn white, and Line
		// renderers turn white under an Eye parent and black elsewhere. The Eye check comes first
		// so eye lines are not blackened.
		var sprRenderers = slot.GetComponentsInChildren<SpriteRenderer>();
		if (sprRenderers != null)
		{
			foreach (var item in sprRenderers)
			{
				item.sprite = null;
				if (item.gameObject.name.Contains("Base") || item.gameObject.name.Contains("Subline"))
				{
					item.color = new Color32(255, 255, 255, 255);
				}
				else if (item.gameObject.name.Contains("Line") && item.transform.parent.name.Contains("Eye"))
				{
					item.color = new Color32(255, 255, 255, 255);
				}
				else if (item.gameObject.name.Contains("Line"))
				{
					item.color = new Color32(0, 0, 0, 255);
				}
			}
		}
	}

	public void ResetColor(Transform slot = null)
	{
		if (slot == null)
			slot = FindPropsSlot();
		// A temporary ColorLump holds fully transparent black for both colors. It is destroyed
		// afterwards, and only the Base and Subline children that exist are recolored.
		var lump = ScriptableObject.CreateInstance<ColorLump>();
		lump.Basic = new Color32(0, 0, 0, 0);
		lump.Line = new Color32(0, 0, 0, 0);

		if (slot.Find("Base"))
			slot.Find("Base").GetComponent<SpriteRenderer>().color = lump.Basic;
		if (slot.Find("Subline"))
			slot.Find("Subline").GetComponent<SpriteRenderer>().color = lump.Line;
		Destroy(lump);
	}

	public void Dye(ColorLump lump, Transform slot = null)
	{
		// Skin Color Recorder
		if (slot == null)
			slot = FindPropsSlot();
		// Recording the skin lump lets CurrentLump read it back later.
		if (slot.name == "Skin")
		{
			Body.GetComponent<Recorder>().CurrentLump = lump;
		}
		// The slot must have Base and Subline children.
		slot.Find("Base").GetComponent<SpriteRenderer>().color = lump.Basic;
        slot.Find("Subline").GetComponent<SpriteRenderer>().color = lump.Line;

        if (slot.name == "Skin")
        {
            // The slot's grandparent is taken as the body root, so skin color is also applied to
            // the outer clothing's Pose.
            var pose = slot.parent.parent.Find("Clothes/Outer/Pose");
            pose.Find("Base").GetComponent<SpriteRenderer>().color = lump.Basic;
            pose.Find("Subline").GetComponent<SpriteRenderer>().color = lump.Line;
        }
        else if (slot.name == "Bangs" || slot.name == "Other")
        {
            var sprRen = slot.GetComponent<SpriteRenderer>();
            sprRen.sprite = null;
        }
	}

    public void DyeEye(EyeColorLump lump, string dir, Transform slot = null)
    {
        if (slot == null)
            slot = FindPropsSlot();

        slot.Find(dir + "/Base1").GetComponent<SpriteRenderer>().color = lump.Base1;
        slot.Find(dir + "/Base2").GetComponent<SpriteRenderer>().color = lump.Base2;
        slot.Find(dir + "/Subline1").GetComponent<SpriteRenderer>().color = lump.Subline1;
        slot.Find(dir + "/Subline2").GetComponent<SpriteRenderer>().color = lump.Subline2;
    }

	/// <summary>
	/// Takes the body's child at the UI's first index, then that child's child at the second index.
	/// </summary>
	private Transform FindPropsSlot()
	{
		var slot = Body.GetChild(UIController.Instance.FirIndex).GetChild(UIController.Instance.SecIndex);
		return slot;
	}

	#endregion

	// avoid the mask problem while dressing
	public void MoveBody(int dir)
	{		
		foreach (var body in UIController.Instance.BodyList)
		{
			body.localPosition += dir * Vector3.up * 1.3f;
		}
	}

	IEnumerator BodyMoveCoroutine(Transform body, int dir)
	{
		Vector3 targetPos = body.localPosition + dir * Vector3.up * 1.3f;
		while (Mathf.Abs(targetPos.y - body.localPosition.y) > .4f)
		{
			body.localPosition = Vector3.Lerp(body.localPosition, targetPos, Time.deltaTime * 7.5f);
			yield return null;
		}
		body.localPosition = targetPos;
	}
}
