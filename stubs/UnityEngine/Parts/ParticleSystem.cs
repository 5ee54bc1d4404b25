// Stand-in for the Unity engine: ParticleSystem (particles are born, age, move and die; nothing is drawn).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ParticleSystemSimulationSpace
    {
        Local = 0,
        World = 1,
        Custom = 2
    }

    public class ParticleSystem : Component
    {
        public struct Particle
        {
            public Vector3 position { get; set; }
            public float remainingLifetime { get; set; }
        }

        public struct MinMaxCurve
        {
            public float constant { get; set; }

            public MinMaxCurve(float constant)
            {
                this.constant = constant;
            }

            public static implicit operator MinMaxCurve(float constant) { return new MinMaxCurve(constant); }
        }

        public struct MinMaxGradient
        {
            public Color color { get; set; }
            public Gradient gradient { get; set; }

            public MinMaxGradient(Color color) : this()
            {
                this.color = color;
            }

            public MinMaxGradient(Gradient gradient) : this()
            {
                this.gradient = gradient;
            }

            public static implicit operator MinMaxGradient(Color color) { return new MinMaxGradient(color); }
            public static implicit operator MinMaxGradient(Gradient gradient) { return new MinMaxGradient(gradient); }
        }

        // The modules are views on their system, as in Unity: setting a copy's member sets the system.
        public struct MainModule
        {
            private readonly ParticleSystem m_System;

            internal MainModule(ParticleSystem system) { m_System = system; }

            public int maxParticles { get { return m_System.m_MaxParticles; } set { m_System.m_MaxParticles = Math.Max(0, value); } }
            /// <summary>
            /// The space is only stored and never changes particle positions in this stub, while
            /// Unity moves local-space particles along with the system's transform.
            /// </summary>
            public ParticleSystemSimulationSpace simulationSpace { get { return m_System.m_Space; } set { m_System.m_Space = value; } }
            public Transform customSimulationSpace { get { return m_System.m_CustomSpace; } set { m_System.m_CustomSpace = value; } }
            public MinMaxGradient startColor { get { return m_System.m_StartColor; } set { m_System.m_StartColor = value; } }
        }

        public struct ColorOverLifetimeModule
        {
            private readonly ParticleSystem m_System;

            internal ColorOverLifetimeModule(ParticleSystem system) { m_System = system; }

            /// <summary>
            /// Color settings are only stored, and particles carry no color here, unlike Unity,
            /// where the start color and this module tint each particle.
            /// </summary>
            public bool enabled { get { return m_System.m_ColorOverLifetime; } set { m_System.m_ColorOverLifetime = value; } }
            public MinMaxGradient color { get { return m_System.m_LifetimeColor; } set { m_System.m_LifetimeColor = value; } }
        }

        public struct VelocityOverLifetimeModule
        {
            private readonly ParticleSystem m_System;

            internal VelocityOverLifetimeModule(ParticleSystem system) { m_System = system; }

            public bool enabled { get { return m_System.m_VelocityOverLifetime; } set { m_System.m_VelocityOverLifetime = value; } }
            public MinMaxCurve z { get { return m_System.m_VelocityZ; } set { m_System.m_VelocityZ = value; } }
        }

        [SerializeField]
        private float m_Duration = 5f;
        [SerializeField]
        private bool m_Looping = true;
        [SerializeField]
        private bool m_PlayOnAwake = true;
        [SerializeField]
        private float m_StartLifetime = 5f;
        [SerializeField]
        private float m_RateOverTime = 10f;
        [SerializeField]
        private int m_MaxParticles = 1000;
        [SerializeField]
        private ParticleSystemSimulationSpace m_Space;
        [SerializeField]
        private MinMaxGradient m_StartColor = Color.white;
        [SerializeField]
        private bool m_ColorOverLifetime;
        [SerializeField]
        private MinMaxGradient m_LifetimeColor = new Gradient();
        [SerializeField]
        private bool m_VelocityOverLifetime;
        [SerializeField]
        private MinMaxCurve m_VelocityZ;
        [SerializeField]
        private bool m_Emission = true;
        [NonSerialized]
        private Transform m_CustomSpace;
        [NonSerialized]
        private bool m_Playing;
        [NonSerialized]
        private bool m_Stopping;
        [NonSerialized]
        private float m_Time;
        [NonSerialized]
        private float m_ToEmit;
        [NonSerialized]
        private List<Particle> m_Particles = new List<Particle>();

        public MainModule main { get { return new MainModule(this); } }
        public ColorOverLifetimeModule colorOverLifetime { get { return new ColorOverLifetimeModule(this); } }
        public VelocityOverLifetimeModule velocityOverLifetime { get { return new VelocityOverLifetimeModule(this); } }

        public bool enableEmission
        {
            get { return m_Emission; }
            set { m_Emission = value; }
        }

        public bool isPlaying { get { return m_Playing; } }
        public bool isStopped { get { return !m_Playing; } }

        public void Play(bool withChildren = true)
        {
            foreach (ParticleSystem system in Family(withChildren))
            {
                if (!system.m_Playing || system.m_Stopping)
                {
                    system.m_Playing = true;
                    system.m_Stopping = false;
                    system.m_Time = 0f;
                }
            }
        }

        // Emission stops; the living particles run out their lifetime.
        public void Stop(bool withChildren = true)
        {
            foreach (ParticleSystem system in Family(withChildren))
            {
                system.m_Stopping = true;
                system.m_ToEmit = 0f;
            }
        }

        public void Clear(bool withChildren = true)
        {
            foreach (ParticleSystem system in Family(withChildren))
            {
                system.Particles().Clear();
            }
        }

        public int GetParticles(Particle[] particles)
        {
            int count = Math.Min(particles.Length, Particles().Count);
            Particles().CopyTo(0, particles, 0, count);
            return count;
        }

        public void SetParticles(Particle[] particles, int size)
        {
            Particles().Clear();
            for (int i = 0; i < size; i++)
            {
                Particles().Add(particles[i]);
            }
        }

        protected internal override void EngineAwake()
        {
            if (m_PlayOnAwake)
            {
                Play(false);
            }
        }

        protected internal override void EngineUpdate()
        {
            if (!m_Playing)
            {
                return;
            }
            float dt = Time.deltaTime;
            List<Particle> particles = Particles();
            for (int i = particles.Count - 1; i >= 0; i--)
            {
                Particle p = particles[i];
                p.remainingLifetime -= dt;
                p.position += m_VelocityOverLifetime ? new Vector3(0f, 0f, m_VelocityZ.constant * dt) : Vector3.zero;
                if (p.remainingLifetime <= 0f)
                {
                    particles.RemoveAt(i);
                }
                else
                {
                    particles[i] = p;
                }
            }
            bool emitting = !m_Stopping && (m_Looping || m_Time < m_Duration);
            m_Time += dt;
            if (emitting && m_Emission)
            {
                m_ToEmit += m_RateOverTime * dt;
                for (; m_ToEmit >= 1f; m_ToEmit -= 1f)
                {
                    if (particles.Count < m_MaxParticles)
                    {
                        // New particles start at the origin with no speed of their own, and no
                        // shape is applied; Unity places them through the Shape module and gives
                        // them the start speed.
                        particles.Add(new Particle { remainingLifetime = m_StartLifetime });
                    }
                }
            }
            else if (!emitting && particles.Count == 0)
            {
                m_Playing = false;
            }
        }

        private List<Particle> Particles()
        {
            return m_Particles ?? (m_Particles = new List<Particle>());
        }

        private ParticleSystem[] Family(bool withChildren)
        {
            return withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this };
        }
    }
}
