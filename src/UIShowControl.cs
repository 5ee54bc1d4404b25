/*
 * Singleton that opens level-flow panels through UIMgr and answers level lookups. Level ids are
 * built by concatenating the terrain and level index digits. OpenScorePanel awards a gem the first
 * time a level's gem is eaten, then checks for a new record before showing the score. A one-shot
 * flag set by SetIsUnlockFinalLevel is consumed by IsShowRatePanel, and SetSelectPanel must run
 * before ShitchScene or GetLevelName, which use the cached panel.
 */
using UnityEngine;
using Ixberex;
using DG.Tweening;
namespace SydaTia.Game
{
    public class UIShowControl : TMonoSingleton<UIShowControl>
    {
        private bool UnlockFinalLevel;
        #region 选关界面数据

        private string m_SelectLevelName;
        private SelectPanel selectpanel;
        #endregion
        public UIShowControl() { }
        public void OpenScorePanel(int Score, int terrainIndex, int levelIndex, bool IsEatGem)
        {
            // Digits are joined, not added: terrain 2, level 5 gives id 25; terrain 1, level 12
            // gives 112.
            int levelId = int.Parse(terrainIndex.ToString() + levelIndex.ToString());
            LevelInfo levelinfo = DataClassHandler<PlayerInfo>.data.GetLevelInfoByID(levelId);
            // The gem flag is checked and set before the count is added, so each level awards at
            // most one gem.
            if (IsEatGem && !levelinfo.GetIsEatGem())
            {
                levelinfo.SetEatGem();
                DataClassHandler<PlayerInfo>.data.AddGemCount(1);
            }
            bool isnewrecord = levelinfo.IsNewRecord(Score);
            TMonoSingleton<UIMgr>.S.OpenPanel(UIID.ScorePanel, levelinfo, TDLevelListTable.GetData(levelId), Score, isnewrecord);
        }

        public void OpenSelectPanel()
        {
            TMonoSingleton<UIMgr>.S.OpenPanel(UIID.SelectPanel);
            TMonoSingleton<UIMgr>.S.ClosePanelAsUIID(UIID.GameingPanel);
        }

        public TDLevelList GetMyTDLevelList(int terrainIndex, int levelIndex)
        {
            int levelId = int.Parse(terrainIndex.ToString() + levelIndex.ToString());
            return TDLevelListTable.GetData(levelId);
        }
        public void SetIsUnlockFinalLevel(bool isUnlock)
        {
            UnlockFinalLevel = isUnlock;
        }
        public bool IsShowRatePanel()
        {
            // Reading clears the flag, so only the first call after an unlock returns true;
            // GetUnlockFinalLevel reads it without clearing.
            if (UnlockFinalLevel)
            {
                UnlockFinalLevel = false;
                return true;
            }
            return false;
        }
        public bool GetUnlockFinalLevel()
        {
            return UnlockFinalLevel;
        }
        public void SetSelectPanel()
        {
            selectpanel = TMonoSingleton<UIMgr>.S.FindPanel(UIID.SelectPanel) as SelectPanel;
        }
        public void ShitchScene(int id)
        {
            selectpanel.SwitchSecenOut(id);
        }
        public string GetLevelName(int id)
        {
            // A last digit of 7 is shown as SPECIAL; e.g. id 27 gives name plus " : SPECIAL", id
            // 23 gives name plus " : 3".
            string levelLabel = (id % 10) == 7 ? "SPECIAL" : (id % 10).ToString();
            m_SelectLevelName = selectpanel.GetLevelNameById(id) + " : " + levelLabel;
            return m_SelectLevelName;
        }
        public string GetLevelTips(int id)
        {
            return TDLevelListTable.GetData(id).tips;
        }
    }
}
