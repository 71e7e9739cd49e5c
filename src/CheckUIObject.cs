/*
 * On each left mouse press, raycasts the assigned canvas at the cursor and hides TargetObj unless
 * a hit UI object has "ColorBox" in its name, so a click outside that panel closes it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
public class CheckUIObject : MonoBehaviour {
    // 拖入Canvas
    public GraphicRaycaster CanvasUI;
    public GameObject TargetObj;
    bool hasTarget = false;
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            //判断当前是否点击UI
            var results = GetUIObject(Input.mousePosition);
            foreach (var item in results)
            {
                if (item.gameObject.name.Contains("ColorBox"))
                {
                    hasTarget = true;
                    break;
                }
            }

            // An empty hit list counts as no match, so a click on empty space hides TargetObj.
            if (!hasTarget)
            {
                TargetObj.SetActive(false);
            }   

            // Reset after every click so the next press starts unmatched.
            hasTarget = false;
        }

    }

    //获取该点击位置上的UI物体
    public List<RaycastResult> GetUIObject(Vector2 pos)
    {
        // Builds a pointer event at pos and lets the GraphicRaycaster fill a fresh list with every
        // graphic under that point on this canvas.
        PointerEventData data = new PointerEventData(EventSystem.current);
        data.pressPosition = pos;
        data.position = pos;
        List<RaycastResult> list = new List<RaycastResult>();
        CanvasUI.Raycast(data, list);
        return list;
    }
}
