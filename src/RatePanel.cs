using Ixberex;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    /// <summary>
    /// Serves both rate prompts: rating opens the store page and stops the prompt for good,
    /// later just closes it.
    /// </summary>
    public class RatePanel : AbstractPanel
    {
        [SerializeField] private Button m_RateButton;
        [SerializeField] private Button m_LaterButton;

        protected override void OnUIInit()
        {
            m_RateButton.onClick.AddListener(OnRateButtonClick);
            m_LaterButton.onClick.AddListener(CloseSelfPanel);
        }

        private void OnRateButtonClick()
        {
            TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("RatePanelClickRate");
            PlayerPrefs.SetInt("HasRate", 1);
            Application.OpenURL($"market://details?id={Application.identifier}");
            CloseSelfPanel();
        }
    }
}
