// Stand-in for the Unity engine: Animator (a state machine on bool and trigger parameters and on time).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        private readonly RuntimeAnimatorController.State m_State;
        private readonly float m_NormalizedTime;

        internal AnimatorStateInfo(RuntimeAnimatorController.State state, float normalizedTime)
        {
            m_State = state;
            m_NormalizedTime = normalizedTime;
        }

        public int shortNameHash { get { return m_State == null ? 0 : Animator.StringToHash(m_State.name); } }
        public float normalizedTime { get { return m_NormalizedTime; } }
        public float length { get { return m_State == null ? 0f : m_State.length; } }
    }

    public class Animator : Behaviour
    {
        [SerializeField]
        private RuntimeAnimatorController m_Controller;
        [SerializeField]
        private float m_Speed = 1f;
        [NonSerialized]
        private RuntimeAnimatorController m_Bound;
        [NonSerialized]
        private RuntimeAnimatorController.State m_State;
        [NonSerialized]
        private float m_StateTime;
        [NonSerialized]
        private Dictionary<int, bool> m_Values;

        // FNV-1a over the UTF-16 code units.
        public static int StringToHash(string name)
        {
            unchecked
            {
                uint hash = 2166136261;
                foreach (char c in name)
                {
                    hash = (hash ^ c) * 16777619;
                }
                return (int)hash;
            }
        }

        public RuntimeAnimatorController runtimeAnimatorController
        {
            get { return m_Controller; }
            set { m_Controller = value; }
        }

        public float speed
        {
            get { return m_Speed; }
            set { m_Speed = value; }
        }

        public void SetBool(string name, bool value) { SetValue(StringToHash(name), value); }
        public void SetTrigger(string name) { SetValue(StringToHash(name), true); }

        /// <summary>
        /// A parameter the controller doesn't define is ignored silently here; Unity logs a
        /// warning.
        /// </summary>
        private void SetValue(int id, bool value)
        {
            Bind();
            if (m_Values.ContainsKey(id))
            {
                m_Values[id] = value;
            }
        }

        private bool GetValue(int id)
        {
            Bind();
            bool value;
            return m_Values.TryGetValue(id, out value) && value;
        }

        /// <summary>
        /// layerIndex is ignored because this stub has one layer, while Unity reads the layer
        /// given.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            Bind();
            return new AnimatorStateInfo(m_State, NormalizedTime());
        }

        // Advances the state by scaled time, then takes the first transition whose conditions all hold
        // (any-state transitions first); the triggers it tested are consumed.
        protected internal override void EngineUpdate()
        {
            Bind();
            if (m_State == null)
            {
                return;
            }
            m_StateTime += Time.deltaTime * m_Speed;
            RuntimeAnimatorController.Transition taken = Find(m_Bound.anyState) ?? Find(m_State.transitions);
            if (taken != null)
            {
                foreach (RuntimeAnimatorController.Condition condition in taken.conditions)
                {
                    if (m_Bound.IsTrigger(condition.hash))
                    {
                        m_Values[condition.hash] = false;
                    }
                }
                // The switch to the new state is immediate here; Unity cross-fades over the
                // transition's duration.
                m_State = m_Bound.states[taken.to];
                m_StateTime = 0f;
            }
        }

        private RuntimeAnimatorController.Transition Find(List<RuntimeAnimatorController.Transition> transitions)
        {
            float normalized = NormalizedTime();
            foreach (RuntimeAnimatorController.Transition transition in transitions)
            {
                bool holds = normalized >= transition.exitTime;
                foreach (RuntimeAnimatorController.Condition condition in transition.conditions)
                {
                    holds &= GetValue(condition.hash) == condition.value;
                }
                if (holds)
                {
                    return transition;
                }
            }
            return null;
        }

        // Not wrapped: for a looping state the whole part counts the loops, as in Unity.
        private float NormalizedTime()
        {
            if (m_State == null)
            {
                return 0f;
            }
            return m_State.length > 0f ? m_StateTime / m_State.length : 1f;
        }

        // Unity's default (keepAnimatorStateOnDisable off): enabled again, it starts over from the default
        // state with its parameters at their defaults.
        protected internal override void EngineEnable()
        {
            m_Values = null;
        }

        // A new controller starts in its default state with its parameters at their defaults.
        private void Bind()
        {
            if (m_Values != null && m_Bound == m_Controller)
            {
                return;
            }
            m_Bound = m_Controller;
            m_Values = new Dictionary<int, bool>();
            m_State = null;
            m_StateTime = 0f;
            if (m_Bound != null)
            {
                foreach (int parameter in m_Bound.parameters.Keys)
                {
                    m_Values[parameter] = false;
                }
                m_Bound.states.TryGetValue(m_Bound.defaultState ?? string.Empty, out m_State);
            }
        }
    }
}
