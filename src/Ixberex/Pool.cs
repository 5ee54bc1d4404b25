using System.Collections.Generic;
using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// Copies of one prefab: Allocate hands out an active copy, Recycle deactivates it and keeps
    /// it for the next Allocate.
    /// </summary>
    public class GameObjectPool
    {
        private readonly GameObject m_Prefab;
        private readonly Transform m_Root;
        private readonly int m_MaxCacheCount;
        private readonly Stack<GameObject> m_Cache = new Stack<GameObject>();
        private readonly HashSet<GameObject> m_Created = new HashSet<GameObject>();

        /// <summary>
        /// Most copies alive at once; 0 or less: no limit.
        /// </summary>
        public int maxCreateCount { get; set; }

        internal GameObjectPool(GameObject prefab, Transform root, int maxCacheCount, int initCount)
        {
            m_Prefab = prefab;
            m_Root = root;
            m_MaxCacheCount = maxCacheCount;
            for (int i = 0; i < initCount; i++)
            {
                Recycle(Create());
            }
        }

        /// <summary>
        /// An active copy, or null (logged) when maxCreateCount copies are out.
        /// </summary>
        public GameObject Allocate()
        {
            while (m_Cache.Count > 0)
            {
                GameObject cached = m_Cache.Pop();
                if (cached != null)
                {
                    cached.SetActive(true);
                    return cached;
                }
                m_Created.Remove(cached);
            }
            m_Created.RemoveWhere(go => go == null);
            if (maxCreateCount > 0 && m_Created.Count >= maxCreateCount)
            {
                Log.w("Pool {0} is full ({1})", m_Prefab.name, maxCreateCount);
                return null;
            }
            GameObject created = Create();
            created.SetActive(true);
            return created;
        }

        /// <summary>
        /// Past maxCacheCount kept copies, a recycled copy is destroyed instead.
        /// </summary>
        public void Recycle(GameObject go)
        {
            if (go == null || m_Cache.Contains(go))
            {
                return;
            }
            if (m_Cache.Count >= m_MaxCacheCount)
            {
                m_Created.Remove(go);
                Object.Destroy(go);
                return;
            }
            go.SetActive(false);
            go.transform.SetParent(m_Root);
            m_Cache.Push(go);
        }

        internal bool Owns(GameObject go)
        {
            return m_Created.Contains(go);
        }

        private GameObject Create()
        {
            GameObject go = Object.Instantiate(m_Prefab, m_Root);
            go.name = m_Prefab.name;
            m_Created.Add(go);
            return go;
        }
    }

    /// <summary>
    /// Pools by name; cached copies wait, inactive, under this object.
    /// </summary>
    [TMonoSingleton("[App]/GameObjectPoolMgr")]
    public class GameObjectPoolMgr : TMonoSingleton<GameObjectPoolMgr>
    {
        private readonly Dictionary<string, GameObjectPool> m_Pools =
            new Dictionary<string, GameObjectPool>();

        /// <summary>
        /// A pool of prefab copies, with initCount copies made at once; the same name gives the
        /// pool made first.
        /// </summary>
        public GameObjectPool CreatePool(string poolName, GameObject prefab, int maxCacheCount,
            int initCount)
        {
            GameObjectPool pool;
            if (!m_Pools.TryGetValue(poolName, out pool))
            {
                GameObject root = new GameObject(poolName);
                root.transform.SetParent(transform);
                pool = new GameObjectPool(prefab, root.transform, maxCacheCount, initCount);
                m_Pools.Add(poolName, pool);
            }
            return pool;
        }

        public GameObject Allocate(string poolName)
        {
            GameObjectPool pool;
            if (!m_Pools.TryGetValue(poolName, out pool))
            {
                Log.e("No pool named " + poolName);
                return null;
            }
            return pool.Allocate();
        }

        /// <summary>
        /// Back to the pool that made it; an object no pool made is destroyed.
        /// </summary>
        public void Recycle(GameObject go)
        {
            if (go == null)
            {
                return;
            }
            foreach (GameObjectPool pool in m_Pools.Values)
            {
                if (pool.Owns(go))
                {
                    pool.Recycle(go);
                    return;
                }
            }
            Destroy(go);
        }
    }
}
