/*
 * Keeps a duplicate third-level content rect in step with the scrolled content, and has a
 * coroutine that eases the content's y toward a target value.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

using System.Collections;

public class UIScroll : MonoBehaviour {

    public ScrollRect ScrollRect;
    public RectTransform Content;
    public RectTransform ThirContentDup;
	public GridLayoutGroup Grid;

    private bool isApproaching = false;
    private float approachSpeed = 7.0f;

    void Start()
    {
    }

    void Update()
    {
    }
    
    public void OnBeginDrag(PointerEventData eventData)
    {
    }

    public void OnEndDrag(PointerEventData eventData)
    {
    }
    IEnumerator ApproachingTo(int appr)
    {
        // The loop runs only while isApproaching is true, so it must be set before the coroutine
        // starts. Each frame moves y by about 7 × deltaTime of the gap and stops within 0.1 of the
        // target.
        while (isApproaching)
        {
            Vector3 v = Content.localPosition;
            v.y = Mathf.Lerp(Content.localPosition.y, appr, approachSpeed * Time.deltaTime);
            Content.localPosition = v;
            if (Mathf.Abs(Content.localPosition.y - appr) < 0.1f)
            {
                isApproaching = false;
            }

            yield return null;
        }
    }

    public void OnScrollThirContent(Vector2 test)
    {
        // The duplicate takes the content's anchoredPosition directly; the vector argument is not
        // read.
        ThirContentDup.anchoredPosition = Content.anchoredPosition;
    }
}
