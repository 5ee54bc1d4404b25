using System;
using System.Collections.Generic;
using UnityEngine;

namespace Ixberex
{
    public enum BackKeyCodeResult
    {
        NONE,               // not handled: the back key goes on to the panel below
        PROCESS_AND_BLOCK,  // handled: panels below do not see it
    }

    /// <summary>
    /// Base of every panel. UIMgr calls OnUIInit once per instance, then OnOpen and
    /// OnPanelOpen(args) on every open, and OnClose when it hides the panel for reuse.
    /// </summary>
    public class AbstractPanel : MonoBehaviour
    {
        internal PanelData m_Data;
        internal bool m_IsInited;
        internal bool m_IsOpen;
        internal int m_SortOrder;
        internal List<AbstractPanel> m_DependPanels = new List<AbstractPanel>();
        internal List<AbstractPanel> m_Owners = new List<AbstractPanel>();
        private List<KeyValuePair<int, OnEvent>> m_Events = new List<KeyValuePair<int, OnEvent>>();
        private Dictionary<string, Sprite> m_SpriteCache = new Dictionary<string, Sprite>();

        public object uiID
        {
            get { return m_Data == null ? null : m_Data.uiID; }
        }

        public bool isOpen
        {
            get { return m_IsOpen; }
        }

        protected virtual void OnUIInit()
        {
        }

        protected virtual void OnOpen()
        {
        }

        protected virtual void OnPanelOpen(params object[] args)
        {
        }

        protected virtual void OnClose()
        {
        }

        public virtual BackKeyCodeResult OnBackKeyDown()
        {
            return BackKeyCodeResult.NONE;
        }

        public void CloseSelfPanel()
        {
            TMonoSingleton<UIMgr>.S.ClosePanel(this);
        }

        /// <summary>
        /// Opens a panel just below this one; it closes with this panel unless another open owner
        /// still depends on it.
        /// </summary>
        protected AbstractPanel OpenDependPanel<T>(T uiID, params object[] args) where T : IConvertible
        {
            return TMonoSingleton<UIMgr>.S.OpenDependPanel(this, uiID, args);
        }

        /// <summary>
        /// Registers with the EventSystem; every handler registered this way is removed on close.
        /// </summary>
        protected void RegisterEvent<T>(T key, OnEvent fun) where T : IConvertible
        {
            int id = Convert.ToInt32(key);
            foreach (var pair in m_Events)
            {
                if (pair.Key == id && pair.Value == fun)
                {
                    return;
                }
            }
            if (TSingleton<EventSystem>.S.Register(id, fun))
            {
                m_Events.Add(new KeyValuePair<int, OnEvent>(id, fun));
            }
        }

        /// <summary>
        /// Sprites are looked up by name under Resources/ (the global flag makes no difference
        /// here: there are no atlases) and cached per panel.
        /// </summary>
        public Sprite FindSprite(string spriteName, bool global = false)
        {
            Sprite sprite;
            if (!m_SpriteCache.TryGetValue(spriteName, out sprite) || sprite == null)
            {
                sprite = Resources.Load<Sprite>(spriteName);
                m_SpriteCache[spriteName] = sprite;
            }
            return sprite;
        }

        internal void DoInit()
        {
            m_IsInited = true;
            OnUIInit();
        }

        internal void DoOpen(object[] args)
        {
            OnOpen();
            OnPanelOpen(args);
        }

        internal void DoClose()
        {
            foreach (var pair in m_Events)
            {
                TSingleton<EventSystem>.S.UnRegister(pair.Key, pair.Value);
            }
            m_Events.Clear();
            OnClose();
        }
    }
}
