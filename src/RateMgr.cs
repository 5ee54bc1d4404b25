/*
 * Opens a rating panel unless the player has already rated, and a remote config flag chooses which
 * panel.
 */
using UnityEngine;
using Ixberex;
using DG.Tweening;
using Facebook.Unity;

namespace SydaTia.Game
{
    public class RateMgr : TSingleton<RateMgr>
    {
        FirebaseDataWrap m_RateValue = new FirebaseDataWrap("Rate_Type_Bool", true);

        public void OpenRatePanel()
        {
            // The panel is skipped only when the stored HasRate is 1; any other value, including
            // the missing-key default of 0, goes on.
            if (PlayerPrefs.GetInt("HasRate", 0) == 1)
            {
                return;
            }
            if (TSingleton<FirebaseRemoteConfigMgr>.S.GetValueBool(m_RateValue))
            {
                TMonoSingleton<UIMgr>.S.OpenPanel(UIID.StarRatePanel);
            }
            else
            {
                TMonoSingleton<UIMgr>.S.OpenPanel(UIID.RatePanel);
            }
        }
    }
}
