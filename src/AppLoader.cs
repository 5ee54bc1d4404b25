/*
 * Creates the ApplicationMgr singleton on Awake and logs its type, then destroys its own
 * GameObject on Start.
 */
using UnityEngine;
using Ixberex;

namespace SydaTia.Game
{
    public class AppLoader : MonoBehaviour
    {

        void Awake()
        {
            Log.i("Init[{0}]", TMonoSingleton<ApplicationMgr>.S.GetType().Name);
        }

        void Start()
        {
            Destroy(gameObject);
        }
    }
}
