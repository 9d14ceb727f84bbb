using System;
using UnityEngine;

namespace CraftingDead
{
    /// <summary>
    /// Cuts textures and sprites for blocks out of the atlas of the selected texture pack.
    /// </summary>
    public class CSpriteCache : CMonoBehaviour
    {
        public void SetTexturePack(CTexturePackManager.ETexturePack pTexturePack)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// The part pUVRect of the atlas (UV units); pIcon takes it from the icon atlas.
        /// </summary>
        public Texture GetTexture(Rect pUVRect, bool pIcon)
        {
            throw new NotImplementedException();
        }

        public Sprite GetSprite(Rect pUVRect)
        {
            throw new NotImplementedException();
        }
    }
}
