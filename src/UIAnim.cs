/*
 * Steps an Image through m_Sprites at speed frames per second; for example, speed 10 at 2.35 s
 * with 4 sprites gives 23 % 4 = 3.
 */
using UnityEngine;
using UnityEngine.UI;
public class UIAnim : MonoBehaviour {
    [SerializeField]
    private Sprite[] m_Sprites;
    [SerializeField]
    private Image m_Sprite;

    public float speed = 10f;

    void Update()
    {
        int index = (int)(Time.time * speed) % m_Sprites.Length;
        m_Sprite.sprite = m_Sprites[index];
    }
}
