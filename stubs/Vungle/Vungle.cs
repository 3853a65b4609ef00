// Stand-in for the Vungle ads SDK (global Vungle): once initialised an ad is playable, plays at once and ends as a
// completed view.
using System;
using System.Collections.Generic;
using UnityEngine;

public class AdFinishedEventArgs : EventArgs {
    public bool IsCompletedView { get; set; }
    public double TimeWatched { get; set; }
    public double TotalDuration { get; set; }
}

public static class Vungle {
    static bool initialized;
    static Action<bool> playableListeners;

    public static Action onAdStartedEvent;
    public static Action<AdFinishedEventArgs> onAdFinishedEvent;

    // A listener added after init is told at once that an ad is playable.
    public static event Action<bool> adPlayableEvent {
        add {
            playableListeners += value;
            if (initialized && value != null) value(true);
        }
        remove { playableListeners -= value; }
    }

    public static void init(string androidAppId, string iosAppId, string winAppId = "") {
        initialized = true;
        Debug.Log("Vungle: initialised");
        if (playableListeners != null) playableListeners(true);
    }

    public static void onPause() {
    }

    public static void onResume() {
    }

    public static void playAdWithOptions(Dictionary<string, object> options) {
        Debug.Log("Vungle: playing ad");
        if (onAdStartedEvent != null) onAdStartedEvent();
        if (onAdFinishedEvent != null) onAdFinishedEvent(new AdFinishedEventArgs { IsCompletedView = true, TimeWatched = 15, TotalDuration = 15 });
    }
}
