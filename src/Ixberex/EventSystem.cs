using System;
using System.Collections.Generic;
using UnityEngine;

namespace Ixberex
{
    public delegate void OnEvent(int key, params object[] param);

    /// <summary>
    /// Handlers by event key (an enum or int, converted to int).
    /// </summary>
    public class EventSystem : TSingleton<EventSystem>
    {
        private readonly Dictionary<int, List<OnEvent>> m_Handlers =
            new Dictionary<int, List<OnEvent>>();

        /// <summary>
        /// False when the handler is already registered for the key.
        /// </summary>
        public bool Register<T>(T key, OnEvent fun) where T : IConvertible
        {
            int id = Convert.ToInt32(key);
            List<OnEvent> list;
            if (!m_Handlers.TryGetValue(id, out list))
            {
                list = new List<OnEvent>();
                m_Handlers.Add(id, list);
            }
            if (list.Contains(fun))
            {
                return false;
            }
            list.Add(fun);
            return true;
        }

        public void UnRegister<T>(T key, OnEvent fun) where T : IConvertible
        {
            List<OnEvent> list;
            if (m_Handlers.TryGetValue(Convert.ToInt32(key), out list))
            {
                list.Remove(fun);
            }
        }

        /// <summary>
        /// Calls every handler of the key in registration order; false when there is none.
        /// Handlers of destroyed components are dropped; a handler that throws is logged and the
        /// others still run.
        /// </summary>
        public bool Send<T>(T key, params object[] param) where T : IConvertible
        {
            int id = Convert.ToInt32(key);
            List<OnEvent> list;
            if (!m_Handlers.TryGetValue(id, out list) || list.Count == 0)
            {
                return false;
            }
            foreach (OnEvent fun in list.ToArray())
            {
                UnityEngine.Object target = fun.Target as UnityEngine.Object;
                if (!ReferenceEquals(target, null) && target == null)
                {
                    list.Remove(fun);
                    continue;
                }
                try
                {
                    fun(id, param);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
            return true;
        }
    }
}
