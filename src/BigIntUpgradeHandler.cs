/*
 * Computes an upgrade's effect as a BigInteger from the item level in m_Info and the item's row in
 * TDNoteValueTable. The formula has three tiers, linear, polynomial and exponential, and the level
 * picks the tier. CalculateValue, which the base handler calls before refreshing display strings,
 * stores the result in m_EffectValue, and the effectValue getter recomputes it whenever the cached
 * value is zero. GetUpgradeEffect reports the gain from one more level as the difference between
 * two evaluations of the same formula.
 */
using UnityEngine;
using Ixberex;

namespace SydaTia.Game
{
    public class BigIntUpgradeHandler : UpgradeHandler
    {
        protected BigInteger m_EffectValue;

        public BigInteger effectValue
        {
            get
            {
                // Zero doubles as the not-yet-computed marker, so an item whose effect really is
                // zero (shifted level at or below the first tier start) is recomputed on every
                // read.
                if (m_EffectValue == 0)
                {
                    CalculateEffectValue();
                }

                return m_EffectValue;
            }
        }

        override protected void CalculateValue()
        {
            CalculateEffectValue();
        }

        protected void CalculateEffectValue()
        {
            m_EffectValue = GetEffctValueByLevel(m_Info.GetItemLevel());
        }


        /// <summary>
        /// 根据等级计算价格
        /// </summary>
        /// <param name="level"></param>
        protected BigInteger GetEffctValueByLevel(int level)
        {
            BigInteger value = 1;
            BigInteger divideValue = 1;
            // Shifts the level to zero-based and clamps negatives to 0, so unless valueID is -1,
            // item level 1 lands in the zero branch at the end.
            level--;
            if (level < 0)
            {
                level = 0;
            }

            //每个道具升级前期的不同加成模式点数，直接写死
            int A_StartLevel = 0;
            // Tier starts on the shifted level: above 0 linear, above 20 polynomial, above 50
            // exponential; the item with id 0 uses 50 and 100 for the later tiers instead.
            int B_StartLevel = 20;
            int C_StartLevel = 50;
            if(m_Data.id == 0)//如果是研磨机那么前期是加法，初始是0
            {
                A_StartLevel = 0;
                B_StartLevel = 50;
                C_StartLevel = 100;
            }

            //特殊的没有指数部分的道具，比如飞升第一页可以直接返回
            if(m_Data.valueID == -1)
            {
                // valueID -1 marks an item with no value row, and its effect is fixed at 1 for
                // every level.
                return value;
            }

            if (level > C_StartLevel)
            {
                //指数

                BigInteger PriceA = new BigInteger(TDNoteValueTable.GetData(m_Data.valueID).GetPriceAValueGroup()[2]);
                BigInteger PriceC = new BigInteger(TDNoteValueTable.GetData(m_Data.valueID).GetPriceCValueGroup()[2]);
                // Raises A to the power (B + level) by repeated multiplication, where B is parsed
                // as an integer from the third column group.
                for(int i = 0; i < int.Parse(TDNoteValueTable.GetData(m_Data.valueID).GetPriceBValueGroup()[2]) + level; i++)
                {
                    value *= PriceA;////总数乘上A
                }
                for(int i = 0; i < int.Parse(TDNoteValueTable.GetData(m_Data.valueID).GetPriceBValueGroup()[2]) + level; i++)
                {
                    // Builds 10 to the same power, so the result is C times (A/10)^(B+level); e.g.
                    // A=11, B=0, level 51 gives C·11^51/10^51, about C·1.1^51.
                    divideValue *= 10;//B的等级次方数
                }
                // C is multiplied in before the single BigInteger division, which truncates toward
                // zero, so precision is lost only once.
                value = (value * PriceC) / divideValue; //乘上除数的C
            }
            else if (level > B_StartLevel)
            {
                //乘法
                BigInteger PriceA = new BigInteger(TDNoteValueTable.GetData(m_Data.valueID).GetPriceAValueGroup()[1]);
                BigInteger PriceB = new BigInteger(TDNoteValueTable.GetData(m_Data.valueID).GetPriceBValueGroup()[1]);
                BigInteger PriceC = new BigInteger(TDNoteValueTable.GetData(m_Data.valueID).GetPriceCValueGroup()[1]);
                // Multiplies by (level + B) C times, giving A·(level+B)^C; e.g. A=2, B=1, C=2 at
                // shifted level 30 gives 2·31² = 1922.
                for(int i = 0; i < PriceC; i++)
                {
                    value *= (level + PriceB); //等级对b做加法次数
                }
                value *= PriceA;
            }
            else if (level > A_StartLevel)
            {
                //加法
                BigInteger PriceA = new BigInteger(TDNoteValueTable.GetData(m_Data.valueID).GetPriceAValueGroup()[0]);
                BigInteger PriceB = new BigInteger(TDNoteValueTable.GetData(m_Data.valueID).GetPriceBValueGroup()[0]);
                BigInteger PriceC = new BigInteger(TDNoteValueTable.GetData(m_Data.valueID).GetPriceCValueGroup()[0]);
                // Linear tier: e.g. A=3, B=5, C=2 at shifted level 4 gives 3·4+5+2 = 19.
                value = PriceA * level + PriceB + PriceC; //ab为初始值
            }
            else
            {
                value = 0;
            }

            return value;
        }

        /// <summary>
        /// 获取升级后的加成值？
        /// </summary>
        /// <returns></returns>
        public override string GetUpgradeEffect()
        {
            // Evaluates the formula at the current level and one above and returns the difference
            // as text; when the next level crosses a tier start the step can jump sharply.
            return (GetEffctValueByLevel(m_Info.GetItemLevel() + 1) - GetEffctValueByLevel(m_Info.GetItemLevel())).ToString();
        } 
    } 
}
