/*
 * Shows the end-of-level result: given a level record, its star thresholds, the run's score and a
 * new-best flag, it slides and scales the panel in, tweens a progress bar toward the thresholds,
 * and lights stars as the bar passes fixed fractions. Buttons are shrunk and disabled on open,
 * spun back in one after another by timer posts, and re-enabled half a second later, when an
 * interstitial ad or rate prompt may follow. Which buttons show depends on the stored star count,
 * whether the level id ends in 6, and whether the rewarded ad is ready. Rewarded-ad callbacks add
 * a star or unlock the next level, refresh the buttons and move on.
 */
using Ixberex;
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace SydaTia.Game
{
	public class ScorePanel : AbstractPanel
	{
		[SerializeField] private Button m_WheelButton;
		[SerializeField] private Text m_WheelChanceText;
		[SerializeField] private Button m_NextLevelBtn;
		[SerializeField] private Button m_LastLevelBtn;
		[SerializeField] private Button m_BackToHomeBtn;
		[SerializeField] private Button m_ReStartBtn;
		[SerializeField] private Button m_SkipButton;
        [SerializeField] private Button m_ADDStarsButton;
        [SerializeField] private Button m_ADDStarsAndSkipButton;
		[SerializeField] private Button m_ADDStarsAndSkipButtonBig;
		[SerializeField] private Button m_HIDEBtn;
		[SerializeField] private Text m_Title;
		[SerializeField] private Text m_BestScore;
		[SerializeField] private Text[] m_GoalTexts;
		[SerializeField] private Transform[] m_SpeicalTrs;
		[SerializeField] private Transform m_RealPanel;
		[SerializeField] private Image m_Star1;
		[SerializeField] private Image m_Star2;
		[SerializeField] private Image m_Star3;
		[SerializeField] private Image m_MyFillImg;

		[SerializeField] private Image m_NewRecord;
		[SerializeField] private Image m_MaskImg;
		[SerializeField] private Image[] m_RecordStars;

		[SerializeField] private GameObject ADButtonobj;
		[SerializeField] private Button m_ADButton;

        /// <summary>
        /// Target scales for RotateButton; ShirnkBtn resets all four to one on every open.
        /// </summary>
        private Vector3 m_NextLevelStartScale = Vector3.one;
		private Vector3 m_LastLevelStartScale = Vector3.one;
		private Vector3 m_BackToHomeStartScale = Vector3.one;
		private Vector3 m_ReStartStartScale = Vector3.one;
		/// <summary>
		/// Panel position captured once in OnUIInit; used as the slide-in start point and as the
		/// position the panel returns to when hidden.
		/// </summary>
		private Vector3 m_StartV3;
		private LevelInfo m_showlevelinfo;
		private TDLevelList m_showTDlist;
		private Material m_material_grey;
		/// <summary>
		/// True from the start of the fill tween until 0.1 s after it completes; Update checks star
		/// thresholds only while it is set.
		/// </summary>
		private bool Isupdate;
		/// <summary>
		/// Ids at or above this value hide the next-level and skip buttons in UpdateMyUI(int).
		/// </summary>
		int MaxLevelId = 67;
		int m_Score;
		bool m_Isnew;
		int m_LevelNow;
		bool IsHide;
		/// <summary>
		/// Count of consecutive opens with a score of zero or less, wrapping back to 0 on reaching
		/// 5; read by IsShowAd.
		/// </summary>
		int m_FailTimes;

        /// <summary>
        /// Handle of the pending automatic advance posted after an add-star-and-skip ad, so OnClose
        /// or a manual next-level click can cancel it.
        /// </summary>
        int timer = -1;
		public ScorePanel()
		{
		}

		protected override void OnUIInit()
		{
			base.OnUIInit();
			Log.i("初始得分界面");
			m_material_grey = m_Star1.material;
			m_NextLevelBtn.onClick.AddListener(OnClickNextLevelCallBack);
			m_LastLevelBtn.onClick.AddListener(OnClickLastLevelCallBack);
			m_BackToHomeBtn.onClick.AddListener(OnClickHomeCallBack);
			m_ReStartBtn.onClick.AddListener(OnClickOnRestartCallBack);
			m_SkipButton.onClick.AddListener(OnClickSkipButtonCallBack);
			m_ADDStarsButton.onClick.AddListener(OnClickAddStarsCallBack);
			// The normal and big add-star-and-skip buttons share one handler.
			m_ADDStarsAndSkipButton.onClick.AddListener(ShowIncentiveVideostarskip);
			m_ADDStarsAndSkipButtonBig.onClick.AddListener(ShowIncentiveVideostarskip);
			m_HIDEBtn.onClick.AddListener(OnClickHideCallBack);
			m_ADButton.onClick.AddListener(OnShipButtonClick);
			m_WheelButton.onClick.AddListener(OnWheelButtonClick);
			// Captured here, before any open moves the panel, so it holds the panel's initial
			// position.
			m_StartV3 = m_RealPanel.transform.position;
		}

		protected override void OnPanelOpen(params object[] args)
		{
			// Expects four arguments in order: LevelInfo, TDLevelList, the run score as a boxed
			// int and the new-best flag as a boxed bool; with none the panel keeps its previous
			// state.
			if (args.Length < 1)
			{
				return;
			}
			m_showlevelinfo = args[0] as LevelInfo;
			m_showTDlist = args[1] as TDLevelList;
			m_Score = (int)args[2];
			m_Isnew = (bool)args[3];
			m_LevelNow = m_showlevelinfo.m_Id;
			// Updated before the buttons reappear, so IsShowAd in RotateMyBtn already counts this
			// run.
			ChangeFailTimes(m_Score);
			m_RealPanel.transform.position = m_StartV3;
			ShirnkBtn();
			m_RealPanel.transform.DOMoveY(transform.parent.position.y, 0.4f);
			// Buttons stay at zero scale and disabled until RotateMyBtn runs 0.2 s later.
			TMonoSingleton<Ixberex.Timer>.S.Post2Really(RotateMyBtn, 0.2f);
			m_RealPanel.transform.localScale = Vector3.zero;
			m_RealPanel.transform.DOScale(1, 0.3f);
			IsHide = false;
			if (m_Score > 0)
			{
				TMonoSingleton<SoundControl>.S.PlayCheer();
			}
			// The int overload is the full refresh: texts, markers, buttons, record stars and the
			// fill tween.
			UpdateMyUI(0);
			ShowWheelHint();
		}

		protected override void OnOpen()
		{
			// The hide toggle pops in over 0.2 s each time the panel opens; OnClose deactivates it
			// again.
			m_HIDEBtn.gameObject.SetActive(true);
			m_HIDEBtn.transform.localScale = Vector3.zero;
			m_HIDEBtn.transform.DOScale(1, 0.2f);
			base.OnOpen();
		}

		protected override void OnClose()
		{
			// Leaving the panel drops an automatic advance still queued after an add-star-and-skip
			// ad.
			TMonoSingleton<Ixberex.Timer>.S.Cancel(timer);
			m_HIDEBtn.gameObject.SetActive(false);
		}




		void ClosePanel()
		{
			CloseSelfPanel();
		}

		void OnClickLastLevelCallBack()
		{
			// Stored ids pack chapter and level as tens and units, e.g. 23 gives chapter 2, level
			// 3.
			int chapterId = DataClassHandler<PlayerInfo>.data.GetLastLevelID(m_showlevelinfo.m_Id) / 10;
			int levelId = DataClassHandler<PlayerInfo>.data.GetLastLevelID(m_showlevelinfo.m_Id) % 10;
			TMonoSingleton<LevelControl>.S.ChooseLevel(chapterId, levelId);
			ClosePanel();
		}

		void OnClickSkipButtonCallBack()
		{
			ShowIncentiveVideo();
		}

		void OnClickNextLevelCallBack()
		{
            // Cancelled first so a queued automatic advance cannot run a second time after this
            // one.
            TMonoSingleton<Ixberex.Timer>.S.Cancel(timer);
            // Ids ending in 6 gate the next group: when the next level is still locked, the player
            // needs at least 15 stars in this group and at least 5 gems, otherwise a tips panel
            // opens with this level and the panel stays.
            if (m_showlevelinfo.m_Id % 10 == 6 && !DataClassHandler<PlayerInfo>.data.GetLevelInfoByID(m_showlevelinfo.m_Id + 1).GetIsUnlock())
			{
				if (DataClassHandler<PlayerInfo>.data.GetAllStarsFromGroup(m_showlevelinfo.m_levellist.group) < 15 || DataClassHandler<PlayerInfo>.data.GemCount < 5)
				{
					TMonoSingleton<Ixberex.UIMgr>.S.OpenPanel<UIID>(UIID.MyTipsPanel, new object[] { m_showlevelinfo });
					return;
				}
			}

			// Same packing as above, e.g. a next id of 17 selects chapter 1, level 7.
			int chapterId = DataClassHandler<PlayerInfo>.data.GetNextLevelID(m_showlevelinfo.m_Id) / 10;
			int levelId = DataClassHandler<PlayerInfo>.data.GetNextLevelID(m_showlevelinfo.m_Id) % 10;
			TMonoSingleton<LevelControl>.S.ChooseLevel(chapterId, levelId);
			ClosePanel();
		}

		void OnClickHideCallBack()
		{
			// Hiding slides the panel back to its start position and also hides the mask and the
			// gameplay panel; showing reverses all of it, swaps the arrow sprite and logs a
			// matching event.
			if (!IsHide)
			{
				m_RealPanel.DOMove(m_StartV3, 0.2f);
				m_MaskImg.gameObject.SetActive(false);
				m_HIDEBtn.transform.Find("Image").GetComponent<Image>().sprite = FindSprite("Up");
				IsHide = true;
				TMonoSingleton<UIMgr>.S.FindPanel<UIID>(UIID.GameingPanel).gameObject.SetActive(false);
				TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("HideScorePanel");
			}
			else
			{
				m_RealPanel.transform.DOMoveY(transform.parent.position.y, 0.2f);
				m_MaskImg.gameObject.SetActive(true);
				TMonoSingleton<UIMgr>.S.FindPanel<UIID>(UIID.GameingPanel).gameObject.SetActive(true);
				m_HIDEBtn.transform.Find("Image").GetComponent<Image>().sprite = FindSprite("Down");
                TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("ShowScorePanel");
                IsHide = false;
			}
		}
		void OnClickHomeCallBack()
		{
			TMonoSingleton<UIShowControl>.S.OpenSelectPanel();

			ClosePanel();
		}

		void OnClickOnRestartCallBack()
		{
			// The panel closes before the restart event is sent to the gameplay side.
			ClosePanel();
            TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("Stage_Reset", m_showlevelinfo.m_Id.ToString());
            TSingleton<Ixberex.EventSystem>.S.Send<EventID>(EventID.OnGameingPanelRestartGame);
		}
		private void OnWheelButtonClick()
		{
			Ixberex.TMonoSingleton<Ixberex.UIMgr>.S.OpenPanel<UIID>(UIID.WheelPanel);
		}
		void OnClickAddStarsCallBack()
		{
            // When the rewarded ad is not ready the click does nothing.
            if (TSingleton<AdsMgr>.S.GetAdInterface("Reward0").isAdReady)
			{
                TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("Stage_Ads", m_showlevelinfo.m_Id.ToString());
				AdDisplayer.Builder()
					.SetPlacementID("ShopReward")
					.SetOnAdShowResultCallback(OnAddStarsCallBack)
					.Show("AddStars");
			}
		}
		private void OnShipButtonClick()
		{
			TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("MyAD_ScorePanelClickShip");
			OpenMarketDownloadPage("com.example.cargoapp");
		}

		private void OpenMarketDownloadPage(string identifyer)
		{
			Application.OpenURL(string.Format("market://details?id={0}", identifyer));
		}

		void OnAddStarsCallBack(bool isShowSuccess, bool isRewardSuccess, string rewardID)
		{
			// The star is granted only when the ad both showed and rewarded, and both level
			// records are present.
			if (isShowSuccess && isRewardSuccess && m_showlevelinfo != null && m_showTDlist != null)
			{
				m_showlevelinfo.AddStarCount();

				// Replays the record-star pops from index 0 up to the new count, not only the
				// added star.
				ShowRecordStarsByStarsCount(m_showlevelinfo.m_StarsCount);

				UpdateMyUI();
			}
		}

		/// <summary>
		/// The int argument is the timer's and is ignored. Buttons appear in waves: next and
		/// add-star-and-skip at once, restart at 0.1 s, add-stars and skip at 0.2 s, home at 0.3 s,
		/// last-level at 0.4 s.
		/// </summary>
		void RotateMyBtn(int i)
		{
			RotateButton(m_NextLevelBtn.transform, m_NextLevelStartScale);
			RotateButton(m_ADDStarsAndSkipButton.transform, m_NextLevelStartScale);
			TMonoSingleton<Ixberex.Timer>.S.Post2Really((int x) => { RotateButton(m_ReStartBtn.transform, m_ReStartStartScale); }, 0.1f);
            TMonoSingleton<Ixberex.Timer>.S.Post2Really((int x) => {
                RotateButton(m_ADDStarsButton.transform, m_ReStartStartScale);
            }, 0.2f);
            TMonoSingleton<Ixberex.Timer>.S.Post2Really((int x) => {
                RotateButton(m_SkipButton.transform, m_ReStartStartScale);
            }, 0.2f);
			TMonoSingleton<Ixberex.Timer>.S.Post2Really((int x) => { RotateButton(m_BackToHomeBtn.transform, m_BackToHomeStartScale); }, 0.3f);
			TMonoSingleton<Ixberex.Timer>.S.Post2Really((int x) => { RotateButton(m_LastLevelBtn.transform, m_LastLevelStartScale); }, 0.4f);
            // At 0.5 s, after the last wave starts, the buttons are enabled again.
            TMonoSingleton<Ixberex.Timer>.S.Post2Really((int x) =>
            {
                SetBtnState(true);
                // An interstitial is offered only when the HasRate preference is set and nonzero
                // and the fail counter allows it.
                if (PlayerPrefs.HasKey("HasRate") && PlayerPrefs.GetInt("HasRate") != 0 && IsShowAd())
                {
                    ADInterShow(m_showlevelinfo.m_Id);
                }

                // From level id 13 on, the rate panel is requested on every open.
                if (m_showlevelinfo.m_Id >= 13)
                {
                    TSingleton<RateMgr>.S.OpenRatePanel();
                }
            }, 0.5f);
		}

		/// <summary>
		/// Buttons are hidden by zero scale and disabled, so clicks during the intro animation are
		/// ignored.
		/// </summary>
		void ShirnkBtn()
		{
			m_NextLevelStartScale = Vector3.one;
			m_LastLevelStartScale = Vector3.one;
			m_BackToHomeStartScale = Vector3.one;
			m_ReStartStartScale = Vector3.one;
			m_BackToHomeBtn.transform.localScale = Vector3.zero;
			m_NextLevelBtn.transform.localScale = Vector3.zero;
			m_ReStartBtn.transform.localScale = Vector3.zero;
			m_LastLevelBtn.transform.localScale = Vector3.zero;
			m_ADDStarsButton.transform.localScale = Vector3.zero;
			m_SkipButton.transform.localScale = Vector3.zero;
			m_ADDStarsAndSkipButton.transform.localScale = Vector3.zero;
			SetBtnState(false);
		}

		void RotateButton(Transform objtransform, Vector3 startscale)
		{
			objtransform.localScale = Vector3.zero;
			// One full turn in 0.5 s; FastBeyond360 makes the tween actually spin 360 degrees
			// instead of taking the shortest path, while the scale grows from zero at the same
			// time.
			objtransform.DORotate(new Vector3(0, 0, objtransform.rotation.z + 360), 0.5f, RotateMode.FastBeyond360);
			objtransform.DOScale(startscale, 0.5f);
		}
		void UpdateMyUI(int key, params object[] param)
		{
			// The three goal texts show the star thresholds from the level list.
			m_MaskImg.gameObject.SetActive(true);
			m_GoalTexts[0].text = m_showTDlist.star1.ToString();
			m_GoalTexts[1].text = m_showTDlist.star2.ToString();
			m_GoalTexts[2].text = m_showTDlist.star3.ToString();
			ResetPicture();
			m_Title.text = " Score : " + m_Score;
			m_BestScore.text = "BEST SCORE:<color=#DCFF00><size=50>" + m_showlevelinfo.m_Score.ToString() + "</size></color>";
			// Special markers: all are hidden, then the first N are shown, where N is the number
			// of special levels capped at the array length.
			for (int i = 0; i < m_SpeicalTrs.Length; i++)
			{
				m_SpeicalTrs[i].gameObject.SetActive(false);
			}
			for (int i = 0; i < m_showlevelinfo.m_specialLevellist.Count; i++)
			{
				if (i < m_SpeicalTrs.Length)
				{
					m_SpeicalTrs[i].gameObject.SetActive(true);
				}
			}
			m_LastLevelBtn.gameObject.SetActive(true);
            m_NextLevelBtn.gameObject.SetActive(true);
			m_SkipButton.gameObject.SetActive(false);
			// The parameterless overload sets buttons by star count; the id rules below then
			// override it. Ids up to 11 hide the last-level button.
			UpdateMyUI();
			ShowRecordStarsByStarsCount(m_showlevelinfo.m_StarsCount);
			if (m_showlevelinfo.m_Id <= 11)
			{
				m_LastLevelBtn.gameObject.SetActive(false);
			}
			else if (m_showlevelinfo.m_Id >= this.MaxLevelId)
			{
                m_NextLevelBtn.gameObject.SetActive(false);
                m_ADDStarsAndSkipButton.gameObject.SetActive(false);
				m_SkipButton.gameObject.SetActive(false);
			}
            // When GetNextLevelLock reports false for this id, the id does not end in 6, and the
            // level has at most one star, next is hidden; skip appears only below MaxLevelId and
            // with a rewarded ad ready.
            if (!DataClassHandler<PlayerInfo>.data.GetNextLevelLock(m_showlevelinfo.m_Id) && m_showlevelinfo.m_Id % 10 != 6 && m_showlevelinfo.m_StarsCount <= 1)
            {
                m_NextLevelBtn.gameObject.SetActive(false);
                if (m_showlevelinfo.m_Id < MaxLevelId && TSingleton<AdsMgr>.S.GetAdInterface("Reward0").isAdReady)
                {
                    m_SkipButton.gameObject.SetActive(true);
                }
            }
			// Runs last so the fill tween starts after every visibility change above.
			UpdateStars(m_Score);
		}

		void UpdateStars(int Score)
		{
			// Maps the score so that star1, star2 and star3 land on the bar marks 0.135, 0.5 and 1
			// that UpdateStarsImg checks.
			float fill = 0;

			if (Score <= m_showTDlist.star1)
			{
				// Up to star1 the bar scales toward 0.135, e.g. star1 = 100 and score 50 gives
				// 50/100*0.135 = 0.0675.
				fill = Score * 1.0f / m_showTDlist.star1 * 0.135f;
			}
			else if (Score <= m_showTDlist.star2)
			{
				// Between star1 and star2 the fill is the score over star2, halved, so the second
				// star, which needs 0.5, lights at star2. Example: star2 = 200 and score 180 gives
				// 180/200*0.5 = 0.45.
				fill = Score * 1.0f / m_showTDlist.star2 * 0.5f;
			}
			else
			{
				// Above star2 the fill is the score over star3, reaching 1 at star3, e.g. star3 =
				// 300 and score 240 gives 0.8.
				fill = Score * 1.0f / m_showTDlist.star3;
			}
			FillAndShowStars(fill * 1);
		}

		void ResetPicture()
		{
			m_Star1.gameObject.SetActive(false);
			m_Star2.gameObject.SetActive(false);
			m_Star3.gameObject.SetActive(false);
			// Record stars 0 to 2 are hidden, so m_RecordStars needs at least three entries.
			for (int i = 0; i < 3; i++)
			{
				m_RecordStars[i].gameObject.SetActive(false);
			}
			m_MyFillImg.fillAmount = 0;
			m_NewRecord.gameObject.SetActive(false);
		}

		void UpdateStarsImg()
		{
			// Stars are only switched on here; ResetPicture is what turns them off before each
			// fill.
			if (m_MyFillImg.fillAmount >= 0.135f)
			{
				m_Star1.gameObject.SetActive(true);
			}
			if (m_MyFillImg.fillAmount >= 0.5f)
			{
				m_Star2.gameObject.SetActive(true);
			}
			if (m_MyFillImg.fillAmount >= 1f)
			{
				m_Star3.gameObject.SetActive(true);
			}

		}

		void ShowRecordStarsByStarsCount(int num)
		{
			// Each star waits 0.5 s plus half a second per index: 0.5, 1.0 and 1.5 s for three
			// stars.
			for (int i = 0; i < num; i++)
			{
				ShowStarAnimation(i);
			}
		}

		void ShowStarAnimation(int index)
		{
			TMonoSingleton<Ixberex.Timer>.S.Post2Really((int a) =>
			{
				m_RecordStars[index].transform.localScale = Vector3.one * 1.5f;
				m_RecordStars[index].gameObject.SetActive(true);
				m_RecordStars[index].transform.DOScale(1, 0.3f).SetEase(Ease.InExpo);
				TMonoSingleton<SoundControl>.S.PlayStar();
			}, 0.5f + index / 2.0f);
		}

		void ShownewRecord(bool IsNew)
		{
			if (!IsNew)
			{
				m_NewRecord.gameObject.SetActive(false);
				return;
			}
			m_NewRecord.gameObject.SetActive(true);
			m_NewRecord.transform.localScale = Vector3.one * 1.5f;
			m_NewRecord.transform.DOScale(1, 0.5f).SetEase(Ease.InOutBack);
			// The best-score text pulses to 1.35 over 0.25 s, then back to 1 over another 0.25 s.
			m_BestScore.transform.DOScale(1.35f, 0.25f).OnComplete(() =>
			{
				m_BestScore.transform.DOScale(1, 0.25f);
			});
		}

		void FillAndShowStars(float fill)
		{
			// Tweens fillAmount from its current value (0 after ResetPicture) to the target over
			// 1.5 s; on completion the new-record badge shows, and Isupdate clears 0.1 s later so
			// Update gets one more threshold check.
			DOTween.To(() => { return m_MyFillImg.fillAmount; }, x => { m_MyFillImg.fillAmount = x; }, fill, 1.5f).OnComplete(() =>
			{
				ShownewRecord(m_Isnew);
				TMonoSingleton<Ixberex.Timer>.S.Post2Really((int m) => { Isupdate = false; }, 0.1f);
			});
			// Set after the tween starts; from the next frame Update lights stars as the bar
			// rises.
			Isupdate = true;
		}

		void UpdateMyUI()
		{
			// All star-dependent buttons start hidden. With 0 stars only skip shows, with 1 skip
			// and add-star-and-skip, with 2 add-stars and next, with 3 next, with the ad button
			// object hidden.
			m_SkipButton.gameObject.SetActive(false);
			m_ADDStarsAndSkipButton.gameObject.SetActive(false);
			m_ADDStarsButton.gameObject.SetActive(false);
			m_NextLevelBtn.gameObject.SetActive(false);
			ADButtonobj.gameObject.SetActive(true);

			if (m_showlevelinfo != null)
			{
				if (m_showlevelinfo.m_StarsCount == 0)
				{
					m_SkipButton.gameObject.SetActive(true);
				}
				if (m_showlevelinfo.m_StarsCount == 1)
				{
                    m_SkipButton.gameObject.SetActive(true);
					m_ADDStarsAndSkipButton.gameObject.SetActive(true);
				}
				if (m_showlevelinfo.m_StarsCount == 2)
				{
					m_ADDStarsButton.gameObject.SetActive(true);
					m_NextLevelBtn.gameObject.SetActive(true);
				}
				if (m_showlevelinfo.m_StarsCount == 3)
				{
					m_NextLevelBtn.gameObject.SetActive(true);
					ADButtonobj.gameObject.SetActive(false);
				}
				// Ids ending in 6 override the star rules: add-stars and next are shown, both skip
				// buttons hidden, and the ad button object shown unless all 3 stars are earned.
				if (m_showlevelinfo.m_Id % 10 == 6)
				{
					ADButtonobj.gameObject.SetActive(true);
					m_ADDStarsButton.gameObject.SetActive(true);
					m_NextLevelBtn.gameObject.SetActive(true);
					m_ADDStarsAndSkipButton.gameObject.SetActive(false);
                    m_SkipButton.gameObject.SetActive(false);
					if (m_showlevelinfo.m_StarsCount == 3)
					{
						ADButtonobj.gameObject.SetActive(false);
					}
				}
			}

			// Without a ready rewarded ad every ad-driven button is hidden, whatever the rules
			// above chose.
			if (!TSingleton<AdsMgr>.S.GetAdInterface("Reward0").isAdReady)
			{
				m_ADDStarsButton.gameObject.SetActive(false);
				m_SkipButton.gameObject.SetActive(false);
				m_ADDStarsAndSkipButton.gameObject.SetActive(false);
				ADButtonobj.gameObject.SetActive(false);
			}

		}

		void SetBtnState(bool isable)
		{
			// Only the Button components are toggled, so the buttons stay visible but do not
			// respond while disabled.
			m_BackToHomeBtn.enabled = isable;
			m_NextLevelBtn.enabled = isable;
			m_ReStartBtn.enabled = isable;
			m_LastLevelBtn.enabled = isable;
			m_ADDStarsButton.enabled = isable;
            m_SkipButton.enabled = isable;
		}

		void Update()
		{
			if (Isupdate)
			{
				UpdateStarsImg();
			}
		}

		void ChangeFailTimes(int Score)
		{
			// A run scoring zero or less counts as a failure; the fifth in a row wraps the count
			// to 0, while any positive score resets it.
			if (Score <= 0)
			{
				m_FailTimes++;
				m_FailTimes = m_FailTimes >= 5 ? 0 : m_FailTimes;
			}
			else
			{
				m_FailTimes = 0;
			}
		}

		bool IsShowAd()
		{
			// Ads are allowed when the count is 0, i.e. after a scoring run or on every fifth
			// consecutive failure: failures 1 to 4 give no ad, the fifth wraps to 0 and gives one.
			if (m_FailTimes <= 0 || m_FailTimes >= 5)
			{
				return true;
			}
			else
			{
				return false;
			}
		}
		void ShowIncentiveVideo()
		{
			// The event is logged even when no ad is ready to show.
			TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("SkipLevel");
			if (TSingleton<AdsMgr>.S.GetAdInterface("Reward0").isAdReady)
			{
				AdDisplayer.Builder()
					.SetPlacementID("ShopReward")
					.SetOnAdShowResultCallback(OnSkipLevelCallBack)
					.Show("SkipLevel");
			}
		}

		void ShowIncentiveVideostarskip()
		{
			TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("ADDStarsAndSkip");
			if (TSingleton<AdsMgr>.S.GetAdInterface("Reward0").isAdReady)
			{
				AdDisplayer.Builder()
				   .SetPlacementID("ShopReward")
				   .SetOnAdShowResultCallback(OnAddStarAndSkipLevelCallBack)
				   .Show("SkipLevel");
			}
		}

		void OnAddStarAndSkipLevelCallBack(bool isShowSuccess, bool isRewardSuccess, string rewardID)
		{
			if (isShowSuccess && isRewardSuccess)
			{
				// Ids ending in 6 are not unlocked here; OnClickNextLevelCallBack applies the star
				// and gem check to them instead.
				if (m_showlevelinfo.m_Id % 10 != 6)
				{
					DataClassHandler<PlayerInfo>.data.UnLockNextLevel(m_showlevelinfo.m_Id);
				}
				m_showlevelinfo.AddStarCount();

				ShowRecordStarsByStarsCount(m_showlevelinfo.m_StarsCount);

				UpdateMyUI();
				// Advances after 2 s so the new star animation can play first; the handle lets
				// OnClose or a manual click cancel it.
				timer = TMonoSingleton<Ixberex.Timer>.S.Post2Really((a) =>
				{
					OnClickNextLevelCallBack();
				}, 2.0f);
			}
		}

		void OnSkipLevelCallBack(bool isShowSuccess, bool isRewardSuccess, string rewardID)
		{
			if (isShowSuccess && isRewardSuccess)
			{
				if (m_showlevelinfo.m_Id % 10 != 6)
				{
					DataClassHandler<PlayerInfo>.data.UnLockNextLevel(m_showlevelinfo.m_Id);
				}
				// Advances at once, without adding a star.
				OnClickNextLevelCallBack();
			}

		}

		void ShowWheelHint()
		{
            // The wheel button shows only when IsAfNonOrganic returns true; the chance count is
            // shown as ×N, or blank when it is zero or less.
            m_WheelButton.gameObject.SetActive(GameExtensions.IsAfNonOrganic());

			var chance = DataClassHandler<PlayerInfo>.data.wheelData.chance;
			if (chance > 0)
			{
				m_WheelChanceText.text = "×" + DataClassHandler<PlayerInfo>.data.wheelData.chance.ToString();
			}
			else
			{
				m_WheelChanceText.text = string.Empty;
			}
		}

		void ADInterShow(int id)
		{
			// An interstitial is shown only while the final level is not unlocked and the
			// interstitial is ready; TimeControl's last time is reset first, and no result
			// callback is attached.
			if (!TMonoSingleton<UIShowControl>.S.GetUnlockFinalLevel() && TSingleton<AdsMgr>.S.GetAdInterface("Inter0").isAdReady)
			{
				TMonoSingleton<TimeControl>.S.ResetLastTime();
				AdDisplayer.Builder()
					.SetPlacementID("MainInter")
					.SetOnAdShowResultCallback(null)
					.Show("InterFace");
			}
		}
	}
}
