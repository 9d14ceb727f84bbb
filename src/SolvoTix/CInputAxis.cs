/*
 * A pair of keys for one axis; Clone copies both KeyCode values and so gives an independent axis.
 */
namespace SolvoTix
{
    using System;
    using UnityEngine;

    [Serializable]
    public class CInputAxis : ICloneable
    {
        public KeyCode Positive;
        public KeyCode Negative;

        public object Clone()
        {
            return base.MemberwiseClone();
        }
    }
}
