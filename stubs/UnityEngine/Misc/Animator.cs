// Stand-in for the Unity engine's Animator (UnityEngine): keeps the parameters and states it is given and records the triggers.
using System.Collections.Generic;

namespace UnityEngine {
    public class Animator : Behaviour {
        // Each change replaces the table, so a copy made by Instantiate never shares changes with its original.
        Dictionary<string, bool> m_Bools = new Dictionary<string, bool>();
        Dictionary<string, float> m_Floats = new Dictionary<string, float>();
        Dictionary<string, int> m_Ints = new Dictionary<string, int>();
        List<string> m_Triggers = new List<string>();

        public float speed { get; set; } = 1f;

        // The state last started with Play, or null.
        public string currentState { get; private set; }

        // Every trigger set, in order (the controller's transitions are not run here).
        public IList<string> triggers { get { return m_Triggers.AsReadOnly(); } }

        static Dictionary<string, T> With<T>(Dictionary<string, T> table, string name, T value) {
            Dictionary<string, T> copy = new Dictionary<string, T>(table);
            copy[name] = value;
            return copy;
        }

        public void SetTrigger(string name) { m_Triggers = new List<string>(m_Triggers) { name }; }

        public void ResetTrigger(string name) {
            List<string> copy = new List<string>(m_Triggers);
            copy.Remove(name);
            m_Triggers = copy;
        }

        public void SetBool(string name, bool value) { m_Bools = With(m_Bools, name, value); }
        public bool GetBool(string name) { bool b; return m_Bools.TryGetValue(name, out b) && b; }
        public void SetFloat(string name, float value) { m_Floats = With(m_Floats, name, value); }
        public float GetFloat(string name) { float f; return m_Floats.TryGetValue(name, out f) ? f : 0f; }
        public void SetInteger(string name, int value) { m_Ints = With(m_Ints, name, value); }
        public int GetInteger(string name) { int i; return m_Ints.TryGetValue(name, out i) ? i : 0; }

        public void Play(string stateName) { currentState = stateName; }
        public void Play(string stateName, int layer) { currentState = stateName; }
        public void Play(string stateName, int layer, float normalizedTime) { currentState = stateName; }
    }
}
