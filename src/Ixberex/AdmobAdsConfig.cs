/*
 * Serializable AdMob settings holding per-platform app IDs and naming its adapter class by full
 * type-name string.
 */
using System;
using UnityEngine;

namespace Ixberex
{
    [Serializable]
    public class AdmobAdsConfig : SDKAdapterConfig
    {
        public string appIDAndroid;
        public string appIDIos;
        public override string adapterClassName
        {
            get { return "Ixberex.AdmobAdsAdapter"; }
        }
    }
}
