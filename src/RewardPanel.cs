/*
 * Shows a ticket amount passed in at opening and lets the player take it as it is or multiplied
 * after a rewarded ad. OnPanelOpen reads the amount and picks its multiplier. The close and claim
 * buttons and the back key take the plain amount, and a successful ad takes the multiplied one.
 * GetReward grants at most once per opening by sending a ticket-fly event with the total. It then
 * hides the panel, which closes itself when the hide animation completes.
 */
using DG.Tweening;
using Ixberex;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class RewardPanel : AbstractAnimPanel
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

        bool m_Rewarded;
        /// <summary>
        /// Reset to 0 on each open, so an opening without arguments grants 0 tickets.
        /// </summary>
        int m_RewardNum;
        /// <summary>
        /// The initial 2 is always overwritten in OnPanelOpen from the amount.
        /// </summary>
        int m_RewardRate = 2;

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
            m_Rewarded = false;
            m_RewardNum = 0;
			OpenDependPanel<EngineUI>(EngineUI.MaskPanel);
            if(args != null && args.Length > 0)
            {
                // The first argument is read through its string form, so an int or a numeric
                // string both work; int.Parse throws on anything else.
                m_RewardNum = int.Parse(args[0].ToString());
            }
			// Smaller rewards get the larger multiplier: 150 gets x3 (450), 200 still gets x3
			// (600), and 300 gets x2 (600).
			m_RewardRate = m_RewardNum <= 200 ? 3 : 2;
            m_TxtDouble.text = string.Format("x{0}", m_RewardRate);
            if (!GameExtensions.IsRewardReady("Reward0"))
            {
                m_BtnDouble.gameObject.SetActive(false);
            }
            m_TxtReward.text = string.Format("+{0} Tickets", m_RewardNum);
        }

        protected override void OnPanelHideComplete()
        {
            base.OnPanelHideComplete();
            CloseSelfPanel();
        }

        public override BackKeyCodeResult OnBackKeyDown()
        {
            OnClickClaim();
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
                .SetPlacementID("ShopReward")
                .Show("RewardPanel");
        }

        private void OnAdFinishedEvent(bool isShowSuccess, bool isRewardSuccess, string rewardID)
        {
            // A failed show or an unrewarded ad grants nothing, so the plain claim stays
            // available.
            if (isShowSuccess && isRewardSuccess)
            {
                GetReward(m_RewardRate);
            }
        }

        private void GetReward(int rate = 1)
        {
            // Blocks a second grant from a later claim or ad callback within the same opening.
            if (m_Rewarded)
                return;

            m_Rewarded = true;
            // The total rate × m_RewardNum goes out only as the OnTicketsFly event payload; this
            // panel changes no player data itself.
            TSingleton<EventSystem>.S.Send(EventID.OnTicketsFly, rate * m_RewardNum);
            OnClickClose();
        }
        #endregion
    }

}
