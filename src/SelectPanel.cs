/*
 * A level-select screen made of several LevelPages, one per group, with only the page at
 * m_CurrentSceneIndex active. OnUIInit builds every page, records the home positions of the stars
 * panel, special panel and play button, then hides them. Choosing a level slides them back home
 * and fills the Achievement card. Next and previous buttons step the page index, and UpdateMyUI
 * redraws arrows, counters, the free-ad button and the active page whenever the star/achievement
 * refresh event fires. A rewarded ad adds a star to the level being shown.
 */
using DG.Tweening;
using Ixberex;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class SelectPanel : AbstractAnimPanel
    {
        [SerializeField] private LevelPage[] m_LevelPageRoot;
        [SerializeField] private Button m_NextSceneBtn;
        [SerializeField] private Button m_PriviousSceneBtn;
        [SerializeField] private Text m_CoinLabel;
        [SerializeField] private Button m_PlayBtn;
        [SerializeField] private Button m_FreeAdBtn;
        [SerializeField] private Button m_SetBtn;
        [SerializeField] private Button m_GuideButton;
        [SerializeField] private GameObject m_StarsObj;
        [SerializeField] private GameObject m_SpecialObj;
        [SerializeField] private Button m_WheelButton;
        [SerializeField] private Text m_WheelChanceText;
        [SerializeField] private Image m_BestScoreImg;
        [SerializeField] private Achievement m_Achievement;
        [SerializeField] private Text m_Stars;
        [SerializeField] private Text m_Diamond;
        [SerializeField] private Text m_TitleText;
        [SerializeField] private Button m_WonderfullButton;


        /// <summary>
        /// Index into m_LevelPageRoot; group numbers are one higher, so page 0 is group 1.
        /// </summary>
        private int m_CurrentSceneIndex = -1;
        private int m_CurrentCoinCount = -1;
        /// <summary>
        /// Only hides the next arrow in UpdateMyUI; OnNextSceneBtnClick itself stops at the last
        /// page of m_LevelPageRoot.
        /// </summary>
        private int m_MaxSceneIndex = 5;
        private LevelInfo m_levelInfo;
        private TDLevelList m_levelList;
        private LevelItem m_levelItem;
        private Vector3 m_StarsObjV3;
        private Vector3 m_SpecialObjV3;
        private Vector3 m_PlayBtnV3;

        protected override void OnUIInit()
        {
            m_CurrentSceneIndex = 0;
            for (int i = 0; i < m_LevelPageRoot.Length; i++)
            {
                // Page i is built for group i + 1, matching the group number passed to
                // GetAllStarsFromGroup and ChooseLevel.
                m_LevelPageRoot[i].Init(i + 1);
            }

            m_SpecialObj.gameObject.SetActive(false);

            UpdateMyUI();

            m_NextSceneBtn.onClick.AddListener(OnNextSceneBtnClick);
            m_PriviousSceneBtn.onClick.AddListener(OnPrivousSceneBtnClick);
            m_PlayBtn.onClick.AddListener(OnPlayButtonClick);
            m_SetBtn.onClick.AddListener(OnSetButtonClick);
            m_FreeAdBtn.onClick.AddListener(OnADButtonClick);
            m_WheelButton.onClick.AddListener(OnWheelButtonClick);
            m_GuideButton.onClick.AddListener(OnGuideClick);
            // Home positions are read here, before HideAchievement moves the objects off them;
            // HideAchievement and ShowStarsAndSpecial both rely on these values.
            m_StarsObjV3 = m_StarsObj.transform.position;
            m_SpecialObjV3 = m_SpecialObj.transform.position;
            TSingleton<EventSystem>.S.Register<EventID>(EventID.OnStarAchievementRefresh, UpdateMyUI);
            m_PlayBtnV3 = m_PlayBtn.transform.position;

            TMonoSingleton<UIShowControl>.S.SetSelectPanel();

            HideAchievement();

            m_WonderfullButton.onClick.AddListener(OnlockAllLevel);
        }

        private void OnlockAllLevel()
        {
            // Groups are read by key from 1 up to the group count, so the loop assumes keys
            // 1..Count with no gaps. Each level gets m_IsLock set true, three stars and
            // m_IsEatGem, and the refresh event then redraws every subscribed item.
            for (int i = 1; i < DataClassHandler<PlayerInfo>.data.GetLevelDicGroup().Count+1; i++)
            {
                for (int j = 0; j < DataClassHandler<PlayerInfo>.data.GetLevelDicGroup()[i].Count; j++)
                {
                    DataClassHandler<PlayerInfo>.data.GetLevelDicGroup()[i][j].m_IsLock = true;
                    DataClassHandler<PlayerInfo>.data.GetLevelDicGroup()[i][j].m_StarsCount = 3;
                    DataClassHandler<PlayerInfo>.data.GetLevelDicGroup()[i][j].m_IsEatGem = true;
                }
            }
            TSingleton<EventSystem>.S.Send<EventID>(EventID.OnStarAchievementRefresh);

           
        }

        protected override void OnOpen()
        {
            base.OnOpen();
            HideAchievement();
            UpdateMyUI();
            // Stops any shining item on the current page, so the first click on a level shows its
            // details again.
            ResetMySelf(m_CurrentSceneIndex);
            TSingleton<EventSystem>.S.Send<EventID>(EventID.OnStarAchievementRefresh);
        }



        protected override void OnPanelOpen(params object[] args)
        {
            if (args.Length >= 1)
            {
                // A true first argument selects the first item of the first page, which opens its
                // details, and unlocks the level keyed 11 in the level map.
                if ((bool)args[0] == true)
                {
                    m_LevelPageRoot[0].GetLevelItemByIndex(0).ChooseThis();
                    DataClassHandler<PlayerInfo>.data.Getm_LevelMap()[11].UnlockLevel();


                    TSingleton<EventSystem>.S.Send<EventID>(EventID.OnStarAchievementRefresh);

                }
            }

          
            // The guide button keeps pulsing between 1.2 and 1.5 times its size until level 11 is
            // unlocked. DOKill first stops any earlier pulse so loops do not stack.
            if (!DataClassHandler<PlayerInfo>.data.Getm_LevelMap()[11].GetIsUnlock())
            {
                m_GuideButton.transform.DOKill(false);
                m_GuideButton.transform.localScale = Vector3.one * 1.2f;
                m_GuideButton.transform.DOScale(1.5f, 0.5f).SetLoops(-1, LoopType.Yoyo);
            }
            else
            {
                m_GuideButton.transform.localScale = Vector3.one;
                m_GuideButton.transform.DOKill(false);
            }
            Time.timeScale = 1;
            ShowWheelHint();
        }

        protected override void OnClose()
        {
            HideAchievement();
            base.OnClose();
        }

        private void OnNextSceneBtnClick()
        {
            // On the last page the click does nothing. The shine on the page being left is cleared
            // before the index moves.
            if (m_CurrentSceneIndex >= m_LevelPageRoot.Length -1)
            {
                return;
            }
            ResetMySelf(m_CurrentSceneIndex);
            m_CurrentSceneIndex++;
            UpdateMyUI();

            HideAchievement();

            SwitchScene();
        }



        private void OnPrivousSceneBtnClick()
        {
            if (m_CurrentSceneIndex <= 0)
            {
                return;
            }
            // No explicit SwitchScene is needed here, because UpdateMyUI ends by calling it, which
            // activates the new page.
            ResetMySelf(m_CurrentSceneIndex);
            m_CurrentSceneIndex--;
            UpdateMyUI();
            HideAchievement();

        }

        private void SwitchScene()
        {
            for (int i = 0; i < m_LevelPageRoot.Length; i++)
            {
                if (m_CurrentSceneIndex == i)
                {
                    m_LevelPageRoot[i].gameObject.SetActive(true);
                }
                else
                {
                    m_LevelPageRoot[i].gameObject.SetActive(false);
                }
            }
           


            ChangeTitleName();
            m_FreeAdBtn.gameObject.SetActive(false);
        }


        private void Update()
        {
            if (Input.GetKeyDown(KeyCode.M))
            {
                HideAchievement();
            }
        }

        private void HideAchievement()
        {
            // Each object goes back to its recorded home and is then pushed 10 units left or down,
            // so ShowStarsAndSpecial's 0.3 second DOMove slides it in from that offset. Resetting
            // first keeps repeated hides from drifting further.
            m_StarsObj.transform.position = m_StarsObjV3;
            m_StarsObj.transform.position = new Vector3(m_StarsObj.transform.position.x - 10, m_StarsObj.transform.position.y, m_StarsObj.transform.position.z);
            m_SpecialObj.transform.position = m_SpecialObjV3;
            m_SpecialObj.transform.position = new Vector3(m_SpecialObj.transform.position.x, m_SpecialObj.transform.position.y - 10, m_SpecialObj.transform.position.z);

            m_PlayBtn.transform.position = m_PlayBtnV3;
            m_PlayBtn.transform.position = new Vector3(m_PlayBtn.transform.position.x, m_PlayBtn.transform.position.y - 10, m_PlayBtn.transform.position.z);

            m_StarsObj.gameObject.SetActive(false);
            m_SpecialObj.gameObject.SetActive(false);
            m_PlayBtn.gameObject.SetActive(false);
            m_BestScoreImg.gameObject.SetActive(false);
        }


        private void OnPlayButtonClick()
        {
            // Uses the row saved by the last ShowStarsAndSpecial, which is the only method that
            // shows the play button.
            TMonoSingleton<LevelControl>.S.ChooseLevel(m_levelList.group, m_levelList.index);
            CloseSelfPanel();
        }

        private void OnGuideClick()
        {
            TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("Guide_Enter");
            TMonoSingleton<UIMgr>.S.OpenPanel<UIID>(UIID.MyGuidePanel);
            CloseSelfPanel();
        }

        private void OnADButtonClick()
        {
            if (m_levelInfo != null && m_levelList != null)
            {
                // Nothing happens unless a level has been shown and the "Reward0" ad is ready. The
                // reward result arrives in OnAddStarsCallBack.
                if (TSingleton<AdsMgr>.S.GetAdInterface("Reward0").isAdReady == true)
                {
                    AdDisplayer.Builder()
                        .SetPlacementID("ShopReward")
                        .SetOnAdShowResultCallback(OnAddStarsCallBack)
                        .Show("AddStars");

                }              
            }
        }

        private void OnWheelButtonClick()
        {
            TMonoSingleton<UIMgr>.S.OpenPanel<UIID>(UIID.WheelPanel);
        }

        private void ShowWheelHint()
        {
            // The wheel button is visible only when IsAfNonOrganic returns true. The chance count
            // shows as "×N", or blank at zero or below.
            m_WheelButton.gameObject.SetActive(GameExtensions.IsAfNonOrganic());
            if (DataClassHandler<PlayerInfo>.data.wheelData.chance > 0)
            {
                m_WheelChanceText.text = "×" + DataClassHandler<PlayerInfo>.data.wheelData.chance.ToString();
            }
            else
            {
                m_WheelChanceText.text = string.Empty;
            }
        }

        private void OnAddStarsCallBack(bool isShowSuccess, bool isRewardSuccess, string rewardID)
        {
            // Only an ad that was both shown and rewarded adds a star. The card, subscribed items
            // and counters are then redrawn for the same level.
            if (isShowSuccess == true && isRewardSuccess == true)
            {            
                if (m_levelInfo != null && m_levelList != null)
                {
                    m_levelInfo.AddStarCount();
                    m_Achievement.UpdateThisUI(m_levelInfo, m_levelList);
                    TSingleton<EventSystem>.S.Send<EventID>(EventID.OnStarAchievementRefresh);
                    UpdateMyUI();
                }
            }
        }

        private void OnSetButtonClick()
        {
            Log.i("点击设置按钮");
        }

        public void ShowStarsAndSpecial(LevelInfo levelInfo, TDLevelList levelList)
        {
            m_StarsObj.gameObject.SetActive(true);
            m_PlayBtn.gameObject.SetActive(true);
           
            // Each object moves from its offset back to the home position recorded in OnUIInit
            // over 0.3 seconds.
            m_StarsObj.transform.DOMove(m_StarsObjV3, 0.3f);
            m_SpecialObj.transform.DOMove(m_SpecialObjV3, 0.3f);
            m_PlayBtn.transform.DOMove(m_PlayBtnV3, 0.3f);

            m_levelInfo = levelInfo;
            m_levelList = levelList;
            m_BestScoreImg.gameObject.SetActive(true);
            m_Achievement.UpdateThisUI(levelInfo, levelList);
            // The free-ad button appears only for levels whose ID does not end in 7 and that have
            // at most two stars, while the ad is ready. UpdateMyUI repeats the same test.
            if (m_levelInfo.m_Id % 10 != 7 && m_levelInfo.m_StarsCount <= 2 && TSingleton<AdsMgr>.S.GetAdInterface("Reward0").isAdReady == true)
            {
                m_FreeAdBtn.gameObject.SetActive(true);
                m_FreeAdBtn.transform.DOShakeScale(1f, 0.2f, 10, 90f);
            }
            else
            {
                m_FreeAdBtn.gameObject.SetActive(false);
            }

        }

        public void ShowShinning(LevelItem level)
        {
            // Only items on the current page are stopped, so the new selection is the sole shining
            // item there.
            LevelItem[] levelItem = m_LevelPageRoot[m_CurrentSceneIndex].GetPageLevelItem();
            for (int i = 0; i < levelItem.Length; i++)
            {
                levelItem[i].StopShinning();
            }

            level.Shinning();
        }

        private void ResetMySelf(int index)
        {
            LevelItem[] levelItem = m_LevelPageRoot[index].GetPageLevelItem();
            for (int i = 0; i < levelItem.Length; i++)
            {
                levelItem[i].StopShinning();
            }
        }

        /// <summary>
        /// The event-handler form registered in OnUIInit; it ignores the key and parameters.
        /// </summary>
        public void UpdateMyUI(int key, params object[] param)
        {
            UpdateMyUI();
        }

        private void UpdateMyUI()
        {
            m_PriviousSceneBtn.gameObject.SetActive(true);
            m_NextSceneBtn.gameObject.SetActive(true);
            // Arrows are shown by default, then hidden at page 0 and at m_MaxSceneIndex or beyond.
            if (m_CurrentSceneIndex <= 0)
            {
                m_PriviousSceneBtn.gameObject.SetActive(false);
            }

            if (m_CurrentSceneIndex >= m_MaxSceneIndex)
            {
                m_NextSceneBtn.gameObject.SetActive(false);
            }

            if (m_levelInfo != null)
            {
                if (m_levelInfo.m_Id % 10 != 7 && m_levelInfo.m_StarsCount <= 2 && TSingleton<AdsMgr>.S.GetAdInterface("Reward0").isAdReady == true)
                {
                    m_FreeAdBtn.gameObject.SetActive(true);
                }
                else
                {
                    m_FreeAdBtn.gameObject.SetActive(false);
                }
            }
            m_Diamond.text = DataClassHandler<PlayerInfo>.data.GemCount.ToString();
            // The star total is for the group of the current page, which is one above its index.
            m_Stars.text = DataClassHandler<PlayerInfo>.data.GetAllStarsFromGroup(m_CurrentSceneIndex + 1).ToString();
            SwitchScene();
 
        }



        public void SwitchSecenOut(int index)
        {
            // An ID of the form group*10 + slot is split here. For example, 23 gives page 1,
            // meaning group 2, and level 3.
            m_CurrentSceneIndex = index / 10 - 1;  //这是取得Ten
            int levelIndex = index % 10;  //这是取得数字

            // ChooseLevel receives the group number, not the page index, hence the + 1.
            TMonoSingleton<LevelControl>.S.ChooseLevel(m_CurrentSceneIndex + 1, levelIndex);

            TMonoSingleton<UIMgr>.S.ClosePanelAsUIID<UIID>(UIID.SelectPanel);
        }

        private string GetLevelNameByPageIndex(int pageIndex)
        {
            string levelname = string.Empty;
            // Pages 0 to 5 have names; any other index returns an empty string.
            if (pageIndex == 0)
            {
                levelname = "FOREST HOUSE";

            }
            if (pageIndex == 1)
            {
                levelname = "VOLCANTIC ICELAND";  //火山冰峰

            }
            if (pageIndex == 2)
            {
                levelname = "TRAVEL";

            }
            if (pageIndex == 3)
            {
                levelname = "ONE PIECE";

            }
            if (pageIndex == 4)
            {
                levelname = "HANAMURA";

            }
            if (pageIndex == 5)
            {
                levelname = "SNOWCOLD";

            }
            return levelname;
        }

        private void ChangeTitleName()
        {
            m_TitleText.text = GetLevelNameByPageIndex(m_CurrentSceneIndex);
        }

        public string GetLevelNameById(int id)
        {
            // ID 15 gives page 0 and so "FOREST HOUSE".
            return GetLevelNameByPageIndex(id / 10 - 1);
        }





    }
}
