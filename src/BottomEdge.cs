/*
 * A simulation control holding a surface effector, whose StartSimulate override does nothing.
 */
using UnityEngine;

namespace SydaTia.Game
{
    public class BottomEdge : ISimulateControl
    {
        [SerializeField]
        SurfaceEffector2D m_SurfaceEffector2D;
        

        public override void StartSimulate()
        {
        }
    }
}
