/*
 * Singleton that measures elapsed time from a stored timestamp, in the units of
 * Helper.GetCurrentTimeSecond. The timestamp is taken at construction and replaced by
 * ResetLastTime, and GetTimeDifferenceValue returns the current time minus it.
 */
using UnityEngine;
using Ixberex;
using DG.Tweening;
namespace SydaTia.Game
{
    public class TimeControl : TMonoSingleton<TimeControl>
    {
        private long lasttime;
        private TimeControl()
        {
            lasttime = Helper.GetCurrentTimeSecond();
        }

        public long GetTimeDifferenceValue()
        {
            long lastDifferenceValue = (Ixberex.Helper.GetCurrentTimeSecond() - lasttime);
            return lastDifferenceValue;
        }
        public void ResetLastTime()
        {
            lasttime = Helper.GetCurrentTimeSecond();
        }

    }
}
