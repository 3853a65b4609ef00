// Stand-in for Google Mobile Ads (GoogleMobileAds.Api): an interstitial loads at once, and shows and closes at once.
using System;

namespace GoogleMobileAds.Api {
    public class AdRequest {
        public class Builder {
            public AdRequest Build() {
                return new AdRequest();
            }
        }
    }

    public class AdFailedToLoadEventArgs : EventArgs {
        public string Message { get; set; }
    }

    public class InterstitialAd {
        readonly string adUnitId;
        bool loaded;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        public InterstitialAd(string adUnitId) {
            this.adUnitId = adUnitId;
        }

        /// <summary>
        /// The request is ignored and OnAdFailedToLoad is never raised here, while the SDK loads
        /// over the network and can fail.
        /// </summary>
        public void LoadAd(AdRequest request) {
            loaded = true;
            if (OnAdLoaded != null) OnAdLoaded(this, EventArgs.Empty);
        }

        public bool IsLoaded() {
            return loaded;
        }

        public void Show() {
            if (!loaded) return;
            UnityEngine.Debug.Log("AdMob: showing interstitial " + adUnitId);
            loaded = false;
            if (OnAdOpening != null) OnAdOpening(this, EventArgs.Empty);
            if (OnAdClosed != null) OnAdClosed(this, EventArgs.Empty);
        }
    }
}
