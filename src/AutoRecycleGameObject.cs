/*
 * Sends its GameObject back to the GameObjectPoolMgr pool a set delay after each enable. It uses a
 * scaled-time timer, and disabling the object cancels any timer still pending.
 */
using UnityEngine;
using Ixberex;

namespace SydaTia.Game
{
    public class AutoRecycleGameObject : MonoBehaviour
    {
        [SerializeField]
        private float m_DelayTime = 1f;

        /// <summary>
        /// -1 means no timer is pending.
        /// </summary>
        private int m_Timer = -1;

        private void OnEnable()
        {
            if (m_Timer > 0)
            {
                CancelTimer();
            }
            // Post2Scale suggests the delay runs on scaled time, so pausing time would also hold
            // back the recycle.
            m_Timer = TMonoSingleton<Timer>.S.Post2Scale(OnTimerTick, m_DelayTime);
        }

        private void OnTimerTick(int tick)
        {
            CancelTimer();
            TMonoSingleton<GameObjectPoolMgr>.S.Recycle(gameObject);
        }

        private void OnDisable()
        {
            CancelTimer();
        }

        private void CancelTimer()
        {
            if (m_Timer > 0)
            {
                TMonoSingleton<Timer>.S.Cancel(m_Timer);
                m_Timer = -1;
            }
        }
    }
}
