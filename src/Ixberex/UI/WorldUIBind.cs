using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// Keeps a world-space UI element on a world transform: placed when bound, then every frame
    /// after the scene moved.
    /// </summary>
    public class WorldUIBindTransform : MonoBehaviour
    {
        private Transform m_FollowTransform;

        public Transform followTransform
        {
            get { return m_FollowTransform; }
            set
            {
                m_FollowTransform = value;
                LateUpdate();
            }
        }

        private void LateUpdate()
        {
            if (m_FollowTransform != null)
            {
                transform.position = m_FollowTransform.position;
            }
        }
    }

    /// <summary>
    /// Places a world-space UI element at a world position when the position is set; the element
    /// may be tweened from there.
    /// </summary>
    public class WorldUIBindPos : MonoBehaviour
    {
        private Vector3 m_FollowPosition;

        public Vector3 followPosition
        {
            get { return m_FollowPosition; }
            set
            {
                m_FollowPosition = value;
                transform.position = value;
            }
        }
    }
}
