using System;
using System.Collections.Generic;
using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>
    /// Holds the game's modules and ticks them every frame.
    /// </summary>
    [TMonoSingleton("[App]/GameMgr")]
    public class GameMgr : TMonoSingleton<GameMgr>
    {
        private readonly List<AbstractModule> m_Modules = new List<AbstractModule>();

        /// <summary>
        /// Starts the start process, which brings up everything else.
        /// </summary>
        public void InitGameMgr()
        {
            AddCom<StartProcessModule>();
        }

        /// <summary>
        /// Creates the module, wakes it at once and ticks it from the next Update on.
        /// </summary>
        public T AddCom<T>() where T : AbstractModule, new()
        {
            T com = new T();
            m_Modules.Add(com);
            com.ComAwake();
            return com;
        }

        private void Update()
        {
            // By index: a module may add modules while ticking. One that throws does not stop the
            // others.
            for (int i = 0; i < m_Modules.Count; i++)
            {
                try
                {
                    m_Modules[i].ComUpdate(Time.deltaTime);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }

        private void LateUpdate()
        {
            for (int i = 0; i < m_Modules.Count; i++)
            {
                try
                {
                    m_Modules[i].ComLateUpdate(Time.deltaTime);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }
    }
}
