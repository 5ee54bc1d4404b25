/*
 * Shows a tips panel for a level in one of two layouts, chosen by the open arguments. The final
 * layout shows the stars earned in the level's group out of 15 and the gem count out of 5. It
 * offers a rewarded ad button only while the Reward0 ad is ready. A rewarded view adds one gem and
 * tries to unlock the special level. The last-level button closes the panel and switches to the
 * scene of the furthest unlocked level found in the level list.
 */
using UnityEngine;
using UnityEngine.UI;
using Ixberex;

namespace SydaTia.Game
{
    public class MyTipsPanel : AbstractPanel
    {
        [SerializeField]
        Button m_CloseButton;
        [SerializeField]
        Transform m_NormalTips;
        [SerializeField]
        Transform m_FinalTips;

        [SerializeField]
        Text m_StarsNumberTxt;
        [SerializeField]
        Text m_DiamondNumberTxt;
        [SerializeField]
        Button m_AddDimondADbtn;
        [SerializeField]
        Button m_GoToLastLevelBtn;

        LevelInfo m_levelinfo;

        protected override void OnUIInit()
        {
            m_CloseButton.onClick.AddListener(CloseMyPanel);
            base.OnUIInit();
            m_AddDimondADbtn.onClick.AddListener(OnclickAddDiamondADBtn);
            m_GoToLastLevelBtn.onClick.AddListener(OnLastLevelClick);
        }

        protected override void OnPanelOpen(params object[] args)
        {
            // The ad button is hidden on every open, and only UpdateMyUI can show it again.
            m_AddDimondADbtn.gameObject.SetActive(false);
            if (args.Length >= 1)
            {
                // A second argument of true picks the normal tips. Anything else, or no second
                // argument, picks the final tips and refreshes their counts.
                m_levelinfo = args[0] as LevelInfo;

                if(args.Length >= 2 && (bool)args[1])
                {
                    m_NormalTips.gameObject.SetActive(true);
                    m_FinalTips.gameObject.SetActive(false);
                }
                else
                {
                    m_NormalTips.gameObject.SetActive(false);
                    m_FinalTips.gameObject.SetActive(true);
                    UpdateMyUI();
                }
                
            }
               
        }

        void CloseMyPanel()
        {
            CloseSelfPanel();

        }

        void UpdateMyUI()
        {
            // Levels are grouped by the tens of their id: id 23 gives group 2.
            int groupid = m_levelinfo.m_Id / 10;

            m_StarsNumberTxt.text = DataClassHandler<PlayerInfo>.data.GetAllStarsFromGroup(groupid).ToString() + "/15";

            m_DiamondNumberTxt.text = DataClassHandler<PlayerInfo>.data.GetGemCount().ToString() + "/5";

            if (AdsMgr.S.GetAdInterface("Reward0").isAdReady)
            {
                m_AddDimondADbtn.gameObject.SetActive(true);
            }
            else
            {
                m_AddDimondADbtn.gameObject.SetActive(false);
            }

        }
        void OnLastLevelClick()
        {
            // Level 11 is used when the scan finds no match.
            int levelID = 11;
           // The loop stops one short of the end so i+1 stays in range, and ids that are multiples
           // of 10 are skipped. For ids 11, 12 and 13 with only 11 and 12 unlocked, the scan picks
           // 12.
           for(int i =0; i < DataClassHandler<PlayerInfo>.data.m_LevelInfoList.Count-1; i++)
            {
                if(DataClassHandler<PlayerInfo>.data.m_LevelInfoList[i].m_Id % 10 == 0)
                {
                    continue;
                }
                if(DataClassHandler<PlayerInfo>.data.m_LevelInfoList[i].GetIsUnlock() && 
                    DataClassHandler<PlayerInfo>.data.m_LevelInfoList[i+1].GetIsUnlock() == false)
                {
                    levelID = DataClassHandler<PlayerInfo>.data.m_LevelInfoList[i].m_Id;
                    break;
                }
                
            }
         
            CloseSelfPanel();
            UIShowControl.S.ShitchScene(levelID);
        }

        void OnclickAddDiamondADBtn()
        {
            if (AdsMgr.S.GetAdInterface("Reward0").isAdReady)
            {
                AdDisplayer.Builder().SetPlacementID("ShopReward").SetOnAdShowResultCallback(OnAddDiamondADCallBack).Show("AddDiamondAD");
            }
        }
        void OnAddDiamondADCallBack(bool isShowSuccess, bool isRewardSuccess, string rewardID)
        {
            // The gem, the unlock attempt and the refresh event happen only when the ad both
            // showed and rewarded; the counts and ad button refresh either way.
            if (isShowSuccess && isRewardSuccess)
            {
                DataClassHandler<PlayerInfo>.data.AddGemCount(1);
                m_levelinfo.TryUnlockSpecialLevel();
                EventSystem.S.Send(EventID.OnStarAchievementRefresh);
            }
            UpdateMyUI();
        }



    }
}
