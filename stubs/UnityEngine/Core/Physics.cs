// Stand-in for the Unity engine: Physics queries (nothing to hit) and the host's contact entry.
namespace UnityEngine
{
    public struct RaycastHit
    {
        public Vector3 point { get; internal set; }
    }

    public static class Physics
    {
        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

        /// <summary>No colliders have shapes here, so a ray hits nothing.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default(RaycastHit);
            return false;
        }

        /// <summary>
        /// Stand-in only: the physics engine reports that go touched an object tagged otherTag. A temporary object
        /// with that tag and name, carrying a Collider and a Collider2D, is sent to go's scripts as OnCollisionEnter,
        /// OnTriggerEnter and OnTriggerEnter2D, then destroyed.
        /// </summary>
        public static void Contact(GameObject go, string otherTag)
        {
            GameObject other = new GameObject(otherTag);
            other.tag = otherTag;
            Collider collider = other.AddComponent<Collider>();
            Collider2D collider2D = other.AddComponent<Collider2D>();
            Collision collision = new Collision(collider);
            if (go.activeInHierarchy)
            {
                foreach (Component c in go.m_Components.ToArray())
                {
                    if (c.m_Awoken && !c.m_Destroyed)
                    {
                        c.Send("OnCollisionEnter", collision);
                        c.Send("OnTriggerEnter", collider);
                        c.Send("OnTriggerEnter2D", collider2D);
                    }
                }
            }
            PlayerLoop.DestroyNow(other);
        }
    }
}
