/*
 * A simulation control holding references to an edge root and four edges; its StartSimulate
 * override does nothing.
 */
using UnityEngine;
using Ixberex;

namespace SydaTia.Game
{
    public class EdgeControl : ISimulateControl
    {
        [SerializeField]
        Transform m_EdgeRoot;
        [SerializeField]
        Transform m_LeftEdge;
        [SerializeField]
        Transform m_RightEdge;
        [SerializeField]
        Transform m_TopEdge;
        [SerializeField]
        Transform m_BottomEdge;

        public override void StartSimulate()
        {
        }
    }
}
