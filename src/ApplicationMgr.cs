/*
 * Sets up the app through three overrides of the base application manager. The first does
 * third-party setup: a 60 fps target, DOTween with error-only logging, and the SDK manager. The
 * second keeps the screen awake, and the third hands startup to GameMgr.
 */
using DG.Tweening;
using UnityEngine;
using Ixberex;

namespace SydaTia.Game
{
    [TMonoSingleton("[App]/ApplicationMgr")]
    public class ApplicationMgr : AbstractApplicationMgr<ApplicationMgr>
    {
        #region implement

        protected override void InitThirdLibConfig()
        {
            // 设置帧率为60帧
            Application.targetFrameRate = 60;

            // 初始化DOTween
            DOTween.Init(false, true, LogBehaviour.ErrorsOnly);

            TMonoSingleton<SDKMgr>.S.Init();
        }

        private void InitSDK()
        {
            // Bugly 初始化
            TSingleton<BuglyMgr>.S.Init();

            // 初始化Facebook
            TSingleton<FacebookSocialAdapter>.S.Init();

            // 初始化DataAnalysis
            TMonoSingleton<DataAnalysisMgr>.S.Init();
            // 初始化Ads
            TSingleton<AdsMgr>.S.Init();
            // 初始化SocialMgr
            TSingleton<SocialMgr>.S.Init();
        }

        protected override void InitAppEnvironment()
        {
            // Turns off the device's idle screen timeout, so the display stays on while the app
            // runs.
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
        }

        /// <summary>
        /// Starting the game is handled by GameMgr.InitGameMgr.
        /// </summary>
        protected override void StartGame()
        {
            //启动游戏
            GameMgr.S.InitGameMgr();
        }
        #endregion
    }
}
