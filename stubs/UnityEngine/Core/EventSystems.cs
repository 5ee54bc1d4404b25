// Stand-in for the Unity engine: pointer events (handlers, event data, ExecuteEvents, EventTrigger) and the host's pointer input.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler
    {
    }

    public interface IPointerEnterHandler : IEventSystemHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IPointerExitHandler : IEventSystemHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }

    public interface IPointerDownHandler : IEventSystemHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler : IEventSystemHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public class BaseEventData
    {
        internal BaseEventData()
        {
        }
    }

    public class PointerEventData : BaseEventData
    {
        /// <summary>
        /// Unity's PointerEventData has a public constructor that takes an EventSystem, and it
        /// carries the position, button and other pointer fields. Here the constructor is internal,
        /// takes nothing, and the object holds no data.
        /// </summary>
        internal PointerEventData()
        {
        }
    }

    public static class ExecuteEvents
    {
        public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

        public static EventFunction<IPointerDownHandler> pointerDownHandler { get; } = (h, d) => h.OnPointerDown((PointerEventData)d);

        public static EventFunction<IPointerUpHandler> pointerUpHandler { get; } = (h, d) => h.OnPointerUp((PointerEventData)d);

        public static EventFunction<IPointerClickHandler> pointerClickHandler { get; } = (h, d) => h.OnPointerClick((PointerEventData)d);

        /// <summary>Calls the handler of each active and enabled component on target that implements T.</summary>
        public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
        {
            bool handled = false;
            foreach (Component c in target.m_Components.ToArray())
            {
                if (c is T handler && (!(c is Behaviour b) || b.isActiveAndEnabled) && !c.m_Destroyed)
                {
                    handled = true;
                    c.Call(() => functor(handler, eventData));
                }
            }
            return handled;
        }
    }

    /// <summary>
    /// Only the first five of Unity's trigger types are here, with Unity's values; drag, drop,
    /// scroll, select and the other types are absent.
    /// </summary>
    public enum EventTriggerType
    {
        PointerEnter = 0,
        PointerExit = 1,
        PointerDown = 2,
        PointerUp = 3,
        PointerClick = 4
    }

    public class EventTrigger : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler
    {
        [Serializable]
        public class TriggerEvent : UnityEvent<BaseEventData>
        {
        }

        [Serializable]
        public class Entry
        {
            public EventTriggerType eventID = EventTriggerType.PointerClick;
            public TriggerEvent callback = new TriggerEvent();
        }

        [SerializeField] private List<Entry> m_Delegates = new List<Entry>();

        public List<Entry> triggers
        {
            get { return m_Delegates; }
            set { m_Delegates = value; }
        }

        private void Execute(EventTriggerType id, BaseEventData eventData)
        {
            foreach (Entry entry in m_Delegates.ToArray())
            {
                if (entry.eventID == id)
                {
                    entry.callback.Invoke(eventData);
                }
            }
        }

        public virtual void OnPointerEnter(PointerEventData eventData)
        {
            Execute(EventTriggerType.PointerEnter, eventData);
        }

        public virtual void OnPointerExit(PointerEventData eventData)
        {
            Execute(EventTriggerType.PointerExit, eventData);
        }

        public virtual void OnPointerDown(PointerEventData eventData)
        {
            Execute(EventTriggerType.PointerDown, eventData);
        }

        public virtual void OnPointerUp(PointerEventData eventData)
        {
            Execute(EventTriggerType.PointerUp, eventData);
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            Execute(EventTriggerType.PointerClick, eventData);
        }
    }

    /// <summary>Stand-in only: the host's finger on the screen.</summary>
    public static class PointerInput
    {
        /// <summary>A finger down on a panel: every pointer-down handler in it that is not a Selectable (EventTriggers too).</summary>
        public static void Down(GameObject panelRoot)
        {
            Send(panelRoot, ExecuteEvents.pointerDownHandler);
        }

        public static void Up(GameObject panelRoot)
        {
            Send(panelRoot, ExecuteEvents.pointerUpHandler);
        }

        /// <summary>A tap on one object: pointer down, up and click.</summary>
        public static void Click(GameObject buttonObject)
        {
            PointerEventData data = new PointerEventData();
            // The events go only to this object's own components. Unity's input module uses
            // ExecuteEvents.ExecuteHierarchy, which walks up the parents to the first one that
            // handles the event.
            ExecuteEvents.Execute(buttonObject, data, ExecuteEvents.pointerDownHandler);
            ExecuteEvents.Execute(buttonObject, data, ExecuteEvents.pointerUpHandler);
            ExecuteEvents.Execute(buttonObject, data, ExecuteEvents.pointerClickHandler);
        }

        private static void Send<T>(GameObject root, ExecuteEvents.EventFunction<T> functor) where T : IEventSystemHandler
        {
            PointerEventData data = new PointerEventData();
            // Every matching handler under the root gets the event at once, with no raycast.
            // Unity's EventSystem sends a pointer event only to the object hit under the pointer.
            foreach (T handler in root.GetComponentsInChildren<T>())
            {
                if (handler is Behaviour b && b.isActiveAndEnabled && !(handler is UI.Selectable))
                {
                    b.Call(() => functor(handler, data));
                }
            }
        }
    }
}
