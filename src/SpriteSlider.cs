/*
 * A bar that shows Value by scaling the front sprite on x and moving it along x.
 */
using UnityEngine;

public class SpriteSlider : MonoBehaviour
{

    [SerializeField]
    private Transform front;
    public float m_value = 0f;
    float scalex = 1f * 2.544111f;
    float scaley = 1f * 2.79082f;

    public float Value
    {
        get { return m_value; }
        set
        {
            // For example, a value of 0.5 gives half of scalex as the x scale and an x position of
            // -1.175; a value of 1 puts it at 0.
            m_value = value;
            front.localScale = new Vector3(m_value * scalex, (scaley));
            front.localPosition = new Vector3((1 - m_value) * -2.35f,0,0.1f);
        }
    }

    /// <summary>
    /// Reapplies m_value every frame, so edits made directly to the public field also show.
    /// </summary>
    void Update()
    {
        Value = m_value;
    }
}
