/*
 * Also runs in the editor. Setting bGenerate places every child once on a flat ring in the local
 * XZ plane, with a random scale and an optional random yaw, then clears the flag.
 */
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class RandomPoser : MonoBehaviour {
    public bool bGenerate;
    public bool bRotate = true;
    public float fRadius = 10;
    public float fInsideRadius;
    public float fSizeMin = 0.8f;
    public float fSizeMax = 1.2f;

    List<Transform> _childsTrs = new List<Transform>();

	void Start () {
		
	}
	
	void Update () {
        if( bGenerate)
        {
            _childsTrs.Clear();
            for( int i = 0;i < transform.childCount;i++)
            {
                _childsTrs.Add(transform.GetChild(i));
            }

            for( int i = 0;i < _childsTrs.Count;i++)
            {
                Vector2 nor = Random.insideUnitCircle * fRadius;
                // Pushes each point outward by fInsideRadius, so distances fall between
                // fInsideRadius and fInsideRadius + fRadius; for example, with inside radius 5 and
                // radius 10, a point 4 out lands 9 out.
                Vector2 nor2 = nor.normalized * (fInsideRadius + nor.magnitude);
                Vector3 pos = new Vector3(nor2.x, 0, nor2.y);
                _childsTrs[i].localPosition = pos;
                if(bRotate)
                _childsTrs[i].localRotation = Quaternion.Euler(new Vector3(0, Random.Range(-180, 180), 0));
                _childsTrs[i].localScale = Vector3.one * Random.Range(fSizeMin, fSizeMax);
            }
            bGenerate = false;
        }
	}
}
