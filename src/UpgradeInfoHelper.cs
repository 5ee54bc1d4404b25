/*
 * Manages the UpgradeInfo records for one belong key. The constructor inits each saved record and
 * indexes its handler by row key. InitAsTable adds records for this key's table rows that are not
 * present yet. The helper works on the list passed in, so added records also appear in the
 * caller's list.
 */
using Ixberex;
using System.Collections.Generic;

namespace SydaTia.Game
{
    /// <summary>
    /// Upgrade data manager
    /// </summary>
    public class UpgradeInfoHelper
    {
        private List<UpgradeInfo> m_UpgradeInfoList;

        private string m_BelongKey;

        private Dictionary<string, UpgradeHandler> m_UpgradeHandlerMap;

        public UpgradeInfoHelper(string belongKey, List<UpgradeInfo> infoList)
        {
            m_BelongKey = belongKey;
            m_UpgradeInfoList = infoList;

            m_UpgradeHandlerMap = new Dictionary<string, UpgradeHandler>();

            for (int i = 0; i < m_UpgradeInfoList.Count; i++)
            {
                m_UpgradeInfoList[i].Init(false);
                // Dictionary.Add throws on a repeated key, so the saved records must have distinct
                // row keys.
                m_UpgradeHandlerMap.Add(m_UpgradeInfoList[i].GetData().key, m_UpgradeInfoList[i].GetHandler());
            }
        }

        public bool InitAsTable()
        {
            List<TDUpgradeItem> temp = TDUpgradeItemTable.dataList;
            bool newAdd = false;

            for (int i = 0; i < temp.Count; i++)
            {
                TDUpgradeItem itemData = temp[i];

                // Only rows whose belong matches and whose key is not yet present get a record;
                // the result is true if at least one was added.
                if (itemData.belong == m_BelongKey && !m_UpgradeHandlerMap.ContainsKey(itemData.key))
                {
                    AddItem(itemData);
                    newAdd = true;
                }
            }

            return newAdd;
        }

       public UpgradeHandler GetHandlerByKey(string key)
       {
            UpgradeHandler temp;
            if(m_UpgradeHandlerMap.TryGetValue(key, out temp))
            {
                return temp;
            }

            return null;
            
        }

        public UpgradeHandler GetRandomHandler()
        {
            // The pick covers the whole list with no filter, including items still at level -1.
            int i = RandomHelper.Range(0,m_UpgradeInfoList.Count);

            return m_UpgradeInfoList[i].GetHandler();
            
        }

        public void Reset()
        {
            for (int i = 0; i < m_UpgradeInfoList.Count; i++)
            {
                // Only items whose row has isReset set go back to level 1.
                if (m_UpgradeInfoList[i].GetData().isReset)
                {
                    m_UpgradeInfoList[i].Reset();
                }
            }
        }

        protected void AddItem(TDUpgradeItem data)
        {
            UpgradeInfo itemInfo = new UpgradeInfo();

            itemInfo.SetItemID(data.id);
            // Init(true) lets the handler run InitAsNewPlayer for this new item.
            itemInfo.Init(true);

            m_UpgradeInfoList.Add(itemInfo);

            m_UpgradeHandlerMap.Add(data.key, itemInfo.GetHandler());
        }

        public List<UpgradeInfo> GetUpgradeInfoList()
        {
            if(m_UpgradeInfoList == null)
            {
                return null;
            }

            return m_UpgradeInfoList;
        }
    }
}
