/*
 * Integer upgrade handler whose effect is valueFactor times the current item level plus initValue.
 * CalculateValue computes it and DoUpdateDisplayString copies it into both the plain and the
 * currency strings.
 */
using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>
    /// int型的属性提升
    /// </summary>
    public class IntUpgradeHandler : UpgradeHandler
    {
        protected int m_EffectValue;

        public int effectValue
        {
            get
            {
                return m_EffectValue;
            }
        }

        override protected void CalculateValue()
        {
            // No level shift here, unlike the float and BigInteger handlers: level 0 gives
            // initValue exactly.
            m_EffectValue = m_Data.valueFactor * m_Info.GetItemLevel () + m_Data.initValue;
        }

        override protected void DoUpdateDisplayString()
        {
            m_DisplayEffectValueCurrency = m_DisplayEffectValue = m_EffectValue.ToString();
        }
    }
}
