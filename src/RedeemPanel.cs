/*
 * Lists one redeem card per TDCardsTable row. Cards are cloned from a template on the first open
 * only, and each is filled by CardPrefab.Init, which takes its sprite from this panel. The close
 * button and the back key both play the hide animation, and the panel closes itself once that
 * animation completes.
 */
using UnityEngine;
using UnityEngine.UI;
using Ixberex;

namespace SydaTia.Game
{
    public class RedeemPanel : AbstractAnimPanel
    {
        [SerializeField]
        Button m_BtnClose;
        [SerializeField]
        GameObject m_ObjBase;
        [SerializeField]
        Transform m_TransParent;

        bool m_IsLoaded;
        int m_CurrentId;
        int m_Count;

        public int Count
        {
            get
            {
                return m_Count;
            }
        }

        protected override void OnUIInit()
        {
            base.OnUIInit();
            m_BtnClose.onClick.AddListener(() =>
            {
                HideSelfWithAnim();
            });

            // Set once at init, so it reflects the table size at that time.
            m_Count = TDCardsTable.count + 2;
            m_IsLoaded = false;
        }

        protected override void OnPanelOpen(params object[] args)
        {
            base.OnPanelOpen(args);

            m_CurrentId = 0;

            OpenDependPanel(EngineUI.MaskPanel);

            // Cards stay in place across opens, so reopening does not add duplicates.
            if (!m_IsLoaded)
            {
                InitCards();
            }
        }

        private void InitCards()
        {
            for (int i = 0; i < TDCardsTable.dataList.Count; i++)
            {
                GameObject card = GameObject.Instantiate(m_ObjBase);
                // SetParent keeps the world position by default, so the local position and scale
                // are reset to place the card at the parent's origin at normal size.
                card.transform.SetParent(m_TransParent);
                card.transform.localPosition = Vector3.zero;
                card.transform.localScale = Vector3.one;
                card.GetComponent<CardPrefab>().Init(TDCardsTable.dataList[i], this);
            }

            m_IsLoaded = true;
        }


        protected override void OnPanelHideComplete()
        {
            base.OnPanelHideComplete();
            CloseSelfPanel();
        }

        public override BackKeyCodeResult OnBackKeyDown()
        {
            TMonoSingleton<AudioMgr>.S.PlaySound(SoundButton.defaultClickSound);
            HideSelfWithAnim();
            // Plays the click sound and keeps the back key from being handled further.
            return BackKeyCodeResult.PROCESS_AND_BLOCK;
        }
    }
}
