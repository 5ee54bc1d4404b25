/*
 * Base class for one upgrade item. SetInfo binds the static table row and the player's level info,
 * then InitValue computes the value, refreshes the display strings and runs the init hook. Entry
 * points for clicks, ads, purchases, daily gifts and rebirth run the OnProcessClickAction gate,
 * change the level, or both. Those that refresh always call CalculateValue, UpdateDisplayString
 * and FireValueUpdateEvent in that order, so listeners read fresh values. Subclasses override the
 * protected virtual hooks, and listeners subscribe to the public Action fields.
 */
using UnityEngine;
using Ixberex;
using System;


namespace SydaTia.Game
{
    public class UpgradeHandler
    {
        #region 事件

        /// <summary>
        /// Listener hooks; each Fire method below invokes its delegate only when one is subscribed.
        /// </summary>
        public Action On_ActionStateUpdateEvent;
        public Action On_ValueUpdateEvent;
        public Action On_PriceUpdateEvent;
        public Action<int> On_SkillTimeTickEvent;

        #endregion

        protected TDUpgradeItem m_Data;
        protected UpgradeInfo m_Info;

        //升级的描述文字
        protected string m_DisplayEffectValue;
        /// <summary>
        /// Subclasses fill both in DoUpdateDisplayString; GetDisplayEffectValue returns the
        /// currency form when asked.
        /// </summary>
        protected string m_DisplayEffectValueCurrency;

        public UpgradeHandler()
        {

        }

        public TDUpgradeItem data
        {
            get
            {
                return m_Data;
            }
        }

        public UpgradeInfo info
        {
            get
            {
                return m_Info;
            }
        }

        public void FireActionStateUpdateEvent()
        {
            if(On_ActionStateUpdateEvent != null)
            {
                On_ActionStateUpdateEvent();
            }
        }

        public void FireValueUpdateEvent()
        {
            if(On_ValueUpdateEvent != null)
            {
                On_ValueUpdateEvent();
            }
        }

        public void FirePriceUpdateEvent()
        {
            if(On_PriceUpdateEvent != null)
            {
                On_PriceUpdateEvent();
            }
        }

        public void FireSkillTimeTickEvent(int tick)
        {
            if(On_SkillTimeTickEvent != null)
            {
                On_SkillTimeTickEvent(tick);
            }
        }

        public string GetDisplayEffectValue(bool currency)
        {
            if(currency)
            {
                return m_DisplayEffectValueCurrency;
            }
            return m_DisplayEffectValue;
        }

        /// <summary>
        /// Must run before InitValue or any action, since CalculateValue and isMaxLevel read
        /// through both fields.
        /// </summary>
        public void SetInfo(TDUpgradeItem data, UpgradeInfo info)
        {
            m_Data = data;
            m_Info = info;
        }

        virtual public bool isActionAble
        {
            get
            {
                return true;
            }
        }

        virtual public bool isMaxLevel
        {
            get
            {
                // A maxLevel of zero or less means no limit; otherwise e.g. maxLevel 10 counts as
                // reached at level 10 or above.
                if (m_Data.maxLevel <= 0)
                {
                    return false;
                }

                return m_Info.GetItemLevel() >= m_Data.maxLevel;
            }
        }

        virtual public void InitAsNewPlayer()
        {
        }

        void OnAdShowResult(bool isShowSuccess, bool isRewardSuccess, string rewardID)
        {
            // Rewarded-ad callback: the level rises only when the ad both showed and granted its
            // reward.
            if(isShowSuccess && isRewardSuccess)
            {
                m_Info.AddItemLevel(1);
                CalculateValue();
                UpdateDisplayString();
                FireValueUpdateEvent();
            }
        }

        public void InitValue()
        {
            CalculateValue();
            UpdateDisplayString();
            OnHandlerInit();
        }

        public void ProcessClickAction()
        {
            // Blocked items and items already at max level return before the gate runs.
            if(!isActionAble || isMaxLevel)
            {
                return;
            }

            if (OnProcessClickAction())
            {

                // For items with requireUnlock set, a passing gate adds no level, but the value is
                // still recomputed and listeners notified.
                if (data.requireUnlock)
                {
                }
                else
                {
                    //记录上次产品的信息
                    TSingleton<UpgradeHandlerMgr>.S.SetLastUpGradeItem(m_Info);
                    // The item is recorded before the level rises, letting UpgradeHandlerMgr count
                    // repeated upgrades of this same info.
                    m_Info.AddItemLevel(1);
                }

                


                // Recompute, reformat, then notify, so listeners reading display strings in
                // FireValueUpdateEvent see the new level.
                CalculateValue();
                UpdateDisplayString();
                FireValueUpdateEvent();
            }
        }

        /// <summary>
        /// 飞升升满级的时候使用
        /// </summary>
        public void OnRebornSucess()
        {
            // Adds three levels without recomputing, reformatting or firing events; the cached
            // value stays stale until the next refreshing call.
            m_Info.AddItemLevel(3);
        }

        public void ProcessClickDailyGiftAction()
        {
            // Runs only the gate and the refresh, with no max-level check and no level increase.
            if (OnProcessClickAction())
            {
                CalculateValue();
                UpdateDisplayString();
                FireValueUpdateEvent();
            }
        }

        public void ProcessPurchaseAction()
        {
            if(!isActionAble)
            {
                return;
            }

            // Notifies action-state and value listeners but neither changes the level nor
            // recomputes the value.
            if (OnProcessClickAction())
            {
                FireActionStateUpdateEvent();
                FireValueUpdateEvent();
            }
        }

        public void ProcessClickAction(bool force)
        {
            // This overload skips the isActionAble and max-level checks and does not record the
            // last-upgraded item; the gate alone decides.
            if (OnProcessClickAction())
            {
                m_Info.AddItemLevel(1);

                CalculateValue();
                UpdateDisplayString();
                FireValueUpdateEvent();
            }
        }

        public void ProcessClickAction(bool force,bool isskill)
        {
            // Level-up with no gate and no checks at all.
            m_Info.AddItemLevel(1);

            CalculateValue();
            UpdateDisplayString();
            FireValueUpdateEvent();
        }

        public virtual void ProcessClickFreeAction()
        {
            // Shows a rewarded ad; OnAdShowResult applies the level-up when the callback reports
            // success.
            AdDisplayer.Builder()
                .SetPlacementID("ShopReward")
                .SetOnAdShowResultCallback(OnAdShowResult)
                .Show("FreeLevelUp");
        }

        public virtual void ProcessClickFreeTurntableAction()
        {

        }

        public virtual void ProcessDiamondPurchaseTurntableAction()
        {
            
        }

        public virtual string GetUpgradeEffect()
        {
            return string.Empty;
        }

        protected void UpdateDisplayString()
        {
            DoUpdateDisplayString();
        }

        virtual protected void CalculateValue()
        {

        }

        /// <summary>
        /// 点击时，如果true则进行onCalculateValue
        /// </summary>
        /// <returns></returns>
        virtual protected bool OnProcessClickAction()
        {
            // The default gate allows every action.
            return true;
        }

        virtual protected void DoUpdateDisplayString()
        {

        }

        virtual protected void OnHandlerInit()
        {

        }
    }
}
