/*
 * The first screen. Play opens the level-select panel, logs an analytics event and closes this
 * panel; the other button logs its own event and opens a store listing.
 */
using Ixberex;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{

    public class StartPanel : AbstractPanel
    {
        [SerializeField] private Button m_PlayButton;
        [SerializeField] private Button m_ADButton;


        protected override void OnUIInit()
        {
            m_PlayButton.onClick.AddListener(OnStartButtonClick);
            m_ADButton.onClick.AddListener(OnShipButtonClick);
        }

        protected override void OnOpen()
        {
        }

        private void OnStartButtonClick()
        {
            TMonoSingleton<UIMgr>.S.OpenPanel<UIID>(UIID.SelectPanel);
            TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("SelectPanel");
            CloseSelfPanel();
        }

        private void OnShipButtonClick()
        {
            TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("MyAD_StartPanelClickShip");
            OpenMarketDownloadPage("io.ixratix.mergeship");
        }

        private void OpenMarketDownloadPage(string identifyer)
        {
            // On Android a market: URI opens the store page named by its id query parameter, here
            // the identifier passed in.
            Application.OpenURL($"market://details?id={identifyer}");
        }
    }
}
