/*
 * Runs the prize wheel panel: on init it builds eight slots around the wheel and wires the close,
 * draw and redeem buttons, and each open refreshes the gem count and free-spin label. A draw
 * spends a stored free chance or, failing that, shows a rewarded ad whose success starts the same
 * spin. The spin rotates the background to a randomly chosen slot, then calls that slot's named
 * handler with its amount. m_IsWheel marks a spin in progress and blocks closing and the per-frame
 * draw-button refresh.
 */
using UnityEngine;
using Ixberex;
using UnityEngine.UI;
using DG.Tweening;

namespace SydaTia.Game
{
    public class WheelPanel : AbstractAnimPanel
    {
        [SerializeField] private Image m_ImgSpin;
        [SerializeField] private Button m_BtnClose;
        [SerializeField] private Button m_BtnDraw;
        [SerializeField] private Text m_TxtDraw;
        [SerializeField] private GameObject m_ObjWheelBase;
        [SerializeField] private Transform m_WheelParent;
        [SerializeField] private Transform m_BgTrans;
        [SerializeField] private Text m_TxtScore;
        [SerializeField] private Button m_BtnTicket;
        [SerializeField] private Transform m_TargetFly;
        [SerializeField] private Image m_ImgFlyTickets;
        [SerializeField] private Text m_TxtDes;


        private bool m_IsWheel;

        private int m_RewardCount = 8;
        /// <summary>
        /// Half of the 45-degree slot angle, so slot placement and the landing rotation are centred
        /// on a slot rather than its edge.
        /// </summary>
        private float m_Offect = 22.5f;
        protected override void OnUIInit()
        {
            base.OnUIInit();

            InitWheelBg();

            m_BtnClose.onClick.AddListener(OnClickClose);
            m_BtnDraw.onClick.AddListener(OnClickDraw);
            m_BtnTicket.onClick.AddListener(OnClickRedeem);
        }

        protected override void OnPanelOpen(params object[] args)
        {
            base.OnPanelOpen(args);
            m_ImgFlyTickets.enabled = false;
            OpenDependPanel<EngineUI>(EngineUI.MaskPanel);
            // While open, each ticket-fly event adds gems and animates an icon toward the score
            // text.
            RegisterEvent<EventID>(EventID.OnTicketsFly, FylTickets);
            UpdateScore();      
            EnableBtn(true);
            CheckSpinFree();
        }

        void CheckSpinFree()
        {
            // A positive chance shows the FREE label instead of the spin icon, e.g. a chance of 2
            // reads "FREE x2".
            if (DataClassHandler<PlayerInfo>.data.wheelData.chance > 0)
            {
                m_TxtDraw.text = string.Format("FREE x{0}", DataClassHandler<PlayerInfo>.data.wheelData.chance);
                m_TxtDraw.gameObject.SetActive(true);
                m_ImgSpin.gameObject.SetActive(false);
            }
            else
            {
                m_TxtDraw.gameObject.SetActive(false);
                m_ImgSpin.gameObject.SetActive(true);
            }
        }

        void UpdateScore()
        {
            m_TxtScore.text = string.Format("x{0}", DataClassHandler<PlayerInfo>.data.GetGems().ToString());
        }

        private void FylTickets(int key, params object[] param)
        {
            // param[0] is the ticket count and an optional param[1] a duration; both are parsed
            // from their string form, so a non-numeric value throws.
            if (param != null && param.Length > 0)
            {
                var tickets = int.Parse(param[0].ToString());
                var time = 0.5f;
                if (param.Length > 1) { time = float.Parse(param[1].ToString()); }
                if (tickets > 0)
                {
                    // Gems are added at once, but the score text updates only after the 0.3 s
                    // scale-in and 0.4 s flight finish.
                    PlayerInfoMgr.AddGems(tickets);
                    m_ImgFlyTickets.enabled = true;
                    m_ImgFlyTickets.transform.localPosition = new Vector3(0, 120, 0);
                    m_ImgFlyTickets.transform.localScale = Vector3.zero;
                    DOTween.Sequence().Append(m_ImgFlyTickets.transform.DOScale(Vector3.one, 0.3f)).Append(m_ImgFlyTickets.transform.DOMove(m_TargetFly.position, 0.4f)).OnComplete(()=> {
                        UpdateScore(); ;
                    });
                }
            }
        }

        private void Update()
        {
            if (!m_IsWheel)
            {
                // Polled each frame while idle: the button is usable when "Reward0" is ready or a
                // free chance remains; during a spin EnableBtn keeps it disabled.
                m_BtnDraw.interactable = GameExtensions.IsRewardReady("Reward0") || DataClassHandler<PlayerInfo>.data.wheelData.chance > 0;
            }
        }

        protected override void OnPanelHideComplete()
        {
            base.OnPanelHideComplete();
            CloseSelfPanel();
        }

        void OnClickClose()
        {
            if (!m_IsWheel)
            {
                HideSelfWithAnim();
            }
        }

        void OnClickDraw()
        {
            // A true result from AddChance(-1) goes straight to a spin; false falls back to a
            // forced rewarded ad, and the spin then waits for its callback.
            if (DataClassHandler<PlayerInfo>.data.wheelData.AddChance(-1))
            {
                CheckWheel();
            }
            else
            {
                AdDisplayer.Builder()
                   .SetOnAdShowResultCallback(OnAdFinishedEvent)
                   .SetForceShow(true)
                   .SetPlacementID("ShopReward")
                   .Show("WheelPanel");
            }
        }

        void OnClickRedeem()
        {
            TMonoSingleton<UIMgr>.S.OpenTopPanel(UIID.RedeemPanel);
        }

        void CheckWheel()
        {
            Wheel();
            TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("StartWheel");
            TSingleton<EventSystem>.S.Send(EventID.OnWheelPlay);
            // Refreshed after the spin starts so a spent free chance shows at once.
            CheckSpinFree();
        }

        private void OnAdFinishedEvent(bool isShowSuccess, bool isRewardSuccess, string rewardID)
        {
            // Only an ad that was both shown and rewarded starts a spin; otherwise the wheel stays
            // idle.
            if (isShowSuccess && isRewardSuccess)
            {
                CheckWheel();
            }
        }

        void InitWheelBg()
        {
            // With eight rewards each slot spans 45 degrees and slot i sits at 45*i + 22.5, e.g.
            // slot 3 at 157.5 degrees.
            var angle = 360f / m_RewardCount;
            TDWheel tdWheel = null;
            for (int i = 0; i < m_RewardCount; i++)
            {
                var go = Instantiate(m_ObjWheelBase, m_WheelParent);
                go.transform.localPosition = Vector3.zero;
                go.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, angle * i + m_Offect));
                // Slots follow table indices 0 to 7, the same indices Wheel uses to look up the
                // winning row.
                tdWheel = TDWheelTable.GetData(i);
                go.GetComponent<WheelObjBase>().UpdateUI(tdWheel, this);
            }
        }

        void Wheel()
        {
            EnableBtn(false);
            var angle = 360f / m_RewardCount;

            var rewardId = TMonoSingleton<WheelMgr>.S.GetRandamRewardId();
            // Target Z is six full turns minus the slot's angle and offset, e.g. reward 2 gives
            // 2160 - 90 - 22.5 = 2047.5; FastBeyond360 makes the tween spin through the full turns
            // instead of taking the shortest path.
            m_BgTrans.DORotate(new Vector3(0, 0, 360 * 6 - rewardId * angle - m_Offect), 4.5f, RotateMode.FastBeyond360).OnComplete(()=> {
                TDWheel tdWheel = TDWheelTable.GetData(rewardId);
                // The reward is granted only after the 4.5 s rotation ends, by finding the handler
                // named in the table row and passing it the row's amount.
                TSingleton<HandlerMgr>.S.GetHandlerByName(tdWheel.handlerName).handler(tdWheel.amount);
                EnableBtn(true);
            }).SetEase(Ease.InOutCubic);
        }

        void EnableBtn(bool enable)
        {
            // The spinning flag is set only here: disabling the buttons marks a spin in progress,
            // which also stops Update and OnClickClose.
            m_IsWheel = !enable;
            m_BtnDraw.interactable = enable;
            m_BtnClose.interactable = enable;
        }
    }
}
