using System;
using UnityEngine;

namespace Ixberex
{
    public interface ISingleton
    {
        void OnSingletonInit();
    }

    /// <summary>
    /// Plain singleton: made with new T() on first use of S, then OnSingletonInit once.
    /// </summary>
    public class TSingleton<T> : ISingleton where T : TSingleton<T>, new()
    {
        private static T m_Instance;

        static TSingleton()
        {
            // A reset of the player is a fresh start of the program.
            PlayerLoop.onReset += () => m_Instance = null;
        }

        public static T S
        {
            get
            {
                if (m_Instance == null)
                {
                    m_Instance = new T();
                    m_Instance.OnSingletonInit();
                }
                return m_Instance;
            }
        }

        public virtual void OnSingletonInit()
        {
        }
    }

    /// <summary>
    /// Path of the GameObject that carries a TMonoSingleton, e.g. "[App]/ApplicationMgr".
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class TMonoSingletonAttribute : Attribute
    {
        public readonly string path;

        public TMonoSingletonAttribute(string path)
        {
            this.path = path;
        }
    }

    /// <summary>
    /// Component singleton: S takes the active instance in the scene, or else finds or creates the
    /// GameObject at the attribute's path (default: the type name), kept across scenes, and adds
    /// the component; then calls OnSingletonInit once.
    /// </summary>
    public class TMonoSingleton<T> : MonoBehaviour, ISingleton where T : TMonoSingleton<T>
    {
        private static T m_Instance;

        static TMonoSingleton()
        {
            PlayerLoop.onReset += () => m_Instance = null;
        }

        public static T S
        {
            get
            {
                // A destroyed instance compares equal to null, so it is made again.
                if (m_Instance == null)
                {
                    // One already in the scene (e.g. from a prefab) is taken as it is.
                    m_Instance = FindObjectOfType<T>();
                    if (m_Instance == null)
                    {
                        GameObject go = FindOrCreatePath();
                        m_Instance = go.GetComponent<T>();
                        if (m_Instance == null)
                        {
                            m_Instance = go.AddComponent<T>();
                        }
                    }
                    m_Instance.OnSingletonInit();
                }
                return m_Instance;
            }
        }

        public virtual void OnSingletonInit()
        {
        }

        private static GameObject FindOrCreatePath()
        {
            var attrs = typeof(T).GetCustomAttributes(typeof(TMonoSingletonAttribute), true);
            string path = attrs.Length > 0 ? ((TMonoSingletonAttribute)attrs[0]).path : typeof(T).Name;
            string[] names = path.Split('/');

            GameObject go = GameObject.Find(names[0]);
            if (go == null || go.transform.parent != null)
            {
                go = new GameObject(names[0]);
                DontDestroyOnLoad(go);
            }
            for (int i = 1; i < names.Length; i++)
            {
                Transform child = go.transform.Find(names[i]);
                if (child == null)
                {
                    GameObject childObject = new GameObject(names[i]);
                    childObject.transform.SetParent(go.transform);
                    child = childObject.transform;
                }
                go = child.gameObject;
            }
            return go;
        }
    }
}
