using System;
using System.Collections.Generic;
using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// Opens panels from their registered prefab under the UI root "[UI]" (this object, kept
    /// across scenes) and hides closed ones for reuse. The open list is the display order, bottom
    /// to top: a panel opens above the open panels of the same or a lower sort order, a top panel
    /// above all, a depend panel just below its owner. Open panels are the root's last children,
    /// in that order; closed ones are inactive before them.
    /// </summary>
    [TMonoSingleton("[UI]")]
    public class UIMgr : TMonoSingleton<UIMgr>
    {
        private const int TOP_SORT_ORDER = int.MaxValue;

        private List<AbstractPanel> m_OpenList = new List<AbstractPanel>();
        private List<AbstractPanel> m_AllPanels = new List<AbstractPanel>();

        /// <summary>
        /// Open panels, bottom to top.
        /// </summary>
        public IReadOnlyList<AbstractPanel> openPanels
        {
            get { return m_OpenList; }
        }

        /// <summary>
        /// The topmost open panel, or null.
        /// </summary>
        public AbstractPanel topPanel
        {
            get { return m_OpenList.Count > 0 ? m_OpenList[m_OpenList.Count - 1] : null; }
        }

        public AbstractPanel OpenPanel<T>(T uiID, params object[] args) where T : IConvertible
        {
            return Open(uiID, null, false, null, args);
        }

        /// <summary>
        /// Opens the panel above every other open panel; listener gets it once it is open.
        /// </summary>
        public AbstractPanel OpenTopPanel<T>(T uiID, Action<AbstractPanel> listener = null, params object[] args) where T : IConvertible
        {
            return Open(uiID, null, true, listener, args);
        }

        internal AbstractPanel OpenDependPanel<T>(AbstractPanel owner, T uiID, object[] args) where T : IConvertible
        {
            return Open(uiID, owner, false, null, args);
        }

        /// <summary>
        /// The topmost open panel with this id; else a hidden instance of it; else null.
        /// </summary>
        public AbstractPanel FindPanel<T>(T uiID) where T : IConvertible
        {
            for (int i = m_OpenList.Count - 1; i >= 0; i--)
            {
                if (Equals(m_OpenList[i].uiID, uiID))
                {
                    return m_OpenList[i];
                }
            }
            return m_AllPanels.Find(p => p != null && Equals(p.uiID, uiID));
        }

        /// <summary>
        /// Closes every open panel with this id.
        /// </summary>
        public void ClosePanelAsUIID<T>(T uiID) where T : IConvertible
        {
            foreach (AbstractPanel panel in m_OpenList.ToArray())
            {
                if (Equals(panel.uiID, uiID))
                {
                    ClosePanel(panel);
                }
            }
        }

        public void ClosePanel(AbstractPanel panel)
        {
            if (panel == null || !panel.m_IsOpen)
            {
                return;
            }
            panel.m_IsOpen = false;
            m_OpenList.Remove(panel);
            foreach (AbstractPanel owner in panel.m_Owners)
            {
                owner.m_DependPanels.Remove(panel);
            }
            panel.m_Owners.Clear();
            foreach (AbstractPanel depend in panel.m_DependPanels.ToArray())
            {
                depend.m_Owners.Remove(panel);
                if (depend.m_Owners.Count == 0)
                {
                    ClosePanel(depend);
                }
                else
                {
                    PlaceBelow(depend, depend.m_Owners[depend.m_Owners.Count - 1]);
                }
            }
            panel.m_DependPanels.Clear();
            try
            {
                panel.DoClose();
            }
            finally
            {
                if (panel != null)
                {
                    panel.gameObject.SetActive(false);
                }
                ApplyOrder();
            }
        }

        /// <summary>
        /// The back key goes to the active open panels, topmost first, until one blocks it.
        /// </summary>
        public void OnBackKeyDown()
        {
            AbstractPanel[] panels = m_OpenList.ToArray();
            for (int i = panels.Length - 1; i >= 0; i--)
            {
                AbstractPanel panel = panels[i];
                if (panel.m_IsOpen && panel.gameObject.activeInHierarchy && panel.OnBackKeyDown() == BackKeyCodeResult.PROCESS_AND_BLOCK)
                {
                    return;
                }
            }
        }

        private AbstractPanel Open(object uiID, AbstractPanel owner, bool top, Action<AbstractPanel> listener, object[] args)
        {
            PanelData data = UIDataTable.Get(uiID);
            if (data == null)
            {
                Log.e("UIMgr: no panel registered for {0}", uiID);
                return null;
            }
            AbstractPanel panel = GetInstance(data);
            if (panel == null)
            {
                return null;
            }
            m_OpenList.Remove(panel);
            if (owner != null)
            {
                if (!panel.m_Owners.Contains(owner))
                {
                    panel.m_Owners.Add(owner);
                    owner.m_DependPanels.Add(panel);
                }
                // The newest owner goes last, so the panel stays below the most recent one.
                panel.m_Owners.Remove(owner);
                panel.m_Owners.Add(owner);
                PlaceBelow(panel, owner);
            }
            else
            {
                panel.m_SortOrder = top ? TOP_SORT_ORDER : data.sortOrder;
                int index = m_OpenList.Count;
                while (index > 0 && m_OpenList[index - 1].m_SortOrder > panel.m_SortOrder)
                {
                    index--;
                }
                m_OpenList.Insert(index, panel);
                ApplyOrder();
            }
            panel.gameObject.SetActive(true);
            panel.m_IsOpen = true;
            if (!panel.m_IsInited)
            {
                panel.DoInit();
            }
            panel.DoOpen(args ?? new object[0]);
            if (listener != null)
            {
                listener(panel);
            }
            return panel;
        }

        private void PlaceBelow(AbstractPanel panel, AbstractPanel owner)
        {
            m_OpenList.Remove(panel);
            int index = m_OpenList.IndexOf(owner);
            panel.m_SortOrder = owner.m_SortOrder;
            m_OpenList.Insert(index < 0 ? m_OpenList.Count : index, panel);
            ApplyOrder();
        }

        /// <summary>
        /// A singleton panel has one instance; otherwise a hidden instance is reused or a new one
        /// made.
        /// </summary>
        private AbstractPanel GetInstance(PanelData data)
        {
            m_AllPanels.RemoveAll(p => p == null);
            AbstractPanel panel = m_AllPanels.Find(p => p.m_Data == data && (data.isSingleton || !p.m_IsOpen));
            if (panel != null)
            {
                return panel;
            }
            GameObject prefab = Resources.Load<GameObject>(data.resourcesPath);
            if (prefab == null)
            {
                Log.e("UIMgr: panel prefab not found: {0}", data.fullPath);
                return null;
            }
            GameObject go = Instantiate(prefab, transform);
            go.name = prefab.name;
            panel = go.GetComponent<AbstractPanel>();
            if (panel == null && data.panelType != null)
            {
                panel = go.AddComponent(data.panelType) as AbstractPanel;
            }
            if (panel == null)
            {
                Log.e("UIMgr: prefab {0} has no panel component", data.fullPath);
                Destroy(go);
                return null;
            }
            panel.m_Data = data;
            m_AllPanels.Add(panel);
            return panel;
        }

        private void ApplyOrder()
        {
            foreach (AbstractPanel panel in m_OpenList)
            {
                panel.transform.SetAsLastSibling();
            }
        }
    }
}
