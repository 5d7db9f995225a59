// Stand-in for the Google Mobile Ads plug-in, which no registry serves: no ad network. A load with
// an ad unit id succeeds at once and one without fails with a message.
using System;

namespace GoogleMobileAds.Api {
    public class AdRequest {
        public class Builder {
            public AdRequest Build() => new AdRequest();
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

        public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }

        public void LoadAd(AdRequest request) {
            loaded = !string.IsNullOrEmpty(adUnitId);
            Answer(this, loaded, OnAdLoaded, OnAdFailedToLoad);
        }

        public void Show() {
            if (loaded) Console.WriteLine("Interstitial ad " + adUnitId + " shown");
            loaded = false;
        }

        internal static void Answer(object sender, bool loaded, EventHandler<EventArgs> onLoaded, EventHandler<AdFailedToLoadEventArgs> onFailed) {
            if (loaded) onLoaded?.Invoke(sender, EventArgs.Empty);
            else onFailed?.Invoke(sender, new AdFailedToLoadEventArgs { Message = "No ad unit id" });
        }
    }

    /// <summary>
    /// One shared video: showing a loaded one rewards, then closes, and it must be loaded again.
    /// </summary>
    public class RewardBasedVideoAd {
        bool loaded;
        public static RewardBasedVideoAd Instance { get; } = new RewardBasedVideoAd();
        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;

        public bool IsLoaded() => loaded;

        public void LoadAd(AdRequest request, string adUnitId) {
            loaded = !string.IsNullOrEmpty(adUnitId);
            InterstitialAd.Answer(this, loaded, OnAdLoaded, OnAdFailedToLoad);
        }

        public void Show() {
            if (!loaded) return;
            loaded = false;
            OnAdRewarded?.Invoke(this, EventArgs.Empty);
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }
}
