// Stand-in for the Unity engine: Rigidbody (integrated each fixed step), colliders, Collision, SurfaceEffector2D.
using System;

namespace UnityEngine
{
    public enum ForceMode
    {
        Force = 0,
        Acceleration = 5,
        Impulse = 1,
        VelocityChange = 2
    }

    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0,
        FreezePositionX = 2,
        FreezePositionY = 4,
        FreezePositionZ = 8,
        FreezeRotationX = 16,
        FreezeRotationY = 32,
        FreezeRotationZ = 64,
        FreezePosition = 14,
        FreezeRotation = 112,
        FreezeAll = 126
    }

    public class Rigidbody : Component
    {
        // PhysX's default cap on the spin rate, rad/s.
        private const float MaxAngularVelocity = 7f;

        [SerializeField]
        private float m_Mass = 1f;
        [SerializeField]
        private float m_AngularDrag = 0.05f;
        [SerializeField]
        private bool m_UseGravity = true;
        [SerializeField]
        private bool m_IsKinematic;
        [SerializeField]
        private RigidbodyConstraints m_Constraints;
        [NonSerialized]
        private Vector3 m_Velocity;
        [NonSerialized]
        private Vector3 m_AngularVelocity;
        [NonSerialized]
        private Vector3 m_Acceleration;
        [NonSerialized]
        private Vector3 m_VelocityChange;

        public float mass
        {
            get { return m_Mass; }
            set { m_Mass = Math.Max(value, 1e-7f); }
        }

        public bool useGravity
        {
            get { return m_UseGravity; }
            set { m_UseGravity = value; }
        }

        public bool isKinematic
        {
            get { return m_IsKinematic; }
            set { m_IsKinematic = value; }
        }

        public RigidbodyConstraints constraints
        {
            get { return m_Constraints; }
            set { m_Constraints = value; }
        }

        public Vector3 velocity
        {
            get { return m_Velocity; }
            set { m_Velocity = value; }
        }

        // In radians per second, world space.
        public Vector3 angularVelocity
        {
            get { return m_AngularVelocity; }
            set { m_AngularVelocity = value; }
        }

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            switch (mode)
            {
                case ForceMode.Force:
                    m_Acceleration += force / m_Mass;
                    break;
                case ForceMode.Acceleration:
                    m_Acceleration += force;
                    break;
                case ForceMode.Impulse:
                    m_VelocityChange += force / m_Mass;
                    break;
                default:
                    m_VelocityChange += force;
                    break;
            }
        }

        // One physics step: forces and gravity change the velocity, angular drag slows the spin, constraints cut the
        // frozen axes, then the transform moves and turns.
        protected internal override void EngineFixedUpdate()
        {
            Vector3 acceleration = m_Acceleration;
            Vector3 change = m_VelocityChange;
            m_Acceleration = Vector3.zero;
            m_VelocityChange = Vector3.zero;
            if (m_IsKinematic)
            {
                return;
            }
            float dt = Time.fixedDeltaTime;
            if (m_UseGravity)
            {
                acceleration += Physics.gravity;
            }
            m_Velocity += acceleration * dt + change;
            m_Velocity = Cut(m_Velocity, RigidbodyConstraints.FreezePositionX);
            m_AngularVelocity = Cut(m_AngularVelocity * Mathf.Clamp01(1f - m_AngularDrag * dt), RigidbodyConstraints.FreezeRotationX);
            if (m_AngularVelocity.magnitude > MaxAngularVelocity)
            {
                m_AngularVelocity = m_AngularVelocity.normalized * MaxAngularVelocity;
            }
            // The body moves straight through colliders here, and no contact is detected or
            // resolved, whereas Unity's physics stops it and sends collision messages.
            transform.position += m_Velocity * dt;
            float speed = m_AngularVelocity.magnitude;
            if (speed > 0f)
            {
                transform.rotation = Quaternion.AngleAxis(speed * dt * Mathf.Rad2Deg, m_AngularVelocity / speed) * transform.rotation;
            }
        }

        // Zeroes the components whose freeze flags (x, then y and z at the next two bits) are set.
        private Vector3 Cut(Vector3 v, RigidbodyConstraints xFlag)
        {
            int bits = (int)m_Constraints / (int)xFlag;
            return new Vector3((bits & 1) != 0 ? 0f : v.x, (bits & 2) != 0 ? 0f : v.y, (bits & 4) != 0 ? 0f : v.z);
        }
    }

    public class Collider : Component
    {
        [SerializeField]
        private bool m_IsTrigger;

        public bool isTrigger
        {
            get { return m_IsTrigger; }
            set { m_IsTrigger = value; }
        }
    }

    public class Collider2D : Behaviour
    {
        [SerializeField]
        private bool m_IsTrigger;

        public bool isTrigger
        {
            get { return m_IsTrigger; }
            set { m_IsTrigger = value; }
        }
    }

    // What OnCollisionEnter receives: the other collider and what it is attached to.
    public class Collision
    {
        private readonly Collider m_Collider;

        internal Collision(Collider collider)
        {
            m_Collider = collider;
        }

        public Collider collider { get { return m_Collider; } }
        /// <summary>
        /// These are always the collider's own object and transform here, while Unity gives those
        /// of the attached Rigidbody when there is one, which can be a parent.
        /// </summary>
        public GameObject gameObject { get { return m_Collider.gameObject; } }
        public Transform transform { get { return m_Collider.transform; } }
    }

    public class SurfaceEffector2D : Behaviour
    {
        [SerializeField]
        private float m_Speed;

        /// <summary>
        /// The speed is only stored: nothing in this stub pushes bodies along the surface, while
        /// Unity drives touching 2D bodies at this speed.
        /// </summary>
        public float speed
        {
            get { return m_Speed; }
            set { m_Speed = value; }
        }
    }
}
