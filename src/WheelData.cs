/*
 * Saves the wheel's counters and spin chances. Chance starts at 3, and AddChance adds or spends
 * chances while broadcasting WheelChanceChanged. CheckWheelChance tops chance up to
 * Define.MIN_WHEEL_CHANCE once for each new day counted by PlayerInfo.GetPassDay.
 */
using UnityEngine;
using Ixberex;

namespace SydaTia.Game
{
    public class WheelData : DataDirtyHandler
    {
        public int totalWheelCount;
        public int totalMaxCoinCount;
        public int totalMaxScoreCount;
        public int coins;//history

        public int weight;
        public int chance = 3;
        /// <summary>
        /// -1 makes the first check, on day 0, count as a new day.
        /// </summary>
        public int passDay = -1;

        public WheelData()
        {
            totalWheelCount = 0;
            totalMaxCoinCount = 0;
            totalMaxScoreCount = 0;

            // PlayerInfo attaches the shared recorder only after construction.
            SetDataDirty();
        }

        public void AddTotalWheelCount()
        {
            totalWheelCount++;
            SetDataDirty();
        }

        public void AddTotalMaxCoinCount()
        {
            totalMaxCoinCount++;
            SetDataDirty();
        }

        public void AddTotalMaxScoreCount()
        {
            totalMaxScoreCount++;
            SetDataDirty();
        }

        public bool AddChance(int count)
        {
            // Spending more than is held is refused: chance 1 with count -2 returns false and
            // sends no event.
            if (count < 0 && chance + count < 0)
            {
                return false;
            }

            chance += count;

            if (chance < 0)
                chance = 0;

            SetDataDirty();
            TSingleton<EventSystem>.S.Send(EventID.WheelChanceChanged, count);

            return true;
        }

        public void SetWeight(int wei)
        {
            weight = wei;
            SetDataDirty();
        }
        public void AddGiftChance()
        {
            // The gift only raises chance to the minimum and never lowers a higher count.
            if (chance < Define.MIN_WHEEL_CHANCE)
            {
                chance = Define.MIN_WHEEL_CHANCE;
                SetDataDirty();
            }
        }

        public int GetGiftChance()
        {
            // Computes 10 minus chance: a chance of 3 gives 7, and a chance above 10 gives a
            // negative result.
            return 10 - chance;
        }

        public void CheckWheelChance()
        {
            if (DataClassHandler<PlayerInfo>.data.GetPassDay() > passDay)
            {
                // Because passDay is saved, the top-up happens at most once per calendar day since
                // the first start.
                passDay = DataClassHandler<PlayerInfo>.data.GetPassDay();
                SetDataDirty();
                AddGiftChance();
            }
        }
    }
}
