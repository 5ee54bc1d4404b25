// Stand-in for the Unity engine: Camera, renderers and RenderSettings (values only; nothing is drawn).
namespace UnityEngine.Rendering
{
    public enum AmbientMode
    {
        Skybox = 0,
        Trilight = 1,
        Flat = 3,
        Custom = 4
    }
}

namespace UnityEngine
{
    using UnityEngine.Rendering;

    public class Camera : Behaviour
    {
        [SerializeField]
        private float m_OrthographicSize = 5f;

        public float orthographicSize
        {
            get { return m_OrthographicSize; }
            set { m_OrthographicSize = value; }
        }
    }

    public class Renderer : Component
    {
        [SerializeField]
        private Material m_Material;

        // Unity gives each renderer its own instance of the material on first use.
        public Material material
        {
            // A material set beforehand comes back as is, not copied, unlike Unity, which
            // instances it on first read.
            get { return m_Material ?? (m_Material = new Material(Shader.Find(DefaultShader))); }
            set { m_Material = value; }
        }

        internal virtual string DefaultShader
        {
            get { return "Standard"; }
        }
    }

    public class SpriteRenderer : Renderer
    {
        [SerializeField]
        private Sprite m_Sprite;

        public Sprite sprite
        {
            get { return m_Sprite; }
            set { m_Sprite = value; }
        }

        internal override string DefaultShader
        {
            get { return "Sprites/Default"; }
        }
    }

    public static class RenderSettings
    {
        public static AmbientMode ambientMode { get; set; } = AmbientMode.Skybox;
        public static Color ambientSkyColor { get; set; } = new Color(0.212f, 0.227f, 0.259f);
        public static Color ambientEquatorColor { get; set; } = new Color(0.114f, 0.125f, 0.133f);
        public static Color ambientGroundColor { get; set; } = new Color(0.047f, 0.043f, 0.035f);
    }
}
