// Stand-in for the Google Mobile Ads (AdMob) plug-in (not its code): shows nothing; a rewarded video reports at once
// that it was watched to the end ("Ad: rewarded video watched"), a full-screen ad that it was shown ("Ad: full-screen ad shown").
// Only the members AdsManager calls. MobileAds.Initialize starts afresh (a new RewardBasedVideoAd.Instance), so the
// listeners of a game whose engine was reset are dropped.
using System;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static void Initialize(string appId)
        {
            RewardBasedVideoAd.instance = new RewardBasedVideoAd();
        }
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class Reward : EventArgs
    {
    }

    // What both kinds of ad share: loaded once, shown once, the showing printed.
    public abstract class Ad
    {
        protected bool loaded;

        public bool IsLoaded()
        {
            return loaded;
        }

        protected bool Showing(string line)
        {
            if (!loaded) return false;
            loaded = false;
            Console.WriteLine(line);
            return true;
        }
    }

    public class RewardBasedVideoAd : Ad
    {
        internal static RewardBasedVideoAd instance;
        public static RewardBasedVideoAd Instance
        {
            get { return instance ?? (instance = new RewardBasedVideoAd()); }
        }

        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;

        public void LoadAd(AdRequest request, string adUnitId)
        {
            // Loaded at once and never fails here, while the real plug-in loads over the network
            // and can report a failure to load.
            loaded = true;
        }

        public void Show()
        {
            if (!Showing("Ad: rewarded video watched")) return;
            OnAdRewarded?.Invoke(this, new Reward());
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }

    public class InterstitialAd : Ad
    {
        public event EventHandler<EventArgs> OnAdClosed;

        public InterstitialAd(string adUnitId)
        {
        }

        public void LoadAd(AdRequest request)
        {
            loaded = true;
        }

        public void Show()
        {
            if (!Showing("Ad: full-screen ad shown")) return;
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }

        public void Destroy()
        {
            loaded = false;
        }
    }
}
