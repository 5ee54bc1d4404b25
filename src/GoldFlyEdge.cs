/*
 * A 2D trigger whose enter handler takes no action.
 */
using UnityEngine;
using Ixberex;

namespace SydaTia.Game
{
    public class GoldFlyEdge : MonoBehaviour
    {
        private void OnTriggerEnter2D(Collider2D collision)
        {
        }
    }
}
