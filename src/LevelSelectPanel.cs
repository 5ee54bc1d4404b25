using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>
    /// This component has no behaviour of its own. Both callbacks are empty.
    /// </summary>
    public class LevelSelectPanel : MonoBehaviour {

    	// Use this for initialization
    	void Start () {
    		
    	}
    	
    	// Update is called once per frame
    	void Update () {
    		
    	}
    }
}
