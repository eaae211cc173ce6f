// Stand-in for the ads SDK: an interstitial and a rewarded video are loaded as soon as they are
// requested; Show() writes "[ad] ..." to the player's output and closes the ad at once, raising
// OnAdClosed. Banners are only created and destroyed.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        private AdRequest()
        {
        }

        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize();

        private AdSize()
        {
        }
    }

    public enum AdPosition
    {
        Top,
        Bottom
    }

    // An ad that fills the screen: shown once, it must be loaded again before the next Show.
    public abstract class FullScreenAd
    {
        private bool loaded;
        private readonly string kind;

        public event EventHandler<EventArgs> OnAdClosed;

        protected FullScreenAd(string kind)
        {
            this.kind = kind;
        }

        protected void Load() => loaded = true;

        public bool IsLoaded() => loaded;

        public void Show()
        {
            if (!loaded)
                return;
            loaded = false;
            Player.Out.WriteLine("[ad] " + kind);
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }

        // For tests: the ad forgets its loaded state and its handlers.
        public void Reset()
        {
            loaded = false;
            OnAdClosed = null;
        }
    }

    public class InterstitialAd : FullScreenAd
    {
        public InterstitialAd(string adUnitId) : base("interstitial")
        {
        }

        public void LoadAd(AdRequest request) => Load();
    }

    public class RewardBasedVideoAd : FullScreenAd
    {
        public static RewardBasedVideoAd Instance { get; } = new RewardBasedVideoAd();

        private RewardBasedVideoAd() : base("rewarded video")
        {
        }

        public void LoadAd(AdRequest request, string adUnitId) => Load();
    }

    // Nothing is drawn here, so a banner has no state to keep.
    public class BannerView
    {
        public BannerView(string adUnitId, AdSize size, AdPosition position)
        {
        }

        public void LoadAd(AdRequest request)
        {
        }

        public void Destroy()
        {
        }
    }
}
