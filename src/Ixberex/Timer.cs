using System;
using System.Collections.Generic;
using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// Delayed and repeated callbacks on game time (Post2Scale) or real time (Post2Really). The
    /// callback gets how many times it has fired, starting at 1.
    /// </summary>
    [TMonoSingleton("[App]/Timer")]
    public class Timer : TMonoSingleton<Timer>
    {
        private class TimeItem
        {
            public int id;
            public Action<int> callback;
            public float delay;
            public float dueTime;
            public int repeat;
            public int count;
            public bool scaled;
        }

        private readonly List<TimeItem> m_Items = new List<TimeItem>();
        private int m_NextId;

        /// <summary>
        /// Fires after delay seconds of unscaled time, repeat times (0 or less: until cancelled).
        /// Returns an id for Cancel, always above 0.
        /// </summary>
        public int Post2Really(Action<int> callback, float delay, int repeat = 1)
        {
            return Post(callback, delay, repeat, false);
        }

        /// <summary>
        /// As Post2Really on scaled time, so it stops while Time.timeScale is 0.
        /// </summary>
        public int Post2Scale(Action<int> callback, float delay, int repeat = 1)
        {
            return Post(callback, delay, repeat, true);
        }

        public void Cancel(int id)
        {
            m_Items.RemoveAll(item => item.id == id);
        }

        private int Post(Action<int> callback, float delay, int repeat, bool scaled)
        {
            TimeItem item = new TimeItem();
            item.id = ++m_NextId;
            item.callback = callback;
            item.delay = Mathf.Max(0f, delay);
            item.dueTime = Now(scaled) + item.delay;
            item.repeat = repeat;
            item.scaled = scaled;
            m_Items.Add(item);
            return item.id;
        }

        private static float Now(bool scaled)
        {
            return scaled ? Time.time : Time.unscaledTime;
        }

        private void Update()
        {
            // A copy: callbacks may post or cancel timers.
            foreach (TimeItem item in m_Items.ToArray())
            {
                if (!m_Items.Contains(item) || Now(item.scaled) < item.dueTime)
                {
                    continue;
                }
                item.count++;
                item.dueTime += item.delay;
                if (item.repeat > 0 && item.count >= item.repeat)
                {
                    m_Items.Remove(item);
                }
                // A method of a destroyed component is not called.
                UnityEngine.Object target = item.callback.Target as UnityEngine.Object;
                if (!ReferenceEquals(target, null) && target == null)
                {
                    m_Items.Remove(item);
                    continue;
                }
                try
                {
                    item.callback(item.count);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }
    }
}
