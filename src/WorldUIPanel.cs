/*
 * Owns two object pools for world-space labels, hp texts and floating gold texts, and publishes
 * itself through the static S so handlers can hand themselves back. OnUIInit must run before any
 * allocate call, as it sets S and creates both pools. Allocation parents each instance under its
 * root and binds it to a target transform or position.
 */
using UnityEngine;
using Ixberex;

namespace SydaTia.Game
{
    public class WorldUIPanel : AbstractPanel
    {
        public static WorldUIPanel S;

        [SerializeField] private BallHpHandler m_BallHpHandler;
        [SerializeField] private Transform m_BallHpHandlerRoot;
        [SerializeField] private GoldFlyHandler m_GoldFlyHandler;
        [SerializeField] private Transform m_GoldFlyRoot;
        private GameObjectPool m_BallHpTextPool;
        private GameObjectPool m_GoldFlyPool;
        protected override void OnUIInit()
        {
            S = this;
            m_BallHpTextPool = TMonoSingleton<GameObjectPoolMgr>.S.
                CreatePool("BallHpText", m_BallHpHandler.gameObject, 100,8);
            m_BallHpTextPool.maxCreateCount = 190;
            m_GoldFlyPool = TMonoSingleton<GameObjectPoolMgr>.S.
                CreatePool("GoldFlyText", m_GoldFlyHandler.gameObject, 100, 8);
            m_GoldFlyPool.maxCreateCount = 200;
        }

        public BallHpHandler AllocateBallHpText(Transform target)
        {
            BallHpHandler handler = m_BallHpTextPool.Allocate().GetComponent<BallHpHandler>();
            handler.GetComponent<WorldUIBindTransform>().followTransform = target;
            handler.transform.SetParent(m_BallHpHandlerRoot);
            // Called after the follow target is assigned, since UpdateScale reads that target's
            // local scale.
            handler.UpdateScale();
            return handler;
        }

        public void RecyleBallHpText(BallHpHandler handler)
        {
            m_BallHpTextPool.Recycle(handler.gameObject);
        }

        public GoldFlyHandler AllocateGoldText(Vector3 target,string count,Color color, float moveDis = 60)
        {
            // Returns null when the pool has not been created yet or the pooled object has no
            // GoldFlyHandler, so callers must check the result.
            if (m_GoldFlyPool == null)
            {
                return null;
            }
            var goldFalyHandler = m_GoldFlyPool.Allocate().GetComponent<GoldFlyHandler>();
            if (goldFalyHandler == null)
            {
                return null;
            }
            goldFalyHandler.transform.SetParent(m_GoldFlyRoot);
            // Show also assigns followPosition, then starts the animation whose end recycles the
            // label through RecyleGoldFlyText.
            goldFalyHandler.followPosition = target;
            goldFalyHandler.Show(count, target, color, moveDis);
            return goldFalyHandler;
        }

        public void RecyleGoldFlyText(GoldFlyHandler goldFlyHandler)
        {
            m_GoldFlyPool.Recycle(goldFlyHandler.gameObject);
        }
    }
}
