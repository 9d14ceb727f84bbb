// Stand-in for Unity's Animator: animates nothing, but keeps the parameters set on it and the state last played.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        [SerializeField] private float m_Speed = 1f;

        [NonSerialized] private Dictionary<string, bool> bools = new Dictionary<string, bool>();
        [NonSerialized] private Dictionary<string, int> ints = new Dictionary<string, int>();
        [NonSerialized] private Dictionary<string, float> floats = new Dictionary<string, float>();
        [NonSerialized] private HashSet<string> triggers = new HashSet<string>();
        [NonSerialized] private Dictionary<int, AnimatorStateInfo> states = new Dictionary<int, AnimatorStateInfo>();

        public float speed { get { return m_Speed; } set { m_Speed = value; } }

        public void SetBool(string name, bool value) { Bools()[name] = value; }

        // A copy made by Instantiate starts with no parameters, as in Unity.
        private Dictionary<string, bool> Bools() { return bools ?? (bools = new Dictionary<string, bool>()); }
    }
}
