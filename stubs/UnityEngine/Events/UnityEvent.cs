// Stand-in for Unity's UI events (UnityEngine.Events.UnityEvent and its one- and two-argument forms).
using System;

namespace UnityEngine.Events {
    [Serializable]
    public class UnityEvent : UnityEventBase {
        public void AddListener(UnityAction call) { AddCall(call); }
        public void RemoveListener(UnityAction call) { RemoveCall(call); }

        // Calls each listener in order; an exception from a listener goes to the caller.
        public void Invoke() {
            foreach (Delegate d in Snapshot()) ((UnityAction) d)();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase {
        public void AddListener(UnityAction<T0> call) { AddCall(call); }
        public void RemoveListener(UnityAction<T0> call) { RemoveCall(call); }

        public void Invoke(T0 arg0) {
            foreach (Delegate d in Snapshot()) ((UnityAction<T0>) d)(arg0);
        }
    }

    [Serializable]
    public class UnityEvent<T0, T1> : UnityEventBase {
        public void AddListener(UnityAction<T0, T1> call) { AddCall(call); }
        public void RemoveListener(UnityAction<T0, T1> call) { RemoveCall(call); }

        public void Invoke(T0 arg0, T1 arg1) {
            foreach (Delegate d in Snapshot()) ((UnityAction<T0, T1>) d)(arg0, arg1);
        }
    }
}
