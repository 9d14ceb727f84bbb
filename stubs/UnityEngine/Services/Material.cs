// Stand-in for Unity's Material: a shader and the property values set on it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        [SerializeField] private Shader m_Shader;
        [SerializeField] private int m_RenderQueue = -1;
        [SerializeField] private Table<float> m_Floats = new Table<float>();
        [SerializeField] private Table<Color> m_Colors = new Table<Color>();
        [SerializeField] private Table<Texture> m_Textures = new Table<Texture>();
        [SerializeField] private Table<Vector2> m_Offsets = new Table<Vector2>();
        [SerializeField] private Table<Vector2> m_Scales = new Table<Vector2>();

        public Material(Shader shader)
        {
            m_Shader = shader;
        }

        public Material(Material source)
        {
            if (source == null) throw new ArgumentNullException(nameof(source));
            name = source.name;
            m_Shader = source.m_Shader;
            m_RenderQueue = source.m_RenderQueue;
            m_Floats = source.m_Floats.Copy();
            m_Colors = source.m_Colors.Copy();
            m_Textures = source.m_Textures.Copy();
            m_Offsets = source.m_Offsets.Copy();
            m_Scales = source.m_Scales.Copy();
        }
        /// <summary>
        /// Always "_Color" and "_MainTex" here, whereas Unity picks a shader property marked as the
        /// main colour or main texture first; values never set come from GetColor's fallback, not
        /// from the shader's defaults as in Unity.
        /// </summary>
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

        public void SetFloat(string name, float value) { m_Floats.Set(name, value); }
        public void SetColor(string name, Color value) { m_Colors.Set(name, value); }
        public Color GetColor(string name) { return m_Colors.Get(name, name == "_Color" ? Color.white : new Color(0f, 0f, 0f, 0f)); }
        public void SetTexture(string name, Texture value) { m_Textures.Set(name, value); }
        public Texture GetTexture(string name) { return m_Textures.Get(name, null); }
        public void SetTextureOffset(string name, Vector2 value) { m_Offsets.Set(name, value); }

        /// <summary>Property names and their values, in lists so that a copy of the material keeps them.</summary>
        [Serializable]
        private class Table<T>
        {
            public List<string> names = new List<string>();
            public List<T> values = new List<T>();

            public T Get(string name, T fallback)
            {
                int i = names.IndexOf(name);
                return i < 0 ? fallback : values[i];
            }

            public void Set(string name, T value)
            {
                if (name == null) throw new ArgumentNullException(nameof(name));
                int i = names.IndexOf(name);
                if (i < 0)
                {
                    names.Add(name);
                    values.Add(value);
                }
                else values[i] = value;
            }

            public Table<T> Copy()
            {
                var copy = new Table<T>();
                copy.names.AddRange(names);
                copy.values.AddRange(values);
                return copy;
            }
        }
    }
}
