/*
 * Is the static access point for the PlayerInfo save: the constructor loads the data and enables
 * autosave. AddGems checks gem spending and broadcasts the result, and dataDirtyRecorder is the
 * one recorder every data class registers with.
 */
using UnityEngine;
using Ixberex;

namespace SydaTia.Game
{
    /// <summary>
    /// player data manager
    /// </summary>
    public class PlayerInfoMgr : DataClassHandler<PlayerInfo>
    {
        public PlayerInfoMgr()
        {
            PlayerInfoMgr.Load();
            EnableAutoSave();
        }

        public static BigInteger playerGems
        {
            get { return DataClassHandler<PlayerInfo>.m_Data.GetGems(); }
        }

        public static bool AddGems(BigInteger count)
        {
            // A spend larger than the balance is refused with MoneyNotEnough: a balance of 5 and
            // count -8 returns false and changes nothing.
            if (count < 0 && playerGems + count < 0)
            {
                TSingleton<EventSystem>.S.Send(EventID.MoneyNotEnough, 1);
                return false;
            }

            DataClassHandler<PlayerInfo>.m_Data.AddGemCount(count);
            // On success OnGemAdd carries the signed amount as a string.
            TSingleton<EventSystem>.S.Send(EventID.OnGemAdd, count.ToString());
            return true;
        }

        public static DataDirtyRecorder dataDirtyRecorder = new DataDirtyRecorder();

    }
}
