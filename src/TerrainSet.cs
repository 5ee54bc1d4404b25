using UnityEngine;
using DG.Tweening;
using Ixberex;

public class TerrainSet : MonoBehaviour
{
    
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
