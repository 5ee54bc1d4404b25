/*
 * Wraps float multipliers that notify listeners through On_ValueUpdateEvent after every add or
 * set, and holds five shared ones, all starting at 1, in a singleton.
 */
using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
    public class MultipleValueWrap
    {
        protected float m_MultipleValue;

        /// <summary>
        /// Fires once after each change; reading value never fires it.
        /// </summary>
        public System.Action On_ValueUpdateEvent;

        public MultipleValueWrap(float multipleValue)
        {
            m_MultipleValue = multipleValue;
        }

        public float value
        {
            get { return m_MultipleValue; }
        }

        protected void FireValueUpdateEvent()
        {
            if (On_ValueUpdateEvent != null)
            {
                On_ValueUpdateEvent();
            }
        }

        public void AddMultipleValue(float value)
        {
            // Adding accumulates: starting at 1, adding 0.5 twice gives 2, with one event per
            // call.
            m_MultipleValue += value;
            FireValueUpdateEvent();
        }

        public void SetMultipleValue(float value)
        {
            m_MultipleValue = value;
            FireValueUpdateEvent();
        }
    }


    public class SimulationValueControl : TSingleton<SimulationValueControl>
    {
        public MultipleValueWrap starPrice = new MultipleValueWrap(1);
        public MultipleValueWrap BultgangValue = new MultipleValueWrap(1);
        public MultipleValueWrap hammerSpeed = new MultipleValueWrap(1);
        public MultipleValueWrap tapMultiple = new MultipleValueWrap(1);
        public MultipleValueWrap noteSpeed = new MultipleValueWrap(1);
    }
}
