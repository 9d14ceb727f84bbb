using System;

namespace CraftingDead
{
    /// <summary>
    /// A lower and an upper limit, e.g. the terrain heights the generator keeps to.
    /// </summary>
    [Serializable]
    public struct SMinMax<T>
    {
        public T min;
        public T max;

        public SMinMax(T pMin, T pMax)
        {
            min = pMin;
            max = pMax;
        }
    }
}
