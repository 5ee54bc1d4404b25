// Stand-in for the Unity engine: Component, Behaviour and MonoBehaviour with the message lifecycle.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Component : Object
    {
        [NonSerialized] internal GameObject m_GameObject;
        [NonSerialized] internal bool m_Awoken;
        [NonSerialized] internal bool m_Live;
        [NonSerialized] internal bool m_Started;

        public GameObject gameObject
        {
            get { return m_GameObject; }
        }

        public Transform transform
        {
            get { return m_GameObject.m_Transform; }
        }

        public string tag
        {
            get { return m_GameObject.tag; }
            set { m_GameObject.tag = value; }
        }

        internal override Object NameOwner
        {
            get { return m_GameObject; }
        }

        public bool CompareTag(string tag)
        {
            return m_GameObject.CompareTag(tag);
        }

        public T GetComponent<T>()
        {
            return m_GameObject.GetComponent<T>();
        }

        public Component GetComponent(Type type)
        {
            return m_GameObject.GetComponent(type);
        }

        public T GetComponentInChildren<T>()
        {
            return m_GameObject.GetComponentInChildren<T>();
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return m_GameObject.GetComponentInChildren<T>(includeInactive);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return m_GameObject.GetComponentsInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return m_GameObject.GetComponentsInChildren<T>(includeInactive);
        }

        public T GetComponentInParent<T>()
        {
            return m_GameObject.GetComponentInParent<T>();
        }

        /// <summary>Engine components: called once before the object's first Awake.</summary>
        protected internal virtual void EngineAwake()
        {
        }

        /// <summary>Engine components: called each frame while enabled on an active object.</summary>
        protected internal virtual void EngineUpdate()
        {
        }

        /// <summary>Engine components: called each fixed step while enabled on an active object.</summary>
        protected internal virtual void EngineFixedUpdate()
        {
        }

        /// <summary>Engine components: called each time the component goes live (enabled on an active object).</summary>
        protected internal virtual void EngineEnable()
        {
        }

        internal virtual bool IsEnabled
        {
            get { return true; }
        }

        /// <summary>Runs Awake on first activation, then OnEnable/OnDisable as the live state changes.</summary>
        internal void Refresh()
        {
            if (m_Destroyed || m_GameObject.m_Asset)
            {
                return;
            }
            bool active = m_GameObject.activeInHierarchy;
            if (active && !m_Awoken)
            {
                m_Awoken = true;
                Call(EngineAwake);
                Send("Awake", null);
                if (m_Destroyed)
                {
                    return;
                }
                active = m_GameObject.activeInHierarchy;
            }
            bool live = active && IsEnabled;
            if (live != m_Live)
            {
                m_Live = live;
                if (live)
                {
                    Call(EngineEnable);
                }
                Send(live ? "OnEnable" : "OnDisable", null);
            }
        }

        internal void Call(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        /// <summary>Calls the message method of this script, if its class (or a base) defines one.</summary>
        internal bool Send(string message, object arg)
        {
            (MethodInfo m, bool takesArg) = Messages.Find(GetType(), message);
            if (m == null || PlayerLoop.s_Silent)
            {
                return false;
            }
            try
            {
                m.Invoke(this, takesArg ? new[] { arg } : null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
            return true;
        }
    }

    public class Behaviour : Component
    {
        [SerializeField] private bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled != value)
                {
                    m_Enabled = value;
                    Refresh();
                }
            }
        }

        public bool isActiveAndEnabled
        {
            get { return m_Enabled && m_GameObject.activeInHierarchy && !m_GameObject.m_Asset; }
        }

        internal override bool IsEnabled
        {
            get { return m_Enabled; }
        }
    }

    public class MonoBehaviour : Behaviour
    {
    }

    /// <summary>Finds the message methods of script classes (any access level, declared on the class or a base).</summary>
    internal static class Messages
    {
        private static readonly Dictionary<(Type, string), (MethodInfo, bool)> s_Cache = new Dictionary<(Type, string), (MethodInfo, bool)>();

        /// <summary>The method and whether it takes the message's argument.</summary>
        public static (MethodInfo, bool) Find(Type type, string name)
        {
            if (!s_Cache.TryGetValue((type, name), out (MethodInfo, bool) found))
            {
                for (Type t = type; found.Item1 == null && typeof(MonoBehaviour).IsAssignableFrom(t) && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition)
                        {
                            found = (m, m.GetParameters().Length == 1);
                            break;
                        }
                    }
                }
                s_Cache[(type, name)] = found;
            }
            return found;
        }
    }
}
