/*
 * Starts every ISimulateControl found under this object. The list is gathered on the first call
 * and reused afterwards, so children added later are not included.
 */
using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
    public class SimulationMgr : TMonoSingleton<SimulationMgr>
    {
        ISimulateControl[] m_SimulateControlList;

        public void StartSimulate()
        {
            if (m_SimulateControlList == null)
            {
                m_SimulateControlList = GetComponentsInChildren<ISimulateControl>();
            }

            for (int i = 0; i < m_SimulateControlList.Length; i++)
            {
                m_SimulateControlList[i].StartSimulate();
            }
        }
    }
}
