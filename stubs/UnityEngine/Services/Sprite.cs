// Stand-in for Unity's Sprite: a rectangle of a texture with a pivot.
using System;

namespace UnityEngine
{
    public class Sprite : Object
    {
        [SerializeField] private Texture2D m_Texture;
        [SerializeField] private Rect m_Rect;
        [SerializeField] private Vector2 m_Pivot;
        [SerializeField] private float m_PixelsPerUnit = 100f;

        public Texture2D texture { get { return m_Texture; } }
        public Rect rect { get { return m_Rect; } }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { m_Texture = texture, m_Rect = rect, m_Pivot = pivot };
        }
    }
}
