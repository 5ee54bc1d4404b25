/*
 * Stores one level's saved progress: id, best score, stars from 0 to 3, a gem flag, special
 * achievement flags, and m_IsLock, which reads as unlocked when true. The level's TDLevelList row
 * is looked up by id on Init, ReloadTable, OnDataLoadFinish and at each star calculation. Every
 * mutator calls SetDataDirty so the shared PlayerInfoMgr recorder saves the change. IsNewRecord is
 * the end-of-level entry point: it updates the best score, recalculates stars through
 * SetStarsAndReturn, then calls UnlockNextlevel, which relies on the group star totals held by
 * PlayerInfo.
 */
using Ixberex;
using System.Collections.Generic;
using UnityEngine;

namespace SydaTia.Game
{
    public class LevelInfo : IDataClass
    {
        //level ID
        public int m_Id;
        //the highest score
        public int m_Score;

        public int m_StarsCount;

        /// <summary>
        /// Set only by SetEatGem and never cleared in this class.
        /// </summary>
        public bool m_IsEatGem;

        /// <summary>
        /// Holds one flag per comma-separated entry of the row's specialAchievement, so three
        /// entries give three flags, all false at first.
        /// </summary>
        public List<bool> m_specialLevellist;

        public TDLevelList m_levellist;
        //whether is unlocked
        public bool m_IsLock;

        /// <summary>
        /// Registering with the shared recorder lets SetDataDirty calls here reach autosave.
        /// </summary>
        public LevelInfo()
        {
            //AutoSave
            SetDirtyRecorder(PlayerInfoMgr.dataDirtyRecorder);
        }

        public override void InitWithEmptyData()
        {
            m_StarsCount = 0;
            m_Score = 0;
            // Because GetIsUnlock returns this field, false means a fresh level starts locked.
            m_IsLock = false;

        }

        public void Init()
        {
            m_levellist = TDLevelListTable.GetData(m_Id);
            // With no row for this id, the method returns without building flags or marking dirty.
            if (m_levellist == null)
            {
                Log.e("Invalid TDLevelList:" + m_Id);
                return;
            }

            string[] special_str = m_levellist.specialAchievement.Split(',');
            // Flags already present, for example from a save, are kept. The list is built only
            // when null, so a change in the table's entry count does not resize it.
            if (m_specialLevellist == null)
            {
                m_specialLevellist = new List<bool>();
                for (int i = 0; i < special_str.Length; i++)
                {
                    m_specialLevellist.Add(false);
                }
            }

            SetDataDirty();
        }

        public void ReloadTable()
        {
            m_levellist = TDLevelListTable.GetData(m_Id);

            SetDataDirty();
        }

        public void SetID(int id)
        {
            m_Id = id;
            Init();

            SetDataDirty();
        }

        public override void OnDataLoadFinish()
        {
            // After a load only the row reference is restored; the score, stars and flags come
            // from the save.
            m_levellist = TDLevelListTable.GetData(m_Id);
        }

        public void SetScore(int score)
        {
            m_Score = score;

            SetDataDirty();
        }

        public void SetEatGem()
        {
            m_IsEatGem = true;

            SetDataDirty();
        }
        public bool GetIsEatGem()
        {
            return m_IsEatGem;
        }
        public int GetScore()
        {
            return m_Score;
        }

        /// <summary>
        /// Stars never go down: three returns at once, and the star2 and star1 branches only raise
        /// a lower count. With star1=100, star2=200, star3=300 and 2 stars held, a score of 150
        /// matches no branch and returns 2, while 320 sets 3.
        /// </summary>
        public int SetStarsAndReturn(int Score)
        {
            m_levellist = TDLevelListTable.GetData(m_Id);

            if (m_StarsCount >= 3)
            {
                return 3;
            }
            if (Score >= m_levellist.star3)
            {
                m_StarsCount = 3;
                // Because three stars return early above, this method grants the wheel chance only
                // when it first raises the level to three.
                DataClassHandler<PlayerInfo>.data.wheelData.AddChance(1);
                
            }
            else if (Score >= m_levellist.star2 && m_StarsCount < 2)
            {
                m_StarsCount = 2;
            }
            else if (Score >= m_levellist.star1 && m_StarsCount < 1)
            {
                m_StarsCount = 1;
            }
            else
            {

            }

            SetDataDirty();

            return m_StarsCount;
        }

        public void CompleteAchievement(int number = 0)
        {

            // An index past the end of the list is ignored, not added.
            if (m_specialLevellist.Count <= number)
            {
                return;
            }
            m_specialLevellist[number] = true;
            SetDataDirty();
        }

        public bool GetBoolAchievement(int number)
        {
            if (m_specialLevellist.Count <= number)
            {
                return false;
            }
            return m_specialLevellist[number];
        }

        public int GetSpecialListCount()
        {
            // Builds the flag list lazily, as Init does, when it is still null; it needs
            // m_levellist to be set.
            string[] special_str = m_levellist.specialAchievement.Split(',');
            if (m_specialLevellist == null)
            {
                m_specialLevellist = new List<bool>();
                for (int i = 0; i < special_str.Length; i++)
                {
                    m_specialLevellist.Add(false);
                }
            }

            return m_specialLevellist.Count;
        }

        public void AddSpecial(int num = 1)
        {

        }

        public void SetTDLevelList(TDLevelList levelList)
        {
            m_levellist = levelList;

            SetDataDirty();
        }

        public bool IsNewRecord(int Score)
        {
            // Any positive score sends a Stage_Comple event with the level id, whether or not it
            // is a record.
            if(Score > 0)
            {
                TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("Stage_Comple", m_Id.ToString());
            }
            
            if (Score > m_Score)
            {
                m_Score = Score;
                SetStarsAndReturn(m_Score);
                
                UnlockNextlevel();

                SetDataDirty();

                return true;
            }
            // Without a record, stars are recalculated from the stored best and unlocking is
            // rechecked, with no extra dirty mark here.
            SetStarsAndReturn(m_Score);
            UnlockNextlevel();
            return false;
        }

        /// <summary>
        /// Ids carry the group in the tens digit, and slot 7 of each ten is the special level: 15
        /// stars in level 23's group unlock 27. A slot-6 level with fewer than 15 group stars stops
        /// at the next check. Otherwise two or more stars unlock the following level if it is still
        /// locked.
        /// </summary>
        public void UnlockNextlevel()
        {
            if (DataClassHandler<PlayerInfo>.data.GetAllStarsFromGroup(m_levellist.group) >=15)
            {
                DataClassHandler<PlayerInfo>.data.GetLevelInfoByID((m_Id/10) * 10 + 7).UnlockLevel();
            }
            if (m_Id % 10 ==6  && DataClassHandler<PlayerInfo>.data.GetAllStarsFromGroup(m_levellist.group) <15)
            {

                return;
            }
            if (m_StarsCount >= 2)
            {
                if (!DataClassHandler<PlayerInfo>.data.GetNextLevelLock(m_Id))
                {
                    DataClassHandler<PlayerInfo>.data.UnLockNextLevel(m_Id);
                    TSingleton<AdsAnalysisMgr>.S.SetGameProcess();
                }
            }
        }

        public void UnlockLevel()
        {
            TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("Stage_Unlock", m_Id.ToString());
            // Setting the flag to true is what unlocks the level; GetIsUnlock reads it back.
            m_IsLock = true;

            SetDataDirty();
        }

        public bool GetIsUnlock()
        {
            return m_IsLock;
        }

        public void AddStarCount()
        {
            // Capped at 3. Unlike SetStarsAndReturn, this grants no wheel chance, but it still
            // rechecks unlocking.
            m_StarsCount++;
            if (m_StarsCount > 3)
            {
                m_StarsCount = 3;
            }
            SetDataDirty();
            UnlockNextlevel();
        }

        public void TryUnlockSpecialLevel()
        {
            // At 15 group stars, this unlocks the group's slot-7 level, calls ChooseLevel with
            // m_Id/10+1 and 1, and closes three panels. For level 15 that unlocks 17 and passes 2
            // and 1.
            if (DataClassHandler<PlayerInfo>.data.GetAllStarsFromGroup(m_levellist.group) >= 15)
            {
                DataClassHandler<PlayerInfo>.data.GetLevelInfoByID((m_Id / 10) * 10 + 7).UnlockLevel();
                TMonoSingleton<LevelControl>.S.ChooseLevel(m_Id / 10 + 1, 1);

                TMonoSingleton<UIMgr>.S.ClosePanelAsUIID(UIID.MyTipsPanel);
                TMonoSingleton<UIMgr>.S.ClosePanelAsUIID(UIID.ScorePanel);
                TMonoSingleton<UIMgr>.S.ClosePanelAsUIID(UIID.SelectPanel);
            }
        }

    }
}
