using System;

namespace CraftingDead
{
    /// <summary>
    /// Shows the translation of key in the Text beside it.
    /// </summary>
    public class CTextTranslation : CMonoBehaviour
    {
        /// <summary>
        /// Setting it shows the new key's translation.
        /// </summary>
        public string key
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }
    }
}
