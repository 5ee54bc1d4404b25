/*
 * Plays a shark jump. The root follows a curve from its position through the jump and down points,
 * while the boat gets a random rotation punch. When the punch ends, the root is parked 10 units
 * below its start. OnJumpStop resets the boat and moves the root back to its start. Both rely on
 * the origin pose that Start records.
 */
using UnityEngine;
using DG.Tweening;
using System;

namespace SydaTia.Game
{
    public class StupidShark : MonoBehaviour
    {
        [SerializeField]
        private Transform m_FinalBoat;

        [SerializeField]
        private Transform m_Root;

        [SerializeField]
        private Transform m_JumpPoint;

        [SerializeField]
        private Transform m_DownPoint;

        private Vector3 m_OriginPos;

        private Vector3 m_OriginRotation;

        // Use this for initialization
        void Start()
        {
            m_OriginRotation = m_FinalBoat.transform.eulerAngles;
            m_OriginPos = m_Root.position;
        }

        public void OnJump()
        {
            Vector3[] path = new Vector3[3];
            path[0] = m_Root.transform.position;
            path[1] = m_JumpPoint.transform.position;
            path[2] = m_DownPoint.transform.position;
            m_Root.DOPath(path, 0.5f, PathType.CatmullRom);
            // insideUnitSphere * 10 gives a punch of at most 10 degrees, in a random direction.
            m_FinalBoat.DOPunchRotation(UnityEngine.Random.insideUnitSphere * 10, 0.5f).OnComplete(()=> {
                m_Root.transform.position = m_OriginPos - new Vector3(0, 10, 0);
            });
        }

        public void OnJumpStop()
        {
            m_FinalBoat.transform.eulerAngles = m_OriginRotation;
            m_Root.DOMove(m_OriginPos, 0.5f);
        }
    }

}
