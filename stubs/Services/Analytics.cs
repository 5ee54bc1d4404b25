// Stand-in for the analytics SDKs (game events, ad analytics): events are printed, nothing is sent.
using UnityEngine;

namespace Ixberex
{
    public class DataAnalysisMgr : TMonoSingleton<DataAnalysisMgr>
    {
        public void Init()
        {
            Debug.Log("analytics: init");
        }

        public void CustomEvent(string eventName, string label = null)
        {
            Debug.Log(label == null ? "analytics: " + eventName : "analytics: " + eventName + " " + label);
        }
    }

    public class AdsAnalysisMgr : TSingleton<AdsAnalysisMgr>
    {
        // Marks that the player made progress (a level unlocked), for ad analytics.
        public void SetGameProcess()
        {
            Debug.Log("ads analytics: game process");
        }
    }
}
