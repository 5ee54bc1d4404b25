/*
 * Returns a random direction in the XY plane with each component in [-1, 1], replacing the exact
 * zero case with (1, 1, 0).
 */
using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
    public class RandomDirControl : TSingleton<RandomDirControl>
    {
        public Vector3 GetRandomDir()
        {
            float x = RandomHelper.Range(-1f, 1f);
            float y = RandomHelper.Range(-1f, 1f);
            if (x == 0 && y == 0)
                x = y = 1;
            Vector3 dir = new Vector3(x, y, 0);
            return dir;
        }
    }
}
