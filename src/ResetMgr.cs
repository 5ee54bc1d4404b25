/*
 * A reset manager singleton whose init and its reset callback for an upgrade handler are both
 * empty.
 */
using UnityEngine;
using Ixberex;
using DG.Tweening;
using Facebook.Unity;

namespace SydaTia.Game
{
    public class ResetMgr : TSingleton<ResetMgr>
    {
        public override void OnSingletonInit()
        {
        }

        public void OnActiveReset(UpgradeHandler handler)
        {
        }
    }
}
