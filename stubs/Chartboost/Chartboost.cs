// Stand-in for the Chartboost ads SDK (ChartboostSDK): an interstitial is always cached, shows at once and is closed.
using System;

namespace ChartboostSDK {
    public enum CBImpressionError {
        Internal,
        InternetUnavailable,
        NoAdFound,
        Cancelled
    }

    public class CBLocation {
        public static readonly CBLocation HomeScreen = new CBLocation("Home Screen");

        readonly string name;

        CBLocation(string name) {
            this.name = name;
        }

        public override string ToString() {
            return name;
        }
    }

    public static class Chartboost {
        public static event Action<CBLocation, CBImpressionError> didFailToLoadInterstitial;
        public static event Action<CBLocation> didDismissInterstitial;
        public static event Action<CBLocation> didCloseInterstitial;

        /// <summary>
        /// The location is ignored and didFailToLoadInterstitial is never raised here, while the
        /// SDK can fail to load.
        /// </summary>
        public static bool hasInterstitial(CBLocation location) {
            return true;
        }

        public static void showInterstitial(CBLocation location) {
            UnityEngine.Debug.Log("Chartboost: showing interstitial at " + location);
            if (didDismissInterstitial != null) didDismissInterstitial(location);
            if (didCloseInterstitial != null) didCloseInterstitial(location);
        }
    }
}
