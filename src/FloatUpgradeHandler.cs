/*
 * Float-valued upgrade handler. CalculateValue stores the linear formula A·level+B+C from the
 * first column group of the item's TDNoteValueTable row. DoUpdateDisplayString then formats that
 * cached value into both display strings, and UpdateDisplayStringAndCalculateValue runs the two in
 * the required order. GetUpgradeEffect gives the gain of one more level.
 */
using System.Globalization;
using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>
    /// float型的属性提升
    /// </summary>
    public class FloatUpgradeHandler : UpgradeHandler
    {
        protected float m_EffectValue;

        public float effectValue
        {
            get
            {
                return m_EffectValue;
            }
        }

        override protected void CalculateValue()
        {
            m_EffectValue = GetEffectValueByLevel(m_Info.GetItemLevel());
        }

        public void UpdateDisplayStringAndCalculateValue()
        {
            // Must come before the display update, which only formats the cached m_EffectValue.
            CalculateValue();
            DoUpdateDisplayString();
        }

        public override string GetUpgradeEffect()
        {
            // Because of the floor below, item levels 0 and 1 both yield a difference of 0; from
            // level 2 on the step equals A.
            return (GetEffectValueByLevel(m_Info.GetItemLevel() + 1) - GetEffectValueByLevel(m_Info.GetItemLevel())).ToString();
        }

        protected float GetEffectValueByLevel(int level)
        {
            level--;
            // The level is shifted down by one but floored at 1, so item levels 0, 1 and 2
            // evaluate the same; e.g. A=0.5, B=1, C=0 gives 1.5 for each.
            if (level <= 0)
            {
                level = 1;
            }

            //特殊的没有指数部分的道具，比如飞升第一页可以直接返回
            if (m_Data.valueID == -1)
            {
                return 1f;
            }

            // Invariant culture makes a decimal point parse the same on devices whose locale uses
            // a comma.
            float PriceA = float.Parse(TDNoteValueTable.GetData(m_Data.valueID).GetPriceAValueGroup()[0], CultureInfo.InvariantCulture);
            float PriceB = float.Parse(TDNoteValueTable.GetData(m_Data.valueID).GetPriceBValueGroup()[0], CultureInfo.InvariantCulture);
            float PriceC = float.Parse(TDNoteValueTable.GetData(m_Data.valueID).GetPriceCValueGroup()[0], CultureInfo.InvariantCulture);
            float value = PriceA * level + PriceB + PriceC;
            return value;
        }

        override protected void DoUpdateDisplayString()
        {
            m_DisplayEffectValueCurrency = m_DisplayEffectValue = m_EffectValue.ToString();
        }
    }
}
