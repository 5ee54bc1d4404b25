/*
 * Startup step that loads ad data, adds the UI data, input, common resource and gameplay
 * components to the game manager, initializes colors and sign-in, runs the security check, then
 * marks itself finished within OnBegin.
 */
using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
    public class InitModuleNode : ExecuteNode
    {
        public override void OnBegin()
        {
            Log.i("ExecuteNode:" + this.GetType().Name);

            TSingleton<AdsMgr>.S.InitAllAdData();

            GameMgr.S.AddCom<UIDataModule>();
            GameMgr.S.AddCom<InputModule>();
            GameMgr.S.AddCom<CommonResModule>();

            TSingleton<ColorModule>.S.Init();

            GameMgr.S.AddCom<GameplayMgr>();

            TSingleton<SignSystem>.S.InitSignSystem();

            // 安全检查
            TSingleton<SecurityMgr>.S.DoSecurityChecker();

            isFinish = true;
        }
    }
}
