using System;

namespace CraftingDead
{
    /// <summary>
    /// What one unit of a recipe gives, and how many seconds it takes. The default value (a
    /// failed lookup) is an empty product of type None.
    /// </summary>
    [Serializable]
    public struct SProduct
    {
        public SResource product;
        public float produceTime;

        public SProduct(SResource pProduct, float pProduceTime)
        {
            product = pProduct;
            produceTime = pProduceTime;
        }
    }
}
