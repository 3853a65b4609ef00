// Stand-in for Unity's UI event base (UnityEngine.Events.UnityEventBase): keeps the listeners added from code.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events {
    [Serializable]
    public abstract class UnityEventBase {
        // Listeners in the order they were added; a listener may be added more than once, as in Unity.
        protected List<Delegate> m_Calls = new List<Delegate>();

        protected void AddCall(Delegate call) {
            if (call != null) m_Calls.Add(call);
        }

        // Removes every registration of that listener (Unity removes all matching calls).
        protected void RemoveCall(Delegate call) {
            m_Calls.RemoveAll(c => c.Equals(call));
        }

        // A snapshot, so listeners added or removed while invoking take effect on the next Invoke.
        protected Delegate[] Snapshot() {
            return m_Calls.ToArray();
        }
    }
}
