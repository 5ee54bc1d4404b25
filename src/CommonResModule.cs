/*
 * Module whose awake hook runs a synchronous load through the shared ResHolder singleton's loader,
 * so the load has finished by the time OnComAwake returns.
 */
using UnityEngine;
using Ixberex;
using DG.Tweening;

namespace SydaTia.Game
{
    /// <summary>
    /// 主城里的公共内容加载，比如资源包里的音效，图片
    /// </summary>
    public class CommonResModule : AbstractModule
    {
        public CommonResModule()
        {
            
        }

        override protected void OnComAwake()
        {
            TSingleton<ResHolder>.S.loader.LoadSync();
        }



        private void HolderCommondAudio()
        {
            
        }
    }
}
