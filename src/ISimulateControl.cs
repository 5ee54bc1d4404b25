/*
 * A base behaviour whose virtual StartSimulate does nothing unless a subclass overrides it.
 */
using UnityEngine;

namespace SydaTia.Game
{
    public class ISimulateControl : MonoBehaviour
    {
        public virtual void StartSimulate()
        {

        }
    }
}
