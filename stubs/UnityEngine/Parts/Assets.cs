// Stand-in for the Unity engine: plain assets (Sprite, Material, Shader, AudioClip) and Rect.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [Serializable]
    public struct Rect
    {
        public float x;
        public float y;
        public float width;
        public float height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }

    public class Sprite : Object
    {
        [SerializeField]
        private Rect m_Rect = new Rect(0f, 0f, 0f, 0f);

        internal Sprite()
        {
        }

        public Rect rect
        {
            // This stub always returns a zero-sized rect, while Unity gives the sprite's area
            // within its texture.
            get { return m_Rect; }
        }
    }

    public class Shader : Object
    {
        private static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();

        internal Shader()
        {
        }

        // Every shader name is known here: one shared Shader per name.
        public static Shader Find(string name)
        {
            Shader shader;
            if (!s_Shaders.TryGetValue(name, out shader))
            {
                shader = new Shader();
                shader.name = name;
                s_Shaders[name] = shader;
            }
            return shader;
        }

        /// <summary>
        /// This stub always answers true, whereas Unity reports whether the shader can run on the
        /// current graphics hardware.
        /// </summary>
        public bool isSupported
        {
            get { return true; }
        }
    }

    public class Material : Object
    {
        [SerializeField]
        private Shader m_Shader;

        internal Material() : this(Shader.Find("Standard"))
        {
        }

        public Material(Shader shader)
        {
            m_Shader = shader;
            name = string.Empty;
        }

        public Material(Material source) : this(source.m_Shader)
        {
            name = source.name;
        }

        public Shader shader
        {
            get { return m_Shader; }
            set { m_Shader = value; }
        }
    }
}
