using System;
using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>
    /// 初始化外部环境
    /// </summary>
    public class InitEnvironmentNode : ExecuteNode
    {
        public override void OnBegin()
        {
            Log.i("ExecuteNode:" + this.GetType().Name);

            TMonoSingleton<ResMgr>.S.InitResMgr();

            // 加载配置数据
            AppConfig.S.InitAppConfig();
            RandomHelper.seed = (int)DateTime.Now.Ticks;

#if !PRODUCTION
            if (AppConfig.S.dumpToFile)
            {
            }
#endif

            isFinish = true;
        }
    }
}
