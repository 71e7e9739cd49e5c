/*
 * While this object is active, it is the target of the Canvas's CheckUIObject, and that component
 * is enabled only during that time.
 */
using UnityEngine;

// Get the UI object has been pointed
public class ColorboxTrigger : MonoBehaviour
{
	private CheckUIObject checkUIObject;

	void Awake()
	{
		checkUIObject = GameObject.Find("Canvas").GetComponent<CheckUIObject>();
	}

	void OnEnable()
	{
		checkUIObject.TargetObj = gameObject;
		checkUIObject.enabled = true;
	}

	void OnDisable()
	{
		checkUIObject.enabled = false;
	}
}
