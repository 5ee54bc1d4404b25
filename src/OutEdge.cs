/*
 * Sends the object of any 2D collider that enters this trigger back to the object pool.
 */
using UnityEngine;
using Ixberex;

namespace SydaTia.Game
{
    public class OutEdge : MonoBehaviour
    {
        private void OnTriggerEnter2D(Collider2D collision)
        {
            TMonoSingleton<GameObjectPoolMgr>.S.Recycle(collision.gameObject);
        }
    }
}
