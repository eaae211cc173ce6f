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

    public class InterstitialAd
    {
        private bool loaded;
        private bool destroyed;

        public event EventHandler<EventArgs> OnAdClosed;

        public InterstitialAd(string adUnitId)
        {
        }

        public void LoadAd(AdRequest request)
        {
            if (!destroyed)
                loaded = true;
        }

        public bool IsLoaded() => loaded;

        // An interstitial is shown once; it must be loaded again before the next Show.
        public void Show()
        {
            if (!loaded)
                return;
            loaded = false;
            Player.Out.WriteLine("[ad] interstitial");
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }

        public void Destroy()
        {
            destroyed = true;
            loaded = false;
        }
    }

    public class RewardBasedVideoAd
    {
        public static RewardBasedVideoAd Instance { get; } = new RewardBasedVideoAd();

        private bool loaded;

        public event EventHandler<EventArgs> OnAdClosed;

        private RewardBasedVideoAd()
        {
        }

        public void LoadAd(AdRequest request, string adUnitId)
        {
            loaded = true;
        }

        public bool IsLoaded() => loaded;

        // A video is shown once; it must be loaded again before the next Show.
        public void Show()
        {
            if (!loaded)
                return;
            loaded = false;
            Player.Out.WriteLine("[ad] rewarded video");
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }

        // For tests: the shared instance forgets its loaded video and its handlers.
        public void Reset()
        {
            loaded = false;
            OnAdClosed = null;
        }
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
