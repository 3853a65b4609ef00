// Stand-in for BitStrap's Callback helper (BitStrap): Trigger calls the action when there is one.
using System;

namespace BitStrap {
    public static class Callback {
        public static void Trigger(Action callback) {
            if (callback != null) callback();
        }
    }
}
