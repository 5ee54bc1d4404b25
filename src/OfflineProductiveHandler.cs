using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>
    /// 离线获取
    /// </summary>
    public class OfflineProductiveHandler : UpgradeHandler
	{  		    
	}
}
