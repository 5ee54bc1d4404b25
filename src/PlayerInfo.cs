/*
 * Is the root save object for the player. It holds every LevelInfo record, coins, an int GemCount,
 * and a big-integer gem total kept as the strGems string with m_GemCount as its working value,
 * plus wheel data, leave time and first start date. On a first run InitWithEmptyData builds one
 * record per TDLevelListTable row. After a load, OnDataLoadFinish refreshes the rows, appends new
 * ones and builds the id map and group map. GetLevelInfoByID, GetAllStarsFromGroup and the next
 * and previous level walks rely on those maps, so they depend on OnDataLoadFinish having run.
 */
using Ixberex;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace SydaTia.Game
{
    public class PlayerInfo : IDataClass
    {
        public bool m_IsNewPlayer = true;
        //all level info
        public List<LevelInfo> m_LevelInfoList;

        /// <summary>
        /// Filled only in OnDataLoadFinish; the first record seen for an id wins.
        /// </summary>
        private Dictionary<int, LevelInfo> m_LevelMap = new Dictionary<int, LevelInfo>();
        //Time to leave the game now
        public string m_LeaveTime;

        //Current level Table
        public TDLevelList m_TDLevellist;

        //coin
        public int m_CoinCount;
        //Gem
        public int GemCount;

        //wheel data
        public WheelData wheelData;

        public string fistStartTimeString;

        /// <summary>
        /// Maps a group id to its levels. It is null until OnDataLoadFinish, and
        /// GetAllStarsFromGroup indexes it directly, so an unknown group throws
        /// KeyNotFoundException.
        /// </summary>
        private Dictionary<int, List<LevelInfo>> m_LevelDicGroup;

        /// <summary>
        /// Working gem total; strGems is its string form, rewritten on every
        /// AddGemCount(BigInteger).
        /// </summary>
        private BigInteger m_GemCount;

        public string strGems;

        public PlayerInfo()
        {
            //AutoSave
            SetDirtyRecorder(PlayerInfoMgr.dataDirtyRecorder);
        }

        public override void InitWithEmptyData()
        {
            m_LevelInfoList = new List<LevelInfo>();

            // A fresh save resets the HasRate PlayerPrefs key to 0.
            PlayerPrefs.SetInt("HasRate", 0);

            if (string.IsNullOrEmpty(m_LeaveTime))
            {
                m_LeaveTime = Helper.GetCurrentTimeSecond().ToString();
            }

            if (string.IsNullOrEmpty(strGems))
            {
                strGems = "0";
            }

            // Written with ToLongDateString and read back with DateTime.Parse in GetPassDay, so
            // both follow the current culture.
            fistStartTimeString = DateTime.Now.ToLongDateString();

            m_GemCount = new BigInteger(strGems);
            //Table init
            InitFormTable();
        }

        public void InitFormTable()
        {
            List<TDLevelList> temp = TDLevelListTable.dataList;

            for (int i = 0; i<temp.Count; i++)
            {
                LevelInfo info = new LevelInfo();
                // SetID already looks the row up by id; SetTDLevelList then assigns the table's
                // own row object directly.
                info.SetID(temp[i].iD);
                info.SetTDLevelList(temp[i]);
                m_LevelInfoList.Add(info);
            }

            SetDataDirty();
        }

        //Table changed
        private void Reload()
        {
            // Existing records refresh their rows by id. Rows past the saved count are appended by
            // position, which assumes new rows sit at the end of the table.
            List<TDLevelList> temp = TDLevelListTable.dataList;

            if (m_LevelInfoList != null)
            {
                for (int i = 0; i < m_LevelInfoList.Count; i++)
                {
                    m_LevelInfoList[i].ReloadTable();
                }

                if (m_LevelInfoList.Count < temp.Count)
                {
                    for (int i = m_LevelInfoList.Count; i < temp.Count; i++)
                    {
                        LevelInfo info = new LevelInfo();
                        info.SetID(temp[i].iD);
                        info.SetTDLevelList(temp[i]);
                        m_LevelInfoList.Add(info);
                    }
                }
                    
            }
        }

        public override void OnDataLoadFinish()
        {
            // Reload runs first so that every record has m_levellist before the grouping below
            // reads m_levellist.group.
            Reload();

            for (int i = 0; i<m_LevelInfoList.Count; i++)
            {
                if (!m_LevelMap.ContainsKey(m_LevelInfoList[i].m_Id))
                {
                    m_LevelMap.Add(m_LevelInfoList[i].m_Id, m_LevelInfoList[i]);
                }
            }

            if(m_LevelDicGroup == null)
            {
                m_LevelDicGroup = new Dictionary<int, List<LevelInfo>>();
            }
            for (int i = 0; i < m_LevelInfoList.Count; i++)
            {
                if (m_LevelDicGroup.ContainsKey(m_LevelInfoList[i].m_levellist.group))
                {
                    m_LevelDicGroup[m_LevelInfoList[i].m_levellist.group].Add(m_LevelInfoList[i]);
                }
                else
                {
                    List<LevelInfo> temp = new List<LevelInfo>();
                    temp.Add(m_LevelInfoList[i]);
                    m_LevelDicGroup.Add(m_LevelInfoList[i].m_levellist.group, temp);
                }
            }

            if (string.IsNullOrEmpty(fistStartTimeString))
            {
                fistStartTimeString = DateTime.Now.ToLongDateString();
            }

            if (wheelData == null)
            {
                wheelData = new WheelData();
            }
            // The recorder is attached here to both a loaded and a newly made WheelData, so its
            // SetDataDirty calls reach the shared autosave.
            wheelData.SetDirtyRecorder(PlayerInfoMgr.dataDirtyRecorder);

            if (string.IsNullOrEmpty(strGems))
            {
                strGems = "0";
            }

            if (fistStartTimeString == null)
            {
                fistStartTimeString = DateTime.Now.ToLongDateString();
            }

            if (m_GemCount == null)
            {
                // The working value is rebuilt from strGems, which was set to "0" above if it was
                // empty.
                m_GemCount = new BigInteger(strGems);
            }
            Log.i("Text");
        }

        public bool GetIsNewPlayer()
        {
            return m_IsNewPlayer;
        }
        public LevelInfo GetLevelInfoByID(int id)
        {
            LevelInfo temp;
            if(m_LevelMap.TryGetValue(id, out temp))
            {
                return temp;
            }

            return null;
        }
        public int GetCoinCount()
        {
            return m_CoinCount;
        }

        public int GetGemCount()
        {
            return GemCount;
        }

        public void AddCoin(int Count)
        {
            m_CoinCount += Count;
            SetDataDirty();
        }

        public void AddGemCount(int count)
        {
            GemCount += count;
            SetDataDirty();
        }

        //level
        public void UnLockNextLevel(int id)
        {
            // Skips ids missing from the map and then skips multiples of 10, e.g. 19 goes to 21.
            // The last level has no next level, so there is nothing to unlock.
            if (!m_LevelMap.Keys.Any(key => key > id))
            {
                return;
            }
            // The Any check above guarantees a larger key exists, so the upward search always
            // ends.
            int level = id + 1;

            while (!m_LevelMap.ContainsKey(level))
            {
                level ++;
            }

            if(level % 10 == 0)
            {
                level++;
            }

            if (!m_LevelMap[level].GetIsUnlock())
            {
                // The Game_user event fires only when the level was still locked, using level-1 as
                // its label.
                TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("Game_user", (level-1).ToString());
            }
            if(level == 21)
            {
                TMonoSingleton<UIShowControl>.S.SetIsUnlockFinalLevel(true);
            }

            m_LevelMap[level].UnlockLevel();
        }

        public bool GetNextLevelLock(int id)
        {
            // The last level has no next level, so there is nothing left to unlock.
            if (!m_LevelMap.Keys.Any(key => key > id))
            {
                // Returning true reports the next level as already unlocked, so
                // LevelInfo.UnlockNextlevel does nothing for the last level.
                return true;
            }
            int level = id + 1;

            while (!m_LevelMap.ContainsKey(level))
            {
                level++;
            }

            if (level % 10 == 0)
            {
                level++;
            }

            return m_LevelMap[level].GetIsUnlock();
        }

        /// <summary>
        /// Uses the same walk as UnLockNextLevel but only returns the id.
        /// </summary>
        public int GetNextLevelID(int id)
        {
            // The last level has no next level, so it stays on itself.
            if (!m_LevelMap.Keys.Any(key => key > id))
            {
                return id;
            }
            int level = id + 1;

            while (!m_LevelMap.ContainsKey(level))
            {
                level++;
            }

            if (level % 10 == 0)
            {
                level++;
            }

            return level;
        }
        public int GetLastLevelID(int id)
        {
            // Walks down with no lower bound, so id must have a smaller key in the map. Landing on
            // an id ending in 0 maps to slot 7 of the previous group: 20 gives 17.
            int level = id - 1;

            while (!m_LevelMap.ContainsKey(level))
            {
                level--;
            }

            if (level % 10 == 0)
            {
                level = (level/10 - 1) * 10 + 7;
            }

            return level;
        }

        /// <summary>
        /// Sums m_StarsCount over every level in the group, up to 3 per level.
        /// </summary>
        public int GetAllStarsFromGroup(int groupid)
        {
            int StarsNumber = 0;

            for (int i = 0; i<m_LevelDicGroup[groupid].Count; i++)
            {
                StarsNumber += m_LevelDicGroup[groupid][i].m_StarsCount;
            }

            return StarsNumber;
        }

        public Dictionary<int, List<LevelInfo>> GetLevelDicGroup()
        {
            return m_LevelDicGroup;
        }

        public Dictionary<int, LevelInfo> Getm_LevelMap()
        {
            return m_LevelMap;
        }

        public int GetPassDay()
        {
            DateTime t1 = DateTime.Parse(fistStartTimeString);
            DateTime t2 = DateTime.Now;

            // Counts whole calendar days, ignoring the time of day: a first start yesterday at
            // 23:00 checked at 01:00 today gives 1.
            return (t2.Date - t1.Date).Days;

        }

        //BigInt img
        public BigInteger GetGems()
        {
            if (m_GemCount == null)
            {
                m_GemCount = new BigInteger(strGems);
            }
                
            return m_GemCount;
        }
        
        //BigInt add
        public void AddGemCount(BigInteger count)
        {
            // A result below zero is clamped to 0, and strGems is updated so the saved string
            // matches.
            m_GemCount += count;
            
            if(m_GemCount < 0)
            {
                m_GemCount = 0;
            }

            strGems = m_GemCount.ToString();
            
            SetDataDirty();
        }


        public void ResetWheelData()
        {
            // An existing WheelData keeps its values and only has the recorder attached; a new one
            // is made only when it is missing.
            if (wheelData == null)
            {
                wheelData = new WheelData();
            }
            wheelData.SetDirtyRecorder(PlayerInfoMgr.dataDirtyRecorder);
        }
    }
}
