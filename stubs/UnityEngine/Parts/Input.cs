// Stand-in for the Unity engine: Input (keys pressed by the host) and KeyCode.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Tab = 9,
        Return = 13,
        Escape = 27,
        Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276,
        Menu = 319,
        Mouse0 = 323,
        Mouse1 = 324,
        Mouse2 = 325
    }

    public static class Input
    {
        private static readonly HashSet<KeyCode> s_Down = new HashSet<KeyCode>();

        // A press is a tap: down during the next frame.
        public static bool GetKeyDown(KeyCode key)
        {
            return s_Down.Contains(key);
        }

        // Stand-in only: the host presses a key.
        public static void PressKey(KeyCode key)
        {
            s_Down.Add(key);
        }

        // Called by the frame loop at the end of each frame.
        internal static void EndFrame()
        {
            s_Down.Clear();
        }
    }
}
