// Stand-in for the Unity engine: PlayableDirector (a timeline clock; nothing is animated).
namespace UnityEngine.Playables
{
    public enum PlayState
    {
        Paused = 0,
        Playing = 1
    }

    public enum DirectorWrapMode
    {
        Hold = 0,
        Loop = 1,
        None = 2
    }

    public class PlayableDirector : Behaviour
    {
        // The timeline's length in seconds (Unity reads it from the timeline asset).
        [SerializeField]
        private double m_Duration = 0;
        [SerializeField]
        private DirectorWrapMode m_WrapMode = DirectorWrapMode.Hold;
        [SerializeField]
        private bool m_PlayOnAwake = true;
        [System.NonSerialized]
        private double m_Time;
        [System.NonSerialized]
        private PlayState m_State;

        public double duration
        {
            get { return m_Duration; }
        }

        public double time
        {
            get { return m_Time; }
            set { m_Time = value; }
        }

        public PlayState state
        {
            get { return m_State; }
        }

        public void Play()
        {
            m_State = PlayState.Playing;
        }

        // Back to the start, as in Unity.
        public void Stop()
        {
            m_State = PlayState.Paused;
            m_Time = 0;
        }

        protected internal override void EngineAwake()
        {
            if (m_PlayOnAwake)
            {
                Play();
            }
        }

        // Game time moves the clock; at the end it wraps (Loop), stays at the end (Hold) or stops (None).
        protected internal override void EngineUpdate()
        {
            if (m_State != PlayState.Playing)
            {
                return;
            }
            m_Time += Time.deltaTime;
            if (m_Time < m_Duration)
            {
                return;
            }
            if (m_WrapMode == DirectorWrapMode.Loop && m_Duration > 0)
            {
                m_Time %= m_Duration;
            }
            else if (m_WrapMode == DirectorWrapMode.Hold)
            {
                m_Time = m_Duration;
            }
            else
            {
                Stop();
            }
        }
    }
}
