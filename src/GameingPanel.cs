/*
 * Runs the in-game HUD panel. Its buttons restart the level, go back to the level select panel or
 * show the level's goal values, and tap() passes press state into the LevelControl singleton.
 * Opening the panel registers handlers for four game events: an added score that counts up, a
 * spinning flip bonus label, a wobbling multiplier label and title refreshes. Update copies
 * LevelControl's total score into the score label every frame. The level record is fetched again
 * from UIShowControl, using LevelControl's current terrain and level indices, each time a title or
 * goal is shown.
 */
using DG.Tweening;
using Ixberex;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class GameingPanel : AbstractPanel
    {
        [SerializeField]
        Button m_restartButton;
        [SerializeField]
        Button m_backHomeButton;

        [SerializeField]
        Button m_DetailButton;

        [SerializeField]
        Button m_DetailGoal;


        [SerializeField]
        Text m_goal1;

        [SerializeField]
        Text m_goal2;

        [SerializeField]
        Text m_goal3;

        [SerializeField]
        Text m_Title;
        [SerializeField]
        GameObject m_Tips;

        [SerializeField]
        Text m_TipsText;

        [SerializeField]
        Text m_currentScoreText;

        [SerializeField]
        Text m_rotateFlipCountText;

        [SerializeField]
        Text m_multipleCount;

        [SerializeField]
        Vector3 m_multipleCountEndPosition;

        [SerializeField]
        Vector3 m_multipleCountStartPosition;

        /// <summary>
        /// Cached from the LevelControl singleton in OnUIInit; tap and the level lookups use it, so
        /// OnUIInit must run before them.
        /// </summary>
        LevelControl m_levelControl;
        bool m_isTap = false;


        /// <summary>
        /// Timer id of the running score count-up, or -1 when none runs; StopRunLable cancels it
        /// and sets it back to -1.
        /// </summary>
        int showScoreID = -1;
        /// <summary>
        /// Timer id of the pending hide of the flip label; starts at -1 and is cancelled before a
        /// new flip display begins.
        /// </summary>
        int scoreKeepTimeID = -1;
        /// <summary>
        /// Amount added on each count-up tick and the running value shown; UpdateLastScore sets
        /// both and RunScoreLabel advances the total.
        /// </summary>
        float tempAddScoreStep = 0;
        float tempScoreTotal = 0;

        Tweener m_rotateShowFlipCount;
        Tweener m_scaleShowFlipCount;

        Sequence m_multipleCountSequence;
        Tweener m_multipleScaleRotate;

        TDLevelList m_levelList;
        /// <summary>
        /// Restarts since the last interstitial; it goes back to 0 only when ADInterShow finds an
        /// ad ready.
        /// </summary>
        int Restarttime;
        protected override void OnUIInit()
        {
            base.OnUIInit();
            m_levelControl = TMonoSingleton<LevelControl>.S;
            m_restartButton.onClick.AddListener(OnRestartButtonClick);
            m_backHomeButton.onClick.AddListener(OnBackHomeButtonClick);
            m_DetailButton.onClick.AddListener(OnDetailButtonClick);
            m_DetailGoal.onClick.AddListener(OnHideDetail);
            m_levelList = TMonoSingleton<UIShowControl>.S.GetMyTDLevelList(m_levelControl.m_CurrentTerrainIndex, m_levelControl.m_CurrentLevelIndex);
        }

        protected override void OnOpen()
        {
            // Binds the four game events to this panel's handlers: UpdateLastScore starts the
            // count-up, and the others drive the flip, multiplier and title labels.
            RegisterEvent<EventID>(EventID.OnGameingPanelShowMultipleScore, UpdateLastScore);
            RegisterEvent<EventID>(EventID.OnShowRotateFlipCount, ShowRotateFlipText);
            RegisterEvent<EventID>(EventID.OnShowMultipleCount, ShowMultipleCount);
            RegisterEvent<EventID>(EventID.OnShowTitle, UpdateTitle);
           
        }

        protected override void OnPanelOpen(params object[] args)
        {
            // Fetched again on every open because the current level may have changed since
            // OnUIInit.
            m_levelList = TMonoSingleton<UIShowControl>.S.GetMyTDLevelList(m_levelControl.m_CurrentTerrainIndex, m_levelControl.m_CurrentLevelIndex);
   
            if (TMonoSingleton<UIShowControl>.S.IsShowRatePanel())
            {
                Log.i("展示面板");
                TSingleton<RateMgr>.S.OpenRatePanel();
            }

            m_Title.text = TMonoSingleton<UIShowControl>.S.GetLevelName(m_levelList.iD);

            // The tips box is shown only for a non-empty tip text; otherwise it is hidden, so a
            // tip from an earlier level does not stay on screen.
            if (TMonoSingleton<UIShowControl>.S.GetLevelTips(m_levelList.iD) != string.Empty)
            {
                m_Tips.gameObject.SetActive(true);
                m_TipsText.text = TMonoSingleton<UIShowControl>.S.GetLevelTips(m_levelList.iD);
            }
            else
            {
                m_Tips.gameObject.SetActive(false);
            }

        }

        public void tap(bool istap)
        {
            // While LevelControl shields buttons, taps are ignored and no flag or counter changes.
            if (TMonoSingleton<LevelControl>.S.m_isShieldButton)
            {
                return;
            }

            m_isTap = istap;
            m_levelControl.m_isChangeState = true;
            m_levelControl.m_isTapDown = istap;
            // Only presses are counted: tap(true) increments m_tapCount, while tap(false) only
            // updates the down flag.
            if (istap)
            {
                m_levelControl.m_tapCount++;
            }

        }

        void OnRestartButtonClick()
        {
            // The restart event goes out first; then the running count-up is cancelled and the
            // score panel is stopped and closed.
            TSingleton<EventSystem>.S.Send<EventID>(EventID.OnGameingPanelRestartGame);
            StopRunLable();
            TMonoSingleton<LevelControl>.S.StopShowScorePanel();
            TMonoSingleton<UIMgr>.S.ClosePanelAsUIID<UIID>(UIID.ScorePanel);

            TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("Stage_Reset",m_levelList.iD.ToString());
            // From the fifth restart on, every restart tries an interstitial, and the count drops
            // to 0 only once an ad was ready; for example, restarts 5 and 6 both try again if no
            // ad was ready at 5.
            Restarttime++;
            if (Restarttime >= 5)
            {
                ADInterShow();
            }
        }

        void ADInterShow()
        {
            // When the ad interface reports it is not ready, nothing happens and the restart count
            // is kept.
            if (TSingleton<AdsMgr>.S.GetAdInterface("Inter0").isAdReady)
            {
                TMonoSingleton<TimeControl>.S.ResetLastTime();
                Restarttime = 0;
                AdDisplayer.Builder()
                  .SetPlacementID("MainInter")
                  .SetOnAdShowResultCallback(null)
                  .Show("InterFace");

            }
        }

        void ADCall(bool showResult, bool rewardResult, string rewardID)
        {
            TMonoSingleton<TimeControl>.S.ResetLastTime();

        }

        void OnBackHomeButtonClick()
        {
            // Runs the same stop steps as restart, but also opens the select panel and closes this
            // panel.
            TMonoSingleton<UIMgr>.S.OpenPanel<UIID>(UIID.SelectPanel);
            TMonoSingleton<UIMgr>.S.ClosePanelAsUIID(UIID.ScorePanel);
            TSingleton<EventSystem>.S.Send<EventID>(EventID.OnGameingPanelRestartGame);
            StopRunLable();
            TMonoSingleton<LevelControl>.S.StopShowScorePanel();
            this.CloseSelfPanel();

        }

        void OnDetailButtonClick()
        {
            // Goal texts are refreshed before the goal view becomes visible; clicking that view
            // hides it again.
            SetDetailGoal();
            m_DetailGoal.gameObject.SetActive(true);
        }

        void OnHideDetail()
        {
            m_DetailGoal.gameObject.SetActive(false);
        }
        void Update()
        {
            // A total of -1 leaves the label as last written, for example by RunScoreLabel; 0
            // clears it; any other value is shown as is, so 250 shows "250".
            if (TMonoSingleton<LevelControl>.S.ReturnTotalScore(false) == -1)
            {
               

            }
            else if (TMonoSingleton<LevelControl>.S.ReturnTotalScore(false) == 0)
            {
                m_currentScoreText.text = string.Empty;
            }
            else
            {
                m_currentScoreText.text = TMonoSingleton<LevelControl>.S.ReturnTotalScore(false).ToString();
            }
        }

        public void SetDetailGoal()
        {
            // Fetches the current level record again so the three labels show that level's star1,
            // star2 and star3 values.
            m_levelList = TMonoSingleton<UIShowControl>.S.GetMyTDLevelList(m_levelControl.m_CurrentTerrainIndex, m_levelControl.m_CurrentLevelIndex);
            m_goal1.text = m_levelList.star1.ToString();
            m_goal2.text = m_levelList.star2.ToString();
            m_goal3.text = m_levelList.star3.ToString();
        }

        void UpdateTitle(int key, params object[] param)
        {
            // Called on OnShowTitle to show the name of the level that LevelControl currently
            // points at.
            m_levelList = TMonoSingleton<UIShowControl>.S.GetMyTDLevelList(m_levelControl.m_CurrentTerrainIndex, m_levelControl.m_CurrentLevelIndex);
            m_Title.text = TMonoSingleton<UIShowControl>.S.GetLevelName(m_levelList.iD);
            Log.i("更新标题");
        }
        void UpdateLastScore(int key, params object[] param)
        {
            // Takes the per-tick step and the start value, then posts RunScoreLabel to the Timer
            // with 0.025 and 40; the id is kept so StopRunLable can cancel it.
            tempAddScoreStep = TMonoSingleton<LevelControl>.S.ReturnStep();
            tempScoreTotal = TMonoSingleton<LevelControl>.S.ReturnTotalScore(true);
            showScoreID = TMonoSingleton<Timer>.S.Post2Scale(RunScoreLabel, 0.025f, 40);
        }



        void RunScoreLabel(int v)
        {
            // Each tick adds the step and shows the truncated integer; for example, a start of 100
            // with step 2.5 shows 102, 105 and 107 over three ticks.
            tempScoreTotal += tempAddScoreStep;
            m_currentScoreText.text = ((int)tempScoreTotal).ToString();
        }

        void KeepTime(int v)
        {
            // Runs when the flip label's keep time has passed, and only hides the label.
            m_rotateFlipCountText.gameObject.SetActive(false);
        }

        public void StopRunLable()
        {
            // Does nothing when no count-up is running; after the first call the id is -1, so a
            // second call has no effect.
            if (showScoreID != -1)
            {
                TMonoSingleton<Timer>.S.Cancel(showScoreID);
                showScoreID = -1;
            }
        }

        public void ShowRotateFlipText(int key, params object[] param)
        {
            // A new flip display kills both earlier tweens and cancels a pending hide, so a quick
            // second flip restarts the animation instead of being hidden by the first one's timer.
            m_rotateShowFlipCount.Kill(false);
            m_scaleShowFlipCount.Kill(false);
            if (scoreKeepTimeID != -1)
            {
                TMonoSingleton<Timer>.S.Cancel(scoreKeepTimeID);
            }

            m_rotateFlipCountText.gameObject.SetActive(true);
            // param[0] must be a boxed int; the label shows it times 100, so 3 gives "FLIP + 300".
            int flipCount = (int)param[0];
            m_rotateFlipCountText.transform.localScale = Vector3.zero;
            m_rotateFlipCountText.transform.localEulerAngles = new Vector3(0, 0, 20f);
            m_rotateFlipCountText.text = "FLIP + " + (flipCount * 100).ToString();
            // The label grows from zero to full size in 0.2 s while it spins.
            m_scaleShowFlipCount = m_rotateFlipCountText.transform.DOScale(Vector3.one, 0.2f);
            // The label starts at 20°, spins to 380° (one full turn) and hides 0.4 s after
            // finishing.
            m_rotateShowFlipCount = m_rotateFlipCountText.transform.DOLocalRotate(new Vector3(0, 0, 380f), 0.5f, RotateMode.FastBeyond360).OnComplete(() =>
                {
                    scoreKeepTimeID = TMonoSingleton<Timer>.S.Post2Scale(KeepTime, 0.4f);
                });
        }

        public void ShowMultipleCount(int key, params object[] param)
        {
            // Earlier multiplier tweens are killed first so that overlapping calls do not animate
            // the same label at once.
            m_multipleScaleRotate.Kill(false);
            m_multipleCountSequence.Kill(false);
            m_multipleCountSequence = DOTween.Sequence();
            float multiple = TMonoSingleton<LevelControl>.S.ReturnPlayerMultiple();

            // A x1 multiplier shows nothing, and a label left by an earlier one is hidden. The
            // sequence is already created and remains empty.
            if (multiple == 1)
            {
                m_multipleCount.gameObject.SetActive(false);
                return;
            }
            m_multipleCount.gameObject.SetActive(true);
            m_multipleCount.rectTransform.localEulerAngles = m_multipleCountStartPosition;
            m_multipleCount.rectTransform.localPosition = m_multipleCountStartPosition;
            // The multiplier is shown as is, so 2 gives "× 2" and 1.5 gives "× 1.5".
            m_multipleCount.text = "× " + multiple;
            m_multipleCount.transform.localScale = Vector3.zero;
            m_multipleCount.rectTransform.localEulerAngles = Vector3.zero;
            // The scale-up runs as its own 0.3 s tween, in parallel with the sequence below.
            m_multipleScaleRotate = m_multipleCount.transform.DOScale(Vector3.one, 0.3f);
            // The sequence wobbles between -30° and 30° for 0.9 s, returns to 0° in 0.1 s, holds
            // for 0.3 s through a rotation to the same angle, then moves to the end position in
            // 0.15 s: 1.45 s in all.
            m_multipleCountSequence.Append(m_multipleCount.rectTransform.DOLocalRotate(new Vector3(0, 0, -30f), 0.1f));
            m_multipleCountSequence.Append(m_multipleCount.rectTransform.DOLocalRotate(new Vector3(0, 0, 30f), 0.2f));
            m_multipleCountSequence.Append(m_multipleCount.rectTransform.DOLocalRotate(new Vector3(0, 0, -30f), 0.2f));
            m_multipleCountSequence.Append(m_multipleCount.rectTransform.DOLocalRotate(new Vector3(0, 0, 30f), 0.2f));
            m_multipleCountSequence.Append(m_multipleCount.rectTransform.DOLocalRotate(new Vector3(0, 0, -30f), 0.2f));
            m_multipleCountSequence.Append(m_multipleCount.rectTransform.DOLocalRotate(new Vector3(0, 0, 0), 0.1f));
            m_multipleCountSequence.Append(m_multipleCount.rectTransform.DOLocalRotate(new Vector3(0, 0, 0), 0.3f));
            // OnComplete is attached to the whole sequence, so the label hides only after the
            // final move.
            m_multipleCountSequence.Append(m_multipleCount.rectTransform.DOLocalMove(m_multipleCountEndPosition, 0.15f, false)).OnComplete(() =>
            {
                m_multipleCount.gameObject.SetActive(false);
            });
        }

    }

}
