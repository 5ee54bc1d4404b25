// Stand-in for the Unity engine: the player loop that the host drives (frames, fixed steps, deferred destroy, reset).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        internal static readonly List<GameObject> s_Roots = new List<GameObject>();
        internal static readonly List<Component> s_Components = new List<Component>();
        internal static readonly List<Object> s_DestroyQueue = new List<Object>();
        internal static readonly List<string> s_Output = new List<string>();
        /// <summary>Set while Reset clears what the scripts created during their own OnDestroy: no more messages.</summary>
        internal static bool s_Silent;

        /// <summary>Raised at the end of Reset (static per-run state of the program drops itself).</summary>
        public static event Action onReset;

        /// <summary>The live root objects, in creation order.</summary>
        public static List<GameObject> roots
        {
            get { return s_Roots; }
        }

        /// <summary>One frame of 1/60 s: fixed steps, Start, Update, LateUpdate, then the deferred Destroy.</summary>
        public static void Frame()
        {
            // Each frame advances exactly 1/60 s here, unlike Unity, where deltaTime is the
            // measured length of the last frame.
            Time.BeginFrame(1f / 60f);
            RunStarts();
            while (Time.NextFixedStep())
            {
                foreach (Component c in s_Components.ToArray())
                {
                    if (c.m_Live && c.m_Started && !c.m_Destroyed)
                    {
                        c.Send("FixedUpdate", null);
                    }
                }
                foreach (Component c in s_Components.ToArray())
                {
                    if (c.m_Live && !c.m_Destroyed)
                    {
                        c.Call(c.EngineFixedUpdate);
                    }
                }
            }
            Time.EndFixedSteps();
            RunStarts();
            Component[] all = s_Components.ToArray();
            foreach (Component c in all)
            {
                if (c.m_Live && c.m_Started && !c.m_Destroyed)
                {
                    c.Send("Update", null);
                }
            }
            foreach (Component c in all)
            {
                if (c.m_Live && !c.m_Destroyed)
                {
                    c.Call(c.EngineUpdate);
                }
            }
            foreach (Component c in all)
            {
                if (c.m_Live && c.m_Started && !c.m_Destroyed)
                {
                    c.Send("LateUpdate", null);
                }
            }
            Object[] queue = s_DestroyQueue.ToArray();
            s_DestroyQueue.Clear();
            foreach (Object o in queue)
            {
                DestroyNow(o);
            }
            s_Components.RemoveAll(c => c.m_Destroyed);
            Input.EndFrame();
        }

        /// <summary>Runs frames for that much unscaled time.</summary>
        public static void Run(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds * 60f - 0.001f);
            for (int i = 0; i < frames; i++)
            {
                Frame();
            }
        }

        private static void RunStarts()
        {
            foreach (Component c in s_Components.ToArray())
            {
                if (c.m_Live && !c.m_Started && !c.m_Destroyed)
                {
                    c.m_Started = true;
                    c.Send("Start", null);
                }
            }
        }

        /// <summary>Destroys every object at once and starts the program afresh (the save folder stays).</summary>
        public static void Reset()
        {
            for (int pass = 0; pass < 3 && s_Roots.Count > 0; pass++)
            {
                s_Silent = pass == 2;
                foreach (GameObject go in s_Roots.ToArray())
                {
                    DestroyNow(go);
                }
            }
            s_Silent = false;
            foreach (Component c in s_Components)
            {
                c.m_Destroyed = true;
            }
            s_Roots.Clear();
            s_Components.Clear();
            s_DestroyQueue.Clear();
            s_Output.Clear();
            Time.Reset();
            Resources.Clear();
            PlayerPrefs.Reload();
            onReset?.Invoke();
        }

        /// <summary>Lines logged since the last call ("[W] " / "[E] " before warnings / errors).</summary>
        public static List<string> TakeOutput()
        {
            List<string> lines = new List<string>(s_Output);
            s_Output.Clear();
            return lines;
        }

        /// <summary>Sends OnApplicationQuit to the scripts of active objects and writes PlayerPrefs.</summary>
        public static void Quit()
        {
            foreach (Component c in s_Components.ToArray())
            {
                if (c.m_Awoken && !c.m_Destroyed && c.gameObject.activeInHierarchy)
                {
                    c.Send("OnApplicationQuit", null);
                }
            }
            PlayerPrefs.Save();
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null)
            {
                return;
            }
            if (obj is GameObject go)
            {
                DestroyTree(go);
                Transform t = go.m_Transform;
                if (t.m_Parent != null)
                {
                    t.m_Parent.m_Children.Remove(t);
                }
                s_Roots.Remove(go);
            }
            else if (obj is Transform)
            {
                Debug.LogError("Destroying the Transform component of an object is not allowed");
            }
            else if (obj is Component c)
            {
                DestroyComponent(c);
                c.m_GameObject.m_Components.Remove(c);
            }
            else
            {
                obj.m_Destroyed = true;
            }
        }

        private static void DestroyTree(GameObject go)
        {
            if (go.m_Destroyed)
            {
                return;
            }
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
            {
                DestroyTree(child.m_GameObject);
            }
            foreach (Component c in go.m_Components.ToArray())
            {
                DestroyComponent(c);
            }
            go.m_Destroyed = true;
        }

        private static void DestroyComponent(Component c)
        {
            if (c.m_Destroyed)
            {
                return;
            }
            if (c.m_Live)
            {
                c.m_Live = false;
                c.Send("OnDisable", null);
            }
            if (c.m_Awoken)
            {
                c.Send("OnDestroy", null);
            }
            c.m_Destroyed = true;
        }
    }

    public static class Time
    {
        private static double s_Time;
        private static double s_FixedTime;
        private static double s_Unscaled;
        private static float s_DeltaTime;
        private static float s_UnscaledDelta;
        private static bool s_InFixed;
        private static float s_TimeScale = 1f;

        public static float time
        {
            get { return (float)(s_InFixed ? s_FixedTime : s_Time); }
        }

        public static float deltaTime
        {
            get { return s_InFixed ? fixedDeltaTime : s_DeltaTime; }
        }

        public static float unscaledTime
        {
            get { return (float)s_Unscaled; }
        }

        public static float unscaledDeltaTime
        {
            get { return s_UnscaledDelta; }
        }

        public static float realtimeSinceStartup
        {
            // This gives the simulated unscaled time, unlike Unity, which reads the real clock, so
            // the value stays the same for the whole of a frame.
            get { return (float)s_Unscaled; }
        }

        public static float fixedDeltaTime { get; set; } = 0.02f;

        public static float timeScale
        {
            get { return s_TimeScale; }
            set { s_TimeScale = Math.Max(0f, value); }
        }

        internal static void BeginFrame(float dt)
        {
            s_UnscaledDelta = dt;
            s_Unscaled += dt;
            s_DeltaTime = dt * s_TimeScale;
            s_Time += s_DeltaTime;
        }

        internal static bool NextFixedStep()
        {
            if (s_FixedTime + fixedDeltaTime > s_Time + 1e-6)
            {
                return false;
            }
            s_FixedTime += fixedDeltaTime;
            s_InFixed = true;
            return true;
        }

        internal static void EndFixedSteps()
        {
            s_InFixed = false;
        }

        internal static void Reset()
        {
            s_Time = s_FixedTime = s_Unscaled = 0;
            s_DeltaTime = s_UnscaledDelta = 0f;
            s_TimeScale = 1f;
            fixedDeltaTime = 0.02f;
            s_InFixed = false;
        }
    }
}
