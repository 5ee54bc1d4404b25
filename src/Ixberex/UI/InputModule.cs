using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// Sends the back key (Escape) to the open panels, topmost first.
    /// </summary>
    public class InputModule : AbstractModule
    {
        protected override void OnComUpdate(float dt)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                TMonoSingleton<UIMgr>.S.OnBackKeyDown();
            }
        }
    }
}
