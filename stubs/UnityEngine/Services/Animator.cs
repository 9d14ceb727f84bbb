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

        public static int StringToHash(string name) { return AnimatorStateInfo.Hash(name); }

        public void SetBool(string name, bool value) { Bools()[name] = value; }
        public bool GetBool(string name) { bool v; return Bools().TryGetValue(name, out v) ? v : Triggers().Contains(name); }
        public void SetInteger(string name, int value) { Ints()[name] = value; }
        public int GetInteger(string name) { int v; return Ints().TryGetValue(name, out v) ? v : 0; }
        public void SetFloat(string name, float value) { Floats()[name] = value; }
        public float GetFloat(string name) { float v; return Floats().TryGetValue(name, out v) ? v : 0f; }
        public void SetTrigger(string name) { Triggers().Add(name); }
        public void ResetTrigger(string name) { Triggers().Remove(name); }

        public void Play(string stateName) { Play(stateName, -1, float.NegativeInfinity); }
        public void Play(string stateName, int layer) { Play(stateName, layer, float.NegativeInfinity); }

        public void Play(string stateName, int layer, float normalizedTime)
        {
            States()[layer < 0 ? 0 : layer] = new AnimatorStateInfo(stateName, float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime);
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            AnimatorStateInfo info;
            return States().TryGetValue(layerIndex, out info) ? info : default(AnimatorStateInfo);
        }

        // A copy made by Instantiate starts with no parameters, as in Unity.
        private Dictionary<string, bool> Bools() { return bools ?? (bools = new Dictionary<string, bool>()); }
        private Dictionary<string, int> Ints() { return ints ?? (ints = new Dictionary<string, int>()); }
        private Dictionary<string, float> Floats() { return floats ?? (floats = new Dictionary<string, float>()); }
        private HashSet<string> Triggers() { return triggers ?? (triggers = new HashSet<string>()); }
        private Dictionary<int, AnimatorStateInfo> States() { return states ?? (states = new Dictionary<int, AnimatorStateInfo>()); }
    }
}
