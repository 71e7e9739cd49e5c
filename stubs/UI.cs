// Stand-in for UnityEngine.UI, UnityEngine.Events and UnityEngine.EventSystems: the widgets,
// events and pointer data the game uses. Not Unity; written from the game's calls.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public abstract class UnityEventBase { }

    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) => calls.Add(call);
        public void Invoke() { foreach (var c in calls.ToList()) Engine.Guard(() => c()); }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => calls.Add(call);
        public void Invoke(T0 arg) { foreach (var c in calls.ToList()) Engine.Guard(() => c(arg)); }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour { public static EventSystem current; }

    public class PointerEventData
    {
        public int pointerId;
        public Vector2 position, pressPosition, delta;
        /// <summary>
        /// The event system argument is ignored here; Unity's event data keeps it.
        /// </summary>
        public PointerEventData(EventSystem eventSystem) { }
    }

    public struct RaycastResult { public GameObject gameObject; }

    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
}

namespace UnityEngine.UI
{
    public abstract class Graphic : Behaviour { public Color color = Color.white; }

    public class Image : Graphic
    {
        public Sprite sprite;
        float fill = 1;
        public float fillAmount { get => fill; set => fill = Mathf.Clamp01(value); }
    }

    public class Text : Graphic { public string text = ""; }

    public struct SpriteState { public Sprite pressedSprite; }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
        public SpriteState spriteState;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged = new ToggleEvent();
        ToggleGroup toggleGroup;
        bool on;

        public ToggleGroup group
        {
            get => toggleGroup;
            // Only registers this toggle with the new group; Unity's setter also turns the group's
            // other toggles off when this toggle joins while on and active.
            set { toggleGroup?.toggles.Remove(this); toggleGroup = value; if (isActiveAndEnabled) value?.Add(this); }
        }

        /// <summary>Setting a new value fires onValueChanged; turning one on in a group first turns the
        /// group's others off; the only one on in a group without switch-off stays on and fires true.</summary>
        public bool isOn
        {
            get => on;
            set
            {
                if (on == value) return;
                on = value;
                if (toggleGroup != null && toggleGroup.isActiveAndEnabled && isActiveAndEnabled &&
                    (on || (!toggleGroup.AnyTogglesOn() && !toggleGroup.allowSwitchOff)))
                {
                    on = true;
                    foreach (var t in toggleGroup.toggles.ToList()) if (t != this) t.isOn = false;
                }
                onValueChanged.Invoke(on);
            }
        }

        void OnEnable() => toggleGroup?.Add(this);
        void OnDisable() => toggleGroup?.toggles.Remove(this);
    }

    public class ToggleGroup : Behaviour
    {
        public bool allowSwitchOff;
        [NonSerialized] internal readonly List<Toggle> toggles = new List<Toggle>();
        internal void Add(Toggle t) { if (!toggles.Contains(t)) toggles.Add(t); }
        public bool AnyTogglesOn() => toggles.Any(t => t.isOn);
        public IEnumerable<Toggle> ActiveToggles() => toggles.Where(t => t.isOn);
        public void SetAllTogglesOff()
        {
            bool old = allowSwitchOff;
            allowSwitchOff = true;
            foreach (var t in toggles.ToList()) t.isOn = false;
            allowSwitchOff = old;
        }
    }

    public class ScrollRect : Behaviour
    {
        public class ScrollRectEvent : UnityEvent<Vector2> { }
        public RectTransform content;
        public ScrollRectEvent onValueChanged = new ScrollRectEvent();
        /// <summary>The host's scroll: moves the content and reports it.</summary>
        public void Scroll(float dy)
        {
            content.anchoredPosition += new Vector2(0, dy);
            onValueChanged.Invoke(content.anchoredPosition);
        }
    }

    /// <summary>Lays its active children out in rows, left to right, each frame.</summary>
    public class GridLayoutGroup : Behaviour
    {
        public Vector2 cellSize = new Vector2(100, 100), spacing;
        public int constraintCount = 5;
        /// <summary>
        /// Always fills constraintCount columns from the top-left, with no padding, alignment or
        /// start corner; with 5 columns, 100-unit cells and no spacing, the eighth child (i = 7)
        /// lands at (200, -100). Unity's default constraint is Flexible, which ignores
        /// constraintCount, and its default count is 2.
        /// </summary>
        void Update()
        {
            int i = 0;
            foreach (var child in transform.children.Where(c => c.gameObject.activeSelf).OfType<RectTransform>())
            {
                child.anchoredPosition = new Vector2(i % constraintCount * (cellSize.x + spacing.x), -(i / constraintCount) * (cellSize.y + spacing.y));
                i++;
            }
        }
    }

    /// <summary>Returns the object under the pointer and its ancestors that draw a graphic.</summary>
    public class GraphicRaycaster : Behaviour
    {
        /// <summary>
        /// Ignores eventData and takes the hit from Input.PointerTarget, then adds the hit's
        /// ancestors that hold a Graphic; Unity's raycaster instead hit-tests graphics at
        /// eventData.position and sorts them by depth.
        /// </summary>
        public void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
            var hit = Input.PointerTarget;
            if (!hit || !hit.GetComponentsInParentChain().Contains(transform)) return;
            resultAppendList.Add(new RaycastResult { gameObject = hit });
            for (var t = hit.transform.parent; t != null; t = t.parent)
                if (t.GetComponent<Graphic>() != null) resultAppendList.Add(new RaycastResult { gameObject = t.gameObject });
        }
    }

    static class Chain
    {
        internal static List<Transform> GetComponentsInParentChain(this GameObject go)
        {
            var list = new List<Transform>();
            for (var t = go.transform; t != null; t = t.parent) list.Add(t);
            return list;
        }
    }
}
