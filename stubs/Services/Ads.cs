// Stand-in for the ads SDK: every placement is a test ad unit that is always ready; showing one prints
// "ad shown: ..." and reports shown and rewarded to the caller's callback at once. Nothing is paid.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Ixberex
{
    public class AdsMgr : TSingleton<AdsMgr>
    {
        private readonly Dictionary<string, AdInterface> m_Ads = new Dictionary<string, AdInterface>();

        public void Init()
        {
            Debug.Log("ads: init (test ad units)");
        }

        public void InitAllAdData()
        {
            Debug.Log("ads: test ad units, every placement is ready");
        }

        public AdInterface GetAdInterface(string adName)
        {
            AdInterface ad;
            if (!m_Ads.TryGetValue(adName, out ad))
            {
                ad = new AdInterface(adName);
                m_Ads.Add(adName, ad);
            }
            return ad;
        }
    }

    // One ad unit ("Reward0", "Inter0"...). A test unit has an ad loaded at all times.
    public class AdInterface
    {
        public readonly string adName;

        public AdInterface(string name)
        {
            adName = name;
        }

        public bool isAdReady
        {
            get { return true; }
        }
    }

    // Builds and shows one ad: AdDisplayer.Builder().SetPlacementID(..).SetOnAdShowResultCallback(..).Show(tag).
    // The callback gets (isShowSuccess, isRewardSuccess, rewardID) = (true, true, placement ID) before Show returns.
    public class AdDisplayer
    {
        private string m_PlacementID = string.Empty;
        private Action<bool, bool, string> m_OnResult;

        public static AdDisplayer Builder()
        {
            return new AdDisplayer();
        }

        public AdDisplayer SetPlacementID(string placementID)
        {
            m_PlacementID = placementID;
            return this;
        }

        public AdDisplayer SetOnAdShowResultCallback(Action<bool, bool, string> onResult)
        {
            m_OnResult = onResult;
            return this;
        }

        // Show even when frequency rules would skip it: a test unit always shows anyway.
        public AdDisplayer SetForceShow(bool forceShow)
        {
            return this;
        }

        public void Show(string tag)
        {
            Debug.Log("ad shown: " + m_PlacementID + " (" + tag + ")");
            if (m_OnResult != null)
            {
                m_OnResult(true, true, m_PlacementID);
            }
        }
    }
}
