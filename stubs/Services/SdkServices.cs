// Stand-in for the SDK start-up, crash reports (Bugly), social (Facebook), remote config (Firebase),
// install attribution and the package-signature check: each prints what it does; none pays, unlocks or
// licenses anything.
using System;
using UnityEngine;

namespace Ixberex
{
    public class SDKMgr : TMonoSingleton<SDKMgr>
    {
        public void Init()
        {
            Debug.Log("sdk: stand-in services, no SDK to start");
        }
    }

    public class BuglyMgr : TSingleton<BuglyMgr>
    {
        public void Init()
        {
            Debug.Log("crash reports: init (printed here, not sent)");
        }
    }

    public class FacebookSocialAdapter : TSingleton<FacebookSocialAdapter>
    {
        public void Init()
        {
            Debug.Log("social: Facebook init");
        }
    }

    public class SocialMgr : TSingleton<SocialMgr>
    {
        public void Init()
        {
            Debug.Log("social: init");
        }
    }

    // A remote config key with the value the code uses when no server value is known.
    public class FirebaseDataWrap
    {
        public readonly string key;
        public readonly object defaultValue;

        public FirebaseDataWrap(string key, object defaultValue)
        {
            this.key = key;
            this.defaultValue = defaultValue;
        }
    }

    // No server here: every key answers its in-code default.
    public class FirebaseRemoteConfigMgr : TSingleton<FirebaseRemoteConfigMgr>
    {
        public bool GetValueBool(FirebaseDataWrap data)
        {
            bool value = Convert.ToBoolean(data.defaultValue);
            Debug.Log("remote config: " + data.key + " = " + value + " (default)");
            return value;
        }
    }

    // Install attribution: this install is reported as non-organic (from an ad campaign).
    public class AttributionMgr : TSingleton<AttributionMgr>
    {
        public override void OnSingletonInit()
        {
            Debug.Log("attribution: non-organic install");
        }

        public bool isNonOrganic
        {
            get { return true; }
        }
    }

    public class SecurityMgr : TSingleton<SecurityMgr>
    {
        // The check compares the installed package's signature; there is no package here.
        public void DoSecurityChecker()
        {
            Debug.Log("security: no package signature to check here, nothing checked");
        }
    }
}
