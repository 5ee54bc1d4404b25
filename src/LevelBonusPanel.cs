/*
 * Shows a fixed bonus of wheel chances and lets the player take it as it is or multiplied after a
 * rewarded ad. Opening resets the claim flag and fills both labels. The close button, the claim
 * button and the back key all take the plain reward. The double button shows an ad, and that ad's
 * success callback takes the multiplied reward. Both paths meet in GetReward, which grants once
 * per opening and then starts the hide animation, whose completion closes the panel.
 */
using DG.Tweening;
using Ixberex;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class LevelBonusPanel : AbstractAnimPanel
    {
        [SerializeField]
        private Button m_BtnClose;
        [SerializeField]
        private Button m_BtnClaim;
        [SerializeField]
        private Button m_BtnDouble;
        [SerializeField]
        private Text m_TxtDouble;
        [SerializeField]
        private Text m_TxtReward;

        /// <summary>
        /// Guards GetReward so only the first claim of an opening grants; it is cleared in
        /// OnPanelOpen.
        /// </summary>
        private bool m_Rewarded;
        private int m_RewardNum = 1;
        /// <summary>
        /// Multiplier applied when the ad reward succeeds: 3 × m_RewardNum of 1 gives 3 chances.
        /// </summary>
        private int m_RewardRate = 3;

        #region system function
        protected override void OnUIInit()
        {
            base.OnUIInit();
            m_BtnClose.onClick.AddListener(OnClickClaim);
            m_BtnClaim.onClick.AddListener(OnClickClaim);
            m_BtnDouble.onClick.AddListener(OnClickDouble);
        }

        protected override void OnPanelOpen(params object[] args)
        {
            base.OnPanelOpen(args);
            // Must be cleared on every open, or a reopened panel would refuse to grant anything.
            m_Rewarded = false;

			OpenDependPanel<EngineUI>(EngineUI.MaskPanel);
            m_TxtDouble.text = string.Format("x{0}", m_RewardRate);
            m_TxtReward.text = string.Format("+{0} Time", m_RewardNum);
            if (!GameExtensions.IsRewardReady("Reward0"))
            {
                // Hidden when no rewarded video is ready, and shown again on a later open when one
                // is.
                m_BtnDouble.gameObject.SetActive(false);
            }
            else
            {
                m_BtnDouble.gameObject.SetActive(true);
            }
        }

        protected override void OnPanelHideComplete()
        {
            base.OnPanelHideComplete();
            // Runs once the hide animation started by OnClickClose ends, so the panel closes only
            // after it has animated out.
            CloseSelfPanel();
        }

        public override BackKeyCodeResult OnBackKeyDown()
        {
            OnClickClaim();
            // The back key takes the plain reward like the claim button and stops other handlers
            // from seeing the key.
            return BackKeyCodeResult.PROCESS_AND_BLOCK;
        }

        #endregion

        #region function extern

        private void OnClickClose()
        {
            AudioMgr.S.PlaySound(SoundButton.defaultClickSound, false);
            HideSelfWithAnim();
        }

        private void OnClickClaim()
        {
            GetReward(); 
        }

        private void OnClickDouble()
        {
            AdDisplayer.Builder()
                .SetOnAdShowResultCallback(OnAdFinishedEvent)
                .SetForceShow(true)
                .SetPlacementID("LackOfMoneyReward")
                .Show("LevelBonusPanel");
        }

        private void OnAdFinishedEvent(bool isShowSuccess, bool isRewardSuccess, string rewardID)
        {
            // A failed show or an unrewarded ad grants nothing and leaves the panel open, so the
            // plain claim is still available.
            if (isShowSuccess && isRewardSuccess)
            {
                GetReward(m_RewardRate);
            }
        }

        private void GetReward(int rate = 1)
        {
            if (m_Rewarded)
                return;

            m_Rewarded = true;
            // Adds rate × m_RewardNum chances, which is 1 from a plain claim and 3 after a
            // rewarded ad.
            DataClassHandler<PlayerInfo>.data.wheelData.AddChance(rate * m_RewardNum);
            OnClickClose();
        }
        #endregion
    }

}
