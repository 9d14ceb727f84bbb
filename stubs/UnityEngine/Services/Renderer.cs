// Stand-in for Unity's Renderer: draws nothing, but keeps whether it is enabled and its materials (`material` copies the shared one on first use).
using System;
using UnityEngine.Rendering;

namespace UnityEngine
{
    public class Renderer : Component
    {
        [SerializeField] private bool m_Enabled = true;
        [SerializeField] private Material[] m_Materials = new Material[0];
        [SerializeField] private ShadowCastingMode m_CastShadows = ShadowCastingMode.On;
        [SerializeField] private bool m_ReceiveShadows = true;
        [SerializeField] private int m_SortingOrder;
        [NonSerialized] private bool[] instanced = new bool[0];

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

        public Material sharedMaterial
        {
            get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
            set
            {
                if (m_Materials.Length == 0) m_Materials = new Material[1];
                m_Materials[0] = value;
                Instanced()[0] = false;
            }
        }

        public Material material
        {
            get { return m_Materials.Length > 0 ? InstanceAt(0) : null; }
            set
            {
                sharedMaterial = value;
                Instanced()[0] = true;
            }
        }

        private Material InstanceAt(int i)
        {
            bool[] flags = Instanced();
            if (!flags[i] && m_Materials[i] != null)
            {
                var copy = new Material(m_Materials[i]);
                copy.name = m_Materials[i].name + " (Instance)";
                m_Materials[i] = copy;
            }
            flags[i] = true;
            return m_Materials[i];
        }

        private bool[] Instanced()
        {
            if (instanced == null || instanced.Length != m_Materials.Length)
            {
                var flags = new bool[m_Materials.Length];
                if (instanced != null) Array.Copy(instanced, flags, Math.Min(instanced.Length, flags.Length));
                instanced = flags;
            }
            return instanced;
        }
    }
}
