// Stand-in for the Unity engine's Animator (UnityEngine): keeps the parameters and states it is given and records the triggers;
// the clip events of the state it starts in call their functions when the state reaches them.
using System;
using System.Collections.Generic;

namespace UnityEngine {
    public class Animator : Behaviour {
        // Each change replaces the table, so a copy made by Instantiate never shares changes with its original.
        Dictionary<string, bool> m_Bools = new Dictionary<string, bool>();
        Dictionary<string, float> m_Floats = new Dictionary<string, float>();
        List<string> m_Triggers = new List<string>();
        // The events of the clip that plays when the Animator starts (the controller's default state), as the host gives
        // them (EngineHost.AddAnimationEvent): its time in seconds and the function it calls.
        List<(float time, string function)> m_Events = new List<(float, string)>();
        float m_Time = -1f;   // how far the state has played; below 0 while the Animator is not playing

        internal static readonly List<Animator> s_Playing = new List<Animator>();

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

        public void SetBool(string name, bool value) { m_Bools = With(m_Bools, name, value); }
        public bool GetBool(string name) { bool b; return m_Bools.TryGetValue(name, out b) && b; }
        public void SetFloat(string name, float value) { m_Floats = With(m_Floats, name, value); }
        public float GetFloat(string name) { float f; return m_Floats.TryGetValue(name, out f) ? f : 0f; }

        public void Play(string stateName) { currentState = stateName; }
        public void Play(string stateName, int layer) { currentState = stateName; }
        public void Play(string stateName, int layer, float normalizedTime) { currentState = stateName; }

        internal void AddEvent(float time, string function) { m_Events.Add((time, function)); }

        // Plays the clip events: while the Animator is active and enabled its state plays on, and each event whose time
        // it passes calls its function on the object's scripts (as SendMessage does); enabled again, the state starts over.
        internal static void Advance(float deltaTime) {
            s_Playing.RemoveAll(a => a.m_Destroyed);
            foreach (Animator a in s_Playing.ToArray()) {
                if (a.m_Events.Count == 0) continue;
                if (!a.isActiveAndEnabled || a.m_GameObject.m_IsAsset) { a.m_Time = -1f; continue; }
                float from = Math.Max(a.m_Time, 0f), to = from + deltaTime * a.speed;
                a.m_Time = to;
                foreach (var e in a.m_Events.ToArray()) {
                    if (e.time >= from && e.time < to) EngineHost.SendMessage(a.m_GameObject, e.function);
                }
            }
        }
    }
}
