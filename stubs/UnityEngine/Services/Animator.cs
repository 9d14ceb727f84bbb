// Stand-in for Unity's Animator: animates nothing, but keeps the parameters set on it and the state last played, and plays the animation events of a clip.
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

        /// <summary>
        /// The clip that loops while the bool is true, as the controller asset holds it (the scene's call, not Unity's API): pLength
        /// seconds long, calling at each event's time the method of that name on the object's scripts, as Unity's animation events do.
        /// </summary>
        public void SetClip(string pBool, float pLength, params (float time, string function)[] pEvents)
        {
            clipBool = pBool;
            clipLength = pLength;
            clipEvents = pEvents;
        }

        [NonSerialized] private string clipBool;
        [NonSerialized] private float clipLength, clipTime;
        [NonSerialized] private (float time, string function)[] clipEvents;

        private void Update()
        {
            if (clipBool == null || !Bools().TryGetValue(clipBool, out bool on) || !on) { clipTime = 0f; return; }
            float from = clipTime;
            clipTime += Time.deltaTime * m_Speed;
            foreach (var e in clipEvents)
                if (e.time > from && e.time <= clipTime)
                    foreach (MonoBehaviour script in gameObject.GetComponents<MonoBehaviour>()) Host.Invoke(script, e.function, null);
            if (clipTime >= clipLength) clipTime -= clipLength;
        }

        // A copy made by Instantiate starts with no parameters, as in Unity.
        private Dictionary<string, bool> Bools() { return bools ?? (bools = new Dictionary<string, bool>()); }
    }
}
