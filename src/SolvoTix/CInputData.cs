/*
 * A runtime set of bindings: three dictionaries keyed by integer id with IntDictionaryComparer,
 * plus mouse settings. Clone creates new dictionaries and clones each CInputAxis value, because
 * ChangeAxis and FlushKey edit those axis objects in place and would otherwise change the snapshot
 * as well.
 */
namespace SolvoTix
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    public class CInputData : ICloneable
    {
        public bool MouseInvert;
        public float MouseSensitivity;
        public Dictionary<int, KeyCode> Buttons = new Dictionary<int, KeyCode>(new IntDictionaryComparer());
        public Dictionary<int, CInputAxis> Axis = new Dictionary<int, CInputAxis>(new IntDictionaryComparer());
        public Dictionary<int, string> UnityAxis = new Dictionary<int, string>(new IntDictionaryComparer());

        public object Clone()
        {
            CInputData clone = (CInputData)base.MemberwiseClone();
            clone.Buttons = new Dictionary<int, KeyCode>(this.Buttons, new IntDictionaryComparer());
            clone.Axis = new Dictionary<int, CInputAxis>(new IntDictionaryComparer());
            foreach (KeyValuePair<int, CInputAxis> pair in this.Axis)
            {
                clone.Axis.Add(pair.Key, pair.Value != null ? (CInputAxis)pair.Value.Clone() : null);
            }
            clone.UnityAxis = new Dictionary<int, string>(this.UnityAxis, new IntDictionaryComparer());
            return clone;
        }
    }
}
