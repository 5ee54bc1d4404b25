// Replacement for DOTween: tweens, sequences and their settings (DG.Tweening API names), run on the
// stand-in engine's frame clock by a hidden driver on a DontDestroyOnLoad GameObject "[DOTween]".
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening.Core;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    // Ticks every top-level tween once a frame.
    internal sealed class DOTweenComponent : MonoBehaviour
    {
        private void Update()
        {
            TweenManager.Update(Time.deltaTime, Time.unscaledDeltaTime);
        }
    }

    internal static class TweenManager
    {
        private static readonly List<Tween> s_Tweens = new List<Tween>();
        private static DOTweenComponent s_Driver;

        static TweenManager()
        {
            // A reset is a fresh start of the program: its objects are gone, and so are its tweens.
            PlayerLoop.onReset += () =>
            {
                s_Tweens.Clear();
                s_Driver = null;
            };
        }

        internal static void EnsureDriver()
        {
            if (s_Driver == null)
            {
                GameObject go = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(go);
                s_Driver = go.AddComponent<DOTweenComponent>();
            }
        }

        internal static T Add<T>(T tween) where T : Tween
        {
            EnsureDriver();
            s_Tweens.Add(tween);
            return tween;
        }

        internal static void Update(float deltaTime, float unscaledDeltaTime)
        {
            foreach (Tween t in s_Tweens.ToArray())
            {
                if (!t.m_Alive || t.m_Parent != null)
                {
                    continue;
                }
                // Safe mode: a tween whose target was destroyed, or that throws, is killed.
                if (t.m_Target is UnityEngine.Object o && o == null)
                {
                    t.m_Alive = false;
                    continue;
                }
                // A tween whose target is destroyed, or that throws, is killed here whatever
                // useSafeMode Init was given. In DOTween, this depends on the safe mode setting.
                try
                {
                    t.Goto(t.m_Elapsed + (t.m_Unscaled ? unscaledDeltaTime : deltaTime));
                }
                catch (Exception e)
                {
                    t.m_Alive = false;
                    Debug.LogException(e);
                }
            }
            s_Tweens.RemoveAll(t => !t.m_Alive || t.m_Parent != null);
        }

        internal static int KillTarget(object target, bool complete)
        {
            int count = 0;
            if (target == null)
            {
                return 0;
            }
            foreach (Tween t in s_Tweens.ToArray())
            {
                if (t.m_Alive && t.m_Parent == null && ReferenceEquals(t.m_Target, target))
                {
                    t.Kill(complete);
                    count++;
                }
            }
            return count;
        }

        internal static float EaseValue(Ease ease, float t)
        {
            const float s = 1.70158f, s2 = s * 1.525f;
            float u;
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InQuad: return t * t;
                case Ease.InOutQuad: return t < 0.5f ? 2 * t * t : -1 + (4 - 2 * t) * t;
                case Ease.InCubic: return t * t * t;
                case Ease.OutCubic: u = t - 1; return u * u * u + 1;
                case Ease.InOutCubic: u = 2 * t - 2; return t < 0.5f ? 4 * t * t * t : u * u * u / 2 + 1;
                case Ease.InExpo: return t <= 0 ? 0 : (float)Math.Pow(2, 10 * (t - 1));
                case Ease.OutExpo: return t >= 1 ? 1 : 1 - (float)Math.Pow(2, -10 * t);
                case Ease.InBack: return t * t * ((s + 1) * t - s);
                case Ease.OutBack: u = t - 1; return u * u * ((s + 1) * u + s) + 1;
                case Ease.InOutBack:
                    u = 2 * t;
                    if (u < 1)
                    {
                        return u * u * ((s2 + 1) * u - s2) / 2;
                    }
                    u -= 2;
                    return (u * u * ((s2 + 1) * u + s2) + 2) / 2;
                default: return -t * (t - 2); // OutQuad, DOTween's default
            }
        }
    }
}

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum LogBehaviour
    {
        Default, Verbose, ErrorsOnly
    }

    /// <summary>
    /// DOTween's LoopType also has Incremental, which this stub lacks.
    /// </summary>
    public enum LoopType
    {
        Restart, Yoyo
    }

    /// <summary>
    /// This enum has only some of DOTween's eases, so the numbers behind these names differ from
    /// DOTween's. EaseValue runs any ease without a case of its own, Unset included, as OutQuad.
    /// </summary>
    public enum Ease
    {
        Unset, Linear, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic, InExpo, OutExpo, InBack, OutBack, InOutBack
    }

    public static class DOTween
    {
        /// <summary>
        /// All three arguments are ignored here, and nothing is returned for further setup.
        /// DOTween's Init applies these settings and returns an object for chaining more of them.
        /// </summary>
        public static void Init(bool recycleAllByDefault, bool useSafeMode, LogBehaviour logBehaviour)
        {
            TweenManager.EnsureDriver();
        }

        public static Sequence Sequence()
        {
            return TweenManager.Add(new Sequence());
        }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            float from = 0;
            return TweenManager.Add(new Tweener(null, duration, () => from = getter(), t => setter(from + (endValue - from) * t)));
        }

        public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            Vector3 from = Vector3.zero;
            return TweenManager.Add(new Tweener(null, duration, () => from = getter(), t => setter(from + (endValue - from) * t)));
        }
    }

    // Time runs from creation; the start values are taken when the delay is over; a loop of
    // m_Duration is eased, Yoyo loops run backwards on odd rounds; OnComplete fires once at the end.
    public abstract class Tween
    {
        internal object m_Target;
        internal Sequence m_Parent;
        internal float m_Delay, m_Duration, m_Elapsed, m_Position;
        internal int m_Loops = 1;
        internal LoopType m_LoopType;
        internal Ease m_Ease = Ease.OutQuad;
        internal bool m_Unscaled, m_Started, m_Completed, m_Alive = true;
        internal TweenCallback m_OnComplete;

        internal float fullDuration
        {
            get { return m_Delay + m_Duration * Math.Max(m_Loops, 1); }
        }

        internal abstract void Startup();

        internal abstract void Evaluate(float easedTime, bool end);

        internal void Goto(float time)
        {
            m_Elapsed = time;
            if (m_Completed || time < m_Delay)
            {
                return;
            }
            if (!m_Started)
            {
                m_Started = true;
                Startup();
            }
            float local = time - m_Delay;
            // A summed frame clock may fall a hair short of the duration: 0.1 ms counts as there.
            bool end = m_Duration <= 0 || (m_Loops > 0 && local >= m_Duration * m_Loops - 1e-4f);
            int loop = end ? Math.Max(m_Loops, 1) - 1 : (int)(local / m_Duration);
            float frac = end ? 1 : (local - loop * m_Duration) / m_Duration;
            if (m_LoopType == LoopType.Yoyo && loop % 2 == 1)
            {
                frac = 1 - frac;
            }
            Evaluate(TweenManager.EaseValue(m_Ease, frac), end);
            if (end)
            {
                m_Completed = true;
                m_Alive = false;
                if (m_OnComplete != null)
                {
                    try
                    {
                        m_OnComplete();
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                    }
                }
            }
        }
    }

    public sealed class Tweener : Tween
    {
        private readonly Action m_Startup;
        private readonly Action<float> m_Apply;

        internal Tweener(object target, float duration, Action startup, Action<float> apply)
        {
            m_Target = target;
            m_Duration = duration;
            m_Startup = startup;
            m_Apply = apply;
        }

        internal override void Startup()
        {
            m_Startup();
        }

        internal override void Evaluate(float easedTime, bool end)
        {
            m_Apply(easedTime);
        }
    }

    // Nested tweens run on the sequence's timeline from their position; each starts when reached.
    public sealed class Sequence : Tween
    {
        private readonly List<Tween> m_Children = new List<Tween>();

        internal Sequence()
        {
            m_Ease = Ease.Linear;
        }

        public Sequence Append(Tween t)
        {
            return Insert(m_Duration, t);
        }

        public Sequence Insert(float atPosition, Tween t)
        {
            if (t != null && t.m_Alive && t.m_Parent == null && !t.m_Started && !m_Started)
            {
                t.m_Parent = this;
                t.m_Position = atPosition;
                t.m_Loops = Math.Max(t.m_Loops, 1);
                m_Children.Add(t);
                m_Duration = Math.Max(m_Duration, atPosition + t.fullDuration);
            }
            return this;
        }

        internal override void Startup()
        {
        }

        internal override void Evaluate(float easedTime, bool end)
        {
            float time = end ? float.PositiveInfinity : easedTime * m_Duration;
            foreach (Tween t in m_Children)
            {
                if (time >= t.m_Position)
                {
                    t.Goto(time - t.m_Position);
                }
            }
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            if (t != null && !t.m_Started)
            {
                t.m_Delay = delay;
            }
            return t;
        }

        // loops: -1 is infinite (Yoyo goes back and forth forever), 0 counts as 1.
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            if (t != null && !t.m_Started)
            {
                t.m_Loops = loops < 0 ? -1 : Math.Max(loops, 1);
                t.m_LoopType = loopType;
            }
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            if (t != null)
            {
                t.m_Ease = ease;
            }
            return t;
        }

        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
        {
            if (t != null)
            {
                t.m_Unscaled = isIndependentUpdate;
            }
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null)
            {
                t.m_OnComplete = action;
            }
            return t;
        }
    }

    public static class TweenExtensions
    {
        // An extension method, so a null (or finished) tween may be killed. Nested tweens are
        // controlled by their sequence. complete: jump to the end first (fires OnComplete);
        // infinite loops have no end.
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null || !t.m_Alive || t.m_Parent != null)
            {
                return;
            }
            if (complete && t.m_Loops > 0)
            {
                t.Goto(float.PositiveInfinity);
            }
            t.m_Alive = false;
        }
    }
}
