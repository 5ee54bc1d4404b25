/*
 * Chooses the wheel id for each spin. Calls must come in order: the singleton init sets up the
 * collections and the player's wheel data, InitWheelIds loads every table row as a candidate, and
 * then GetRandamRewardId runs once per spin. Each spin is counted first, then wheels with a check
 * method may claim a guaranteed reward; if none does, an id is drawn by weighted random at the
 * player's weight level.
 */
using System.Collections.Generic;
using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>
    /// 管理转盘类
    /// 轮盘 分为 站街轮盘 和 结束得分轮盘
    /// </summary>
    [TMonoSingletonAttribute("GamePlay/WheelMgr")]
    public class WheelMgr : TMonoSingleton<WheelMgr>
    {
        private List<TDWheel> lstWheelIds;
        /// <summary>
        /// Each list holds two numbers, the start of a wheel's range (inclusive) and its end
        /// (exclusive), and is rebuilt on every draw.
        /// </summary>
        private Dictionary<int, List<int>> m_DicRandomWheel; // key: wheelId value: Minimum & Maximum

        private WheelData m_WheelData;
        private TDWheel m_RewardWheel;

        public override void OnSingletonInit()
        {
            base.OnSingletonInit();
            m_RewardWheel = null;
            m_WheelData = DataClassHandler<PlayerInfo>.data.wheelData;
            lstWheelIds = new List<TDWheel>();
            m_DicRandomWheel = new Dictionary<int, List<int>>();
        }

        // 初始化可获得的wheelId
        public void InitWheelIds()
        {
            // Clearing first means repeated calls do not duplicate candidates.
            lstWheelIds.Clear();
            for (int i = 0; i < TDWheelTable.count; i++)
            {
                lstWheelIds.Add(TDWheelTable.dataList[i]);
            }
        }

        // 判断金币轮盘
        public void CheckMaxCoinWheelCount(TDWheel tdWheel)
        {
            // Once the coin counter reaches rewardCount, this wheel grants no more guaranteed
            // rewards.
            if (m_WheelData.totalMaxCoinCount >= tdWheel.rewardCount)
            {
                return;
            }

            for (int i = 0; i < tdWheel.LstWheelCount.Count; i++)
            {
                // For example, with LstWheelCount [3, 7] and a counter at 0, spin 3 matches i = 0
                // and raises the counter to 1, and spin 7 then matches i = 1.
                if (m_WheelData.totalWheelCount == tdWheel.LstWheelCount[i]
                     && m_WheelData.totalMaxCoinCount < i + 1)
                {
                    m_RewardWheel = tdWheel;
                    m_WheelData.AddTotalMaxCoinCount();
                    break;
                }
            }
        }

        // 判断积分轮盘
        public void CheckMaxScoreWheelCount(TDWheel tdWheel)
        {
            if (m_WheelData.totalMaxScoreCount >= tdWheel.rewardCount)
            {
                return;
            }

            for (int i = 0; i < tdWheel.LstWheelCount.Count; i++)
            {
                if (m_WheelData.totalWheelCount == tdWheel.LstWheelCount[i]
                    && m_WheelData.totalMaxScoreCount < i + 1)
                {
                    m_RewardWheel = tdWheel;
                    m_WheelData.AddTotalMaxScoreCount();
                    break;
                }
            }
        }

        // 获取每个轮盘对应的概率 判断哪个轮盘是 必得轮盘
        public int GetRandamRewardId()
        {
            // The spin is counted before the checks, so the first spin compares as 1 if the count
            // starts at 0.
            m_WheelData.AddTotalWheelCount();
            m_RewardWheel = null;
            // If several wheels qualify on the same spin, the last one in the list wins, though
            // each still raises its own counter.
            GetAvaliableWheel();

            if (m_RewardWheel != null)
            {
                return m_RewardWheel.id;
            }
            int sum = 0;  // 总权重
            m_DicRandomWheel.Clear();
            // This level indexes every wheel's LstWheelWeights, so each list must have an entry at
            // that index.
            int level = DataClassHandler<PlayerInfo>.data.wheelData.weight;
            // 计算出 轮盘 对应的 权重值
            for (int i = 0; i < lstWheelIds.Count; i++)
            {
                List<int> lst = new List<int>();
                // 最小值和最大值
                if (i == 0)
                {
                    lst.Add(0);
                    // Since sum is still 0 here, both branches build the same range from sum to
                    // sum plus the weight.
                    lst.Add(sum + lstWheelIds[i].LstWheelWeights[level]);
                }
                else
                {
                    lst.Add(sum);
                    lst.Add(sum + lstWheelIds[i].LstWheelWeights[level]);
                }
                sum += lstWheelIds[i].LstWheelWeights[level];
                // Wheel ids must be unique, because Add rejects a key that is already present.
                m_DicRandomWheel.Add(lstWheelIds[i].id, lst);
            }
            // 随机抛出一个值给 轮盘
            int value = RandomHelper.Range(0, sum);
            // For example, weights 5, 0 and 15 give the ranges 0 to 5, 5 to 5 and 5 to 20, so a
            // value of 12 returns the third id, and a zero weight is never chosen.
            foreach (int wheelId in m_DicRandomWheel.Keys)
            {
                if (value >= m_DicRandomWheel[wheelId][0] && value < m_DicRandomWheel[wheelId][1])
                {
                    return wheelId;
                }
            }
            // Reached when no range holds the value, for example when the candidate list is empty.
            return 0;
        }

        // 获取当前可用的wheel
        private void GetAvaliableWheel()
        {
            for (int i = 0; i < lstWheelIds.Count; i++)
            {
                // Wheels with no check method take part only in the weighted draw.
                if (lstWheelIds[i].checkMethod == null || string.IsNullOrEmpty(lstWheelIds[i].checkMethod))
                {
                    continue;
                }
                // The method "0" checks against the coin counter and "1" against the score
                // counter; any other value is ignored.
                switch (lstWheelIds[i].checkMethod)
                {
                    case ("0"):
                        CheckMaxCoinWheelCount(lstWheelIds[i]);
                        break;
                    case ("1"):
                        CheckMaxScoreWheelCount(lstWheelIds[i]);
                        break;
                }
            }
        }
    }
}
