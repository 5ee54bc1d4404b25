/*
 * Holds the saved state of one upgrade item: id, level, timer strings and cooldown flags. Init
 * looks up its TDUpgradeItem row, computes the price and creates a handler through
 * UpgradeHandlerMgr. The price comes from TDNoteValueTable in three tiers by level and is
 * recalculated on Init and on each level change. Times are strings of seconds based on
 * Helper.GetCurrentTimeSecond. Init must run before GetHandler, AddItemLevel or SetAdStateTime,
 * which use m_Data or m_Handler.
 */
using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
    public class UpgradeInfo : IDataClass
    {
        public int m_ItemID;
        /// <summary>
        /// -1 means unset; Init turns it into 1 only for items whose row does not require
        /// unlocking.
        /// </summary>
        public int m_ItemLevel = -1;
        /// <summary>
        /// Set to 0 when the row's priceValueID is -1.
        /// </summary>
        private BigInteger m_Price = new BigInteger(1);

        public string ADStateOverTrick;

        private TDUpgradeItem m_Data;
        private string m_DisplayPriceValue;
        private string m_DisplayPriceValueCurrency;

        private UpgradeHandler m_Handler;

        public string CoolDownTime;
        public bool m_IsCoolDowning = true;
        public bool m_IsCoolDownOver = true;
        public bool m_IsUsing;
        public bool m_IsFirstTime = true;

        public UpgradeInfo()
        {
            SetDirtyRecorder(PlayerInfoMgr.dataDirtyRecorder);
        }

        public void Init(bool newPlayer)
        {
            m_Data = TDUpgradeItemTable.GetData(m_ItemID);

            if (m_Data == null)
            {
                Log.e("Invalid UpgradeItem:" + m_ItemID);
                return;
            }

            if (m_ItemLevel < 0 && !m_Data.requireUnlock)
                m_ItemLevel = 1;

            // The price is computed before the handler is created, and InitAsNewPlayer runs only
            // for freshly added items, before InitValue.
            CalculatePrice();

            m_Handler = UpgradeHandlerMgr.CreateItemHandler(m_Data.handler);
            m_Handler.SetInfo(m_Data, this);

            if (newPlayer)
                m_Handler.InitAsNewPlayer();

            m_Handler.InitValue();
        }
        public UpgradeHandler GetHandler()
        {
            return m_Handler;
        }

        public TDUpgradeItem GetData()
        {
            return m_Data;
        }

        public int GetItemID()
        {
            return m_ItemID;
        }

        public void SetItemID(int id)
        {
            m_ItemID = id;
            SetDataDirty();
        }

        public void AddItemLevel(int level)
        {
            m_ItemLevel += level;

            CalculatePrice();

            // Reading m_Data.key means Init must have found a row.
            TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("WeaponLevelUp", m_Data.key);

            SetDataDirty();
        }

        public int GetItemLevel()
        {
            return m_ItemLevel;
        }

        public BigInteger GetPrice()
        {
            return m_Price;
        }

        public void RefreshLevel()
        {
            m_ItemLevel = 1;
            SetDataDirty();
        }

        public string GetDisplayPriceValue(bool currency)
        {
            if (currency)
            {
                return m_DisplayPriceValueCurrency;
            }
            return m_DisplayPriceValue;
        }

        public string GetOverTimeTricks()
        {
            if (string.IsNullOrEmpty(ADStateOverTrick))
            {
                ADStateOverTrick = Helper.GetCurrentTimeSecond().ToString();
            }

            return ADStateOverTrick;
        }

        public void SetAdStateTime(long tricks)
        {
            long time = long.Parse(GetOverTimeTricks());

            // A stored end time still in the future, on a handler row with reqLevel, is extended;
            // otherwise timing restarts from now. With now 1000, stored 1050 and tricks 60, the
            // result is 1110 when extending and 1060 otherwise.
            if((time > Helper.GetCurrentTimeSecond()) && m_Handler.data.reqLevel)
            {
                time += tricks;
            }
            else
            {
                time = Helper.GetCurrentTimeSecond() + tricks;
            }

            ADStateOverTrick = time.ToString();

            SetDataDirty();
        }

        private void CalculatePrice()
        {
            if (m_Data == null)
            {
                m_Data = TDUpgradeItemTable.GetData(m_ItemID);
            }

            if (m_Data.priceValueID == -1)
            {
                m_Price = new BigInteger(0);
                return;
            }

            m_Price = 1;


            BigInteger divideValue = 1;

            // For levels above 50, the third value-group entries give price = A^(B+level) · C /
            // 10^(B+level), truncated by integer division. With A=11, B=0, C=100 this grows by
            // about 1.1 per level.
            if(GetItemLevel() > 50)
            {
                BigInteger NumberA = new BigInteger(TDNoteValueTable.GetData(m_Data.priceValueID).GetPriceAValueGroup()[2]);
                BigInteger NumberC = new BigInteger(TDNoteValueTable.GetData(m_Data.priceValueID).GetPriceCValueGroup()[2]);
                for (int i = 0; i < int.Parse(TDNoteValueTable.GetData(m_Data.priceValueID).GetPriceBValueGroup()[2]) + GetItemLevel(); i++)
                {
                    m_Price *= NumberA;
                }
                for (int i = 0; i < int.Parse(TDNoteValueTable.GetData(m_Data.priceValueID).GetPriceBValueGroup()[2]) + GetItemLevel(); i++)
                {
                    
                    divideValue *= 10;
                }

                m_Price = m_Price * NumberC / divideValue;
            }
            else if(GetItemLevel() > 20)
            {
                // For levels 21 to 50, the second entries give A · (level−B)^C: A=2, B=10, C=2 at
                // level 25 gives 2·15² = 450.
                BigInteger NumberA = new BigInteger(TDNoteValueTable.GetData(m_Data.priceValueID).GetPriceAValueGroup()[1]);
                BigInteger NumberB = new BigInteger(TDNoteValueTable.GetData(m_Data.priceValueID).GetPriceBValueGroup()[1]);
                BigInteger NumberC = new BigInteger(TDNoteValueTable.GetData(m_Data.priceValueID).GetPriceCValueGroup()[1]);
                for (int i = 0; i < NumberC; i++)
                {

                    m_Price *= (GetItemLevel() - NumberB);
                }

                m_Price = m_Price * NumberA;
            }
            else
            {
                // Levels up to 20, including -1, use the first entries linearly: A=5, B=3, C=2 at
                // level 4 gives 5·4+3+2 = 25.
                BigInteger NumberA = new BigInteger(TDNoteValueTable.GetData(m_Data.priceValueID).GetPriceAValueGroup()[0]);
                BigInteger NumberB = new BigInteger(TDNoteValueTable.GetData(m_Data.priceValueID).GetPriceBValueGroup()[0]);
                BigInteger NumberC = new BigInteger(TDNoteValueTable.GetData(m_Data.priceValueID).GetPriceCValueGroup()[0]);


                m_Price = (NumberA * m_ItemLevel + NumberB + NumberC);
            }
        }

        public void Reset()
        {
            m_ItemLevel = 1;
            SetDataDirty();
        }

        public void SetCoolDownTime(long time)
        {
            long t = long.Parse(GetOverTimeTricks());

            // The cooldown end is always now plus time, whatever end was stored before.
            t = Helper.GetCurrentTimeSecond() + time;

            CoolDownTime = t.ToString();

            SetDataDirty();
        }

        public string GetCoolDownTime()
        {
            // An empty value is replaced by the current time and stored in the field.
            if (string.IsNullOrEmpty(CoolDownTime))
            {
                CoolDownTime = Helper.GetCurrentTimeSecond().ToString();
            }

            return CoolDownTime;
        }

        public void SetCoolDownState(bool isusing, bool iscooldowning, bool iscooldownover)
        {
            m_IsUsing = isusing;
            m_IsCoolDowning = iscooldowning;
            m_IsCoolDownOver = iscooldownover;

            SetDataDirty();
        }

        /// <summary>
        /// Returns true only on the first call, then false from then on; both paths mark the data
        /// dirty.
        /// </summary>
        public bool IsFristEnter()
        {
            if (m_IsFirstTime)
            {
                m_IsFirstTime = false;
                SetDataDirty();
                return true;
            }

            SetDataDirty();
            return false;
        }

    }

}
