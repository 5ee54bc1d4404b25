// Stand-in for the RootMotion plug-ins (PuppetMaster, FinalIK, demo scripts): plain components that
// keep the values the game sets; no ragdoll physics or IK solving is done.
using UnityEngine;

namespace RootMotion.Dynamics
{
    public class PuppetMaster : MonoBehaviour
    {
        public enum Mode
        {
            Active, Kinematic, Disabled
        }

        public enum State
        {
            Alive, Dead, Frozen
        }

        public Mode mode;
        public State state;
    }
}

namespace RootMotion.FinalIK
{
    // The game only switches the grounder on and off (Behaviour.enabled).
    public class Grounder : MonoBehaviour
    {
    }
}

namespace RootMotion.Demos
{
    public class PuppetScaling : MonoBehaviour
    {
        public float muscleScale = 1f;
    }
}
