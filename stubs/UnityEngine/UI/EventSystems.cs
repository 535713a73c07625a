// Stand-in for UnityEngine.EventSystems: pointer handler interfaces, EventTrigger, and UiInput (delivers host-named pointer events as Unity's input module does).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
    public class BaseEventData { }
    public class PointerEventData : BaseEventData { public GameObject pointerPress; }

    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }

    public enum EventTriggerType { PointerDown = 2, PointerUp = 3, PointerClick = 4 }

    /// <summary>
    /// Only pointer down, up and click entries are ever dispatched here. Unity's EventTrigger also
    /// implements the enter, exit, drag, drop, scroll, select and submit handlers.
    /// </summary>
    public class EventTrigger : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler
    {
        [Serializable] public class TriggerEvent : UnityEvent<BaseEventData> { }
        [Serializable] public class Entry { public EventTriggerType eventID = EventTriggerType.PointerClick; public TriggerEvent callback = new TriggerEvent(); }

        public List<Entry> triggers = new List<Entry>();

        void Execute(EventTriggerType id, BaseEventData data)
        {
            foreach (var e in triggers.ToArray()) if (e.eventID == id) e.callback?.Invoke(data);
        }
        public virtual void OnPointerDown(PointerEventData eventData) => Execute(EventTriggerType.PointerDown, eventData);
        public virtual void OnPointerUp(PointerEventData eventData) => Execute(EventTriggerType.PointerUp, eventData);
        public virtual void OnPointerClick(PointerEventData eventData) => Execute(EventTriggerType.PointerClick, eventData);
    }

    // Host entry point: PointerDown on the object under the pointer, PointerUp on the object under the pointer at release
    // (up goes to the pressed object, click only when released over the same click handler), Click = both. A press or click
    // reaches the object only where the graphic raycast hits it: an active, enabled raycast-target Graphic on it or a child.
    public static class UiInput
    {
        static PointerEventData current;

        static List<T> Handlers<T>(GameObject go) where T : class
        {
            var list = new List<T>();
            if (go == null || !go.activeInHierarchy) return list;
            foreach (var c in go.GetComponents<Component>())
                if (c is T h && (!(c is Behaviour b) || b.isActiveAndEnabled)) list.Add(h);
            return list;
        }

        static bool Execute<T>(GameObject go, PointerEventData data, Action<T, PointerEventData> call) where T : class
        {
            var list = Handlers<T>(go);
            foreach (var h in list)
                try { call(h, data); } catch (Exception e) { Debug.LogException(e); }
            return list.Count > 0;
        }

        static GameObject HandlerOf<T>(GameObject go) where T : class
        {
            for (var t = go == null ? null : go.transform; t != null; t = t.parent)
                if (Handlers<T>(t.gameObject).Count > 0) return t.gameObject;
            return null;
        }

        static bool Hit(GameObject go) => go != null && go.GetComponentsInChildren<UI.Graphic>().Any(g => g.raycastTarget && g.isActiveAndEnabled);

        public static GameObject PointerDown(GameObject go)
        {
            current = new PointerEventData();
            if (!Hit(go)) return null;
            var press = HandlerOf<IPointerDownHandler>(go);
            Execute<IPointerDownHandler>(press, current, (h, d) => h.OnPointerDown(d));
            return current.pointerPress = press ?? HandlerOf<IPointerClickHandler>(go);
        }

        public static GameObject PointerUp(GameObject go)
        {
            var data = current ?? new PointerEventData();
            current = null;
            var press = data.pointerPress;
            Execute<IPointerUpHandler>(press, data, (h, d) => h.OnPointerUp(d));
            if (press != null && Hit(go) && press == HandlerOf<IPointerClickHandler>(go))
                Execute<IPointerClickHandler>(press, data, (h, d) => h.OnPointerClick(d));
            return press;
        }

        public static GameObject Click(GameObject go)
        {
            PointerDown(go);
            return PointerUp(go);
        }
    }
}
