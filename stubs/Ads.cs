// Stand-ins for the ad SDKs: Unity Ads (UnityEngine.Advertisements) and Google's AdMob (GoogleMobileAds.Api).
// No ad service: an ad is there unless the ADS_NO_FILL=1 setting (or a test, through NoFill) says none is,
// and a shown ad is watched to the end at once.
using System;
using UnityEngine;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static bool NoFill = Environment.GetEnvironmentVariable("ADS_NO_FILL") == "1";

        /// <summary>
        /// The placement id is ignored here: every placement is ready unless NoFill is set, whereas
        /// the real Unity Ads reports readiness per placement.
        /// </summary>
        public static bool IsReady(string placementId) { return !NoFill; }

        public static void Show(string placementId, ShowOptions showOptions)
        {
            Debug.Log("Unity Ads: " + placementId + " shown");
            if (showOptions.resultCallback != null) showOptions.resultCallback(NoFill ? ShowResult.Failed : ShowResult.Finished);
        }
    }
}

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static bool NoFill = Environment.GetEnvironmentVariable("ADS_NO_FILL") == "1";
        /// <summary>
        /// Does nothing here, where the real call initializes the SDK.
        /// </summary>
        public static void Initialize(string appId) { }
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message = "No fill";
    }

    /// <summary>
    /// Every reward here is type coin, amount 1; real AdMob rewards follow the ad unit's settings.
    /// </summary>
    public class Reward : EventArgs
    {
        public string Type = "coin";
        public double Amount = 1;
    }

    // What both AdMob ad kinds do: load (or have no fill), say whether loaded, open and close once shown.
    public abstract class AdBase
    {
        bool loaded;
        public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdClosed;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
#pragma warning disable CS0067 // no ad here takes the player out of the app
        public event EventHandler<EventArgs> OnAdLeavingApplication;
#pragma warning restore CS0067

        protected void Load()
        {
            loaded = !MobileAds.NoFill;
            if (loaded) { if (OnAdLoaded != null) OnAdLoaded(this, EventArgs.Empty); }
            else if (OnAdFailedToLoad != null) OnAdFailedToLoad(this, new AdFailedToLoadEventArgs());
        }

        public bool IsLoaded() { return loaded; }

        protected bool Open(string what)
        {
            if (!loaded) return false;
            loaded = false;
            Debug.Log("AdMob: " + what + " shown");
            if (OnAdOpening != null) OnAdOpening(this, EventArgs.Empty);
            return true;
        }

        protected void Close()
        {
            if (OnAdClosed != null) OnAdClosed(this, EventArgs.Empty);
        }

        public void Destroy() { loaded = false; }
    }

    public class InterstitialAd : AdBase
    {
        readonly string adUnitId;
        public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }
        public void LoadAd(AdRequest request) { Load(); }
        public void Show() { if (Open("interstitial " + adUnitId)) Close(); }
    }

    public class RewardBasedVideoAd : AdBase
    {
        internal static RewardBasedVideoAd instance;
        public static RewardBasedVideoAd Instance { get { return instance ?? (instance = new RewardBasedVideoAd()); } }

        string adUnitId;
        public event EventHandler<EventArgs> OnAdStarted;
        public event EventHandler<Reward> OnAdRewarded;

        public void LoadAd(AdRequest request, string adUnitId)
        {
            this.adUnitId = adUnitId;
            Load();
        }

        public void Show()
        {
            if (!Open("rewarded video " + adUnitId)) return;
            if (OnAdStarted != null) OnAdStarted(this, EventArgs.Empty);
            if (OnAdRewarded != null) OnAdRewarded(this, new Reward());
            Close();
        }
    }
}
