using System.Collections.Generic;
using UnityEngine;

namespace CraftingDead
{
    /// <summary>
    /// Cuts textures and sprites for blocks out of the atlas of the selected texture pack. The
    /// art here is blank placeholders, one per atlas rect, made once and kept.
    /// </summary>
    public class CSpriteCache : CMonoBehaviour
    {
        /// <summary>
        /// Pixels along a side of the atlas (16 tiles of 32).
        /// </summary>
        private const int atlasSize = 512;

        private CTexturePackManager.ETexturePack texturePack;
        private readonly Dictionary<Rect, Texture> textures = new Dictionary<Rect, Texture>();
        private readonly Dictionary<Rect, Texture> icons = new Dictionary<Rect, Texture>();
        private readonly Dictionary<Rect, Sprite> sprites = new Dictionary<Rect, Sprite>();

        /// <summary>
        /// A new pack drops what was cut from the old one.
        /// </summary>
        public void SetTexturePack(CTexturePackManager.ETexturePack pTexturePack)
        {
            texturePack = pTexturePack;
            textures.Clear();
            icons.Clear();
            sprites.Clear();
        }

        /// <summary>
        /// The part pUVRect of the atlas (UV units); pIcon takes it from the icon atlas.
        /// </summary>
        public Texture GetTexture(Rect pUVRect, bool pIcon)
        {
            Dictionary<Rect, Texture> cache = pIcon ? icons : textures;
            Texture texture;
            if (!cache.TryGetValue(pUVRect, out texture))
            {
                texture = Cut(pUVRect);
                cache[pUVRect] = texture;
            }
            return texture;
        }

        public Sprite GetSprite(Rect pUVRect)
        {
            Sprite sprite;
            if (!sprites.TryGetValue(pUVRect, out sprite))
            {
                Texture2D texture = Cut(pUVRect);
                sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
                sprite.name = texture.name;
                sprites[pUVRect] = sprite;
            }
            return sprite;
        }

        private Texture2D Cut(Rect pUVRect)
        {
            var texture = new Texture2D(Mathf.RoundToInt(pUVRect.width * atlasSize), Mathf.RoundToInt(pUVRect.height * atlasSize));
            texture.name = texturePack + " " + pUVRect;
            return texture;
        }
    }
}
