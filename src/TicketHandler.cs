/*
 * Opens the reward panel on top with the granted amount and ignores the extra parameters.
 */
using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
    public class TicketHandler : IBaseHandler
    {
        public void handler(int amount, params object[] param)
        {
            TMonoSingleton<UIMgr>.S.OpenTopPanel(UIID.RewardPanel, null, amount);
        }
    }
}
