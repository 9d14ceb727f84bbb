// Stand-in for Unity's UI.Graphic: the base of visible UI elements, with a colour and a material.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [DisallowMultipleComponent]
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        private static Material defaultMaterial;

        [SerializeField] private Material m_Material;
        [SerializeField] private Color m_Color = Color.white;
        [SerializeField] private bool m_RaycastTarget = true;

        public static Material defaultGraphicMaterial
        {
            get
            {
                if (defaultMaterial == null)
                {
                    defaultMaterial = new Material(Shader.Find("UI/Default"));
                    defaultMaterial.name = "Default UI Material";
                }
                return defaultMaterial;
            }
        }

        public virtual Color color { get { return m_Color; } set { m_Color = value; } }

        /// <summary>The material set on this graphic, or the shared default UI material.</summary>
        public virtual Material material
        {
            get { return m_Material != null ? m_Material : defaultGraphicMaterial; }
            set { m_Material = value; }
        }

        public virtual Texture mainTexture { get { return Texture2D.whiteTexture; } }
        public RectTransform rectTransform { get { return transform as RectTransform; } }

        /// <summary>Sets the alpha at once (no fading here).</summary>
        public virtual void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            Color c = color;
            c.a = alpha;
            color = c;
        }
    }
}
