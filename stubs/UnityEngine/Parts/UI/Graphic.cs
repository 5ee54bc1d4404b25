// Stand-in for the Unity engine: UI Graphic, MaskableGraphic, Text and Image (nothing is drawn).
using System;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : MonoBehaviour
    {
        private static Material s_DefaultMaterial;

        [SerializeField]
        private Color m_Color = Color.white;
        [SerializeField]
        private Material m_Material;

        private static Material defaultGraphicMaterial
        {
            get { return s_DefaultMaterial ?? (s_DefaultMaterial = new Material(Shader.Find("UI/Default"))); }
        }

        public virtual Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }

        public virtual Material material
        {
            get { return m_Material != null ? m_Material : defaultGraphicMaterial; }
            set { m_Material = value; }
        }

        public RectTransform rectTransform
        {
            get { return transform as RectTransform; }
        }
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    public class Text : MaskableGraphic
    {
        [SerializeField]
        private string m_Text = string.Empty;
        [SerializeField]
        private int m_FontSize = 14;

        public virtual string text
        {
            get { return m_Text; }
            set { m_Text = value ?? string.Empty; }
        }

        // Width of the longest line: half an em per character, a full em for wide (CJK) ones.
        public virtual float preferredWidth
        {
            get
            {
                float widest = 0f;
                // Unity lays the text out with its font to get this width; this stub only counts
                // characters, so font, style and rich-text tags change nothing.
                foreach (string line in m_Text.Split('\n'))
                {
                    float width = 0f;
                    foreach (char c in line)
                    {
                        width += m_FontSize * (c >= 0x2E80 ? 1f : 0.5f);
                    }
                    widest = Math.Max(widest, width);
                }
                return widest;
            }
        }
    }

    public class Image : MaskableGraphic
    {
        [SerializeField]
        private Sprite m_Sprite;
        [SerializeField]
        private float m_FillAmount = 1f;

        public Sprite sprite
        {
            get { return m_Sprite; }
            set { m_Sprite = value; }
        }

        public float fillAmount
        {
            get { return m_FillAmount; }
            set { m_FillAmount = Mathf.Clamp01(value); }
        }

        public virtual float preferredWidth
        {
            get { return m_Sprite == null ? 0f : m_Sprite.rect.width; }
        }
    }
}
