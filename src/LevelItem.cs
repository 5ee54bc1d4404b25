/*
 * One level button on a select page. SetData stores the table row, looks up the player's LevelInfo
 * by its ID, and subscribes UpdateMyUI to the star/achievement refresh event; that handler redraws
 * lock state, star circles and the normal or special look. Selection takes two clicks. The first
 * asks the SelectPanel to show details and make this item shine, which sets m_IsSelect; the second
 * starts the level and closes the panel. StopShinning clears the flag, so a page reset returns its
 * items to the first-click state.
 */
using DG.Tweening;
using Ixberex;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{ 
	public class LevelItem : IUListItemView 
	{
		[SerializeField]
		private Image[] m_StarCombine;
		[SerializeField]
		private Button m_LevelSelectButton;
        [SerializeField]
        private Button m_ShopTipsButton;
		[SerializeField]
		private SelectPanel m_selectPanel;
		[SerializeField]
		private Image[] m_bgImg;
		[SerializeField]
		private Image m_ShinningImg;
		[SerializeField]
		private Text m_LevelText;
		[SerializeField]
		private Image m_LockImg;
		[SerializeField]
		private Transform m_StarComBinetrs;
		[SerializeField]
		private Image m_SpecialImg;
		[SerializeField]
		private Image m_Specialshinning;

		[SerializeField]
		private Text m_SpecialText;
 		/// <summary>
 		/// Set only by Shinning and cleared only by StopShinning; it decides whether a click opens
 		/// the details or starts the level.
 		/// </summary>
 		private bool m_IsSelect;
		private TDLevelList m_Data;
		private LevelInfo m_Info;

		private Tweener m_Tweener;


		private bool m_isspeciallevel;


		private void Awake()
		{
			m_LevelSelectButton.onClick.AddListener(OnSelectLevelButtonClick);
            m_ShopTipsButton.onClick.AddListener(ShowTips);
            // The tips button starts hidden; UpdateMyUI shows it only while the level is locked.
            m_ShopTipsButton.gameObject.SetActive(false);
		}

		private void OnSelectLevelButtonClick()
		{
			if (m_IsSelect)
			{
				TMonoSingleton<LevelControl>.S.ChooseLevel(m_Data.group, m_Data.index);
				TMonoSingleton<UIMgr>.S.ClosePanelAsUIID<UIID>(UIID.SelectPanel);
			}
			else
			{
				m_selectPanel.ShowStarsAndSpecial(m_Info, m_Data);
				m_selectPanel.ShowShinning(this);
			}
		}

		public void SetData(TDLevelList data,LevelPage page,bool isspecial = false)
		{
			m_ShinningImg.gameObject.SetActive(false);
			m_Data = data;
			// The LevelInfo is fetched from player data by the row's iD; later draws and clicks
			// read it.
			m_Info = DataClassHandler<PlayerInfo>.data.GetLevelInfoByID(data.iD);
			TSingleton<EventSystem>.S.Register<EventID>(EventID.OnStarAchievementRefresh, UpdateMyUI);
			m_Specialshinning.gameObject.SetActive(false);


			m_isspeciallevel = isspecial;


			InitUI();
		}

		private void InitUI()
		{
			if (m_StarCombine == null)
			{
				return;
			}

			m_LevelText.text = m_Data.index.ToString();
			ShowSmallCircle(1);


			for (int i = 0; i < m_StarCombine.Length; i++)
			{
				// Slots 0 to 2 are stars, yellow when below m_StarsCount, so 2 stars colour slots
				// 0 and 1. Slots from 3 on instead show GetBoolAchievement(i - 3), red when true.
				if (i < m_Info.m_StarsCount && i <= 2)
				{
					m_StarCombine[i].color = Color.yellow;
				}
				else
				{
					m_StarCombine[i].color = Color.white;
				}

				if (i >= 3)
				{
					if (m_Info.GetBoolAchievement(i - 3))
					{
						m_StarCombine[i].color = Color.red;
					}
					else
					{
						m_StarCombine[i].color = Color.grey;
					}
				}

			
			}
		}


		private void ShowSmallCircle(int num)
		{
			if (num > 1)
			{
			}
			else
			{
				// With num 1, every slot from index 4 on is hidden, leaving three stars and one
				// achievement circle.
				for (int i = 4; i < m_StarCombine.Length; i++)
				{
					m_StarCombine[i].gameObject.SetActive(false);
				}
			}
		}

		/// <summary>
		/// 主要处理 两种模式的UI 
		/// 星级结构模式
		/// 一组特殊结构模式
		/// </summary>
		public void UpdateMyUI(int key, params object[] param)
		{
			if (m_isspeciallevel)
			{
				m_SpecialImg.gameObject.SetActive(true);
                m_SpecialText.gameObject.SetActive(true);
                m_LevelSelectButton.GetComponent<Image>().enabled = false;
                m_LevelText.gameObject.SetActive(false);
               

			}
			else
			{
                m_LevelSelectButton.GetComponent<Image>().enabled = true;
                m_SpecialImg.gameObject.SetActive(false);
                m_LevelText.gameObject.SetActive(true);
                m_SpecialText.gameObject.SetActive(false);
         
			}


			// Here slot 3 follows GetIsEatGem rather than GetBoolAchievement, and unearned stars
			// turn grey instead of white.
			for (int i = 0; i < m_StarCombine.Length; i++)
			{
				if (i < m_Info.m_StarsCount && i <= 2)
				{
					m_StarCombine[i].color = Color.yellow;
					Log.i("更新小圆圈");
				}
				else
				{
					m_StarCombine[i].color = Color.grey;
				}

				if (i == 3)
				{
					if (m_Info.GetIsEatGem())
					{

						m_StarCombine[i].color = Color.red;
					}
					else
					{
						m_StarCombine[i].color = Color.grey;
					}
				}

			}


			// Unlocked items show the number or special text and the stars, and accept clicks.
			// Locked ones disable the button and show the lock and the tips button.
			if (m_Info.GetIsUnlock())
			{
				m_LockImg.gameObject.SetActive(false);
				m_LevelSelectButton.enabled = true;

				if (m_isspeciallevel)
				{
					m_SpecialText.gameObject.SetActive(true);
				}
				else
				{
					m_LevelText.gameObject.SetActive(true);
				}
				m_StarComBinetrs.gameObject.SetActive(true);
                m_ShopTipsButton.gameObject.SetActive(false);
			}
			else
			{
				m_LevelText.gameObject.SetActive(false);
				m_SpecialText.gameObject.SetActive(false);
                m_LevelText.gameObject.SetActive(false);
                m_LockImg.gameObject.SetActive(true);
				m_LevelSelectButton.enabled = false;
                m_StarComBinetrs.gameObject.SetActive(false);
                m_ShopTipsButton.gameObject.SetActive(true);
            }
		}



		public void Shinning()
		{
			if (m_isspeciallevel)
			{
				m_Specialshinning.gameObject.SetActive(true);
				// A Yoyo loop with count -1 pulses the scale up to 1.2 and back every half second
				// until StopShinning kills the tween.
				m_Tweener = m_Specialshinning.transform.DOScale(1.2f, 0.5f).SetLoops(-1, LoopType.Yoyo);
			}
			else
			{
				m_ShinningImg.gameObject.SetActive(true);
				m_Tweener = m_ShinningImg.transform.DOScale(1.2f, 0.5f).SetLoops(-1, LoopType.Yoyo);
				
			}


			m_IsSelect = true;
		}

		public void StopShinning()
		{
			m_Tweener.Kill(false);
			// Both images go back to scale one because killing without completing leaves the scale
			// wherever the pulse stopped, and either image may have been the one pulsing.
			m_ShinningImg.transform.localScale = Vector3.one;
			m_Specialshinning.transform.localScale = Vector3.one;
			m_ShinningImg.gameObject.SetActive(false);
			m_Specialshinning.gameObject.SetActive(false);
			m_IsSelect = false;
		}

        public void ShowTips()
        {
            // IDs whose last digit is 7 open the tips panel without the extra true argument.
            if (m_Info.m_Id % 10 == 7)
            {
                TMonoSingleton<UIMgr>.S.OpenPanel(UIID.MyTipsPanel, m_Info);
            }
            else
            {
                TMonoSingleton<UIMgr>.S.OpenPanel(UIID.MyTipsPanel, m_Info,true);

            }
          
        }

		public void ChooseThis()
		{
			OnSelectLevelButtonClick();
		}



	}

}
