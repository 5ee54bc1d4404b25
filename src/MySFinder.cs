/*
 * On start, gives each renderer's material the shader Shader.Find returns for the same shader
 * name; a SpriteRenderer is also a Renderer, so it goes through both branches.
 */
using UnityEngine;

public class MySFinder : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        SpriteRenderer sr = this.GetComponent<SpriteRenderer>();
        if (sr != null)
        {
            sr.material.shader = Shader.Find(sr.material.shader.name);
        }
        Renderer re = this.GetComponent<Renderer>();
        if (re != null)
        {
            re.material.shader = Shader.Find(re.material.shader.name);
        }
    }

}
