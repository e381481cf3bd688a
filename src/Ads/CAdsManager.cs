using UnityEngine;

using GoogleMobileAds.Api;
using UnityEngine.Advertisements;
using System;

/// <summary>
/// Shows rewarded ads from AdMob or Unity Ads, alternating between the two networks, and keeps one
/// AdMob interstitial loaded.
/// </summary>
public class CAdsManager : MonoBehaviour
{
    private RewardBasedVideoAd rewardBasedVideo;
    private InterstitialAd interstitial;
    private AdType adType;

    public void Start()
    {
        // The SDK is initialized before any ad object is created or loaded.
        AdMobFirstInit();
        AdMobRewardInit();
        RequestRewardBasedVideo();
        AdmobInterstitialInit();
    }

    private void RequestRewardBasedVideo()
    {
        string adUnitId = "YOUR_ADMOB_REWARDED_AD_UNIT_ID";
      

        // Create an empty ad request.
        AdRequest request = CreateAdRequest();
        // Load the rewarded video ad with the request.
        this.rewardBasedVideo.LoadAd(request, adUnitId);
        Debug.Log("RewardComplete");
    }


    private void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            // Only a finished Unity ad grants coins; skipped and failed results grant nothing.
            case ShowResult.Finished:
                // 선물 실행 코드
                CManager.instance.CoinCharge();
                break;
            case ShowResult.Skipped:
                // 보상 없음
                break;
            case ShowResult.Failed:
                // 보상 없음
                break;
        }
    }

    private void AdmobInterstitialInit()
    {
        string adUnitId = "YOUR_ADMOB_INTERSTITIAL_AD_UNIT_ID";

        // An interstitial can be shown only once, so the old one is destroyed before a fresh one
        // is created and loaded.
        if (interstitial != null)
            interstitial.Destroy();

        // Initialize an InterstitialAd.
        this.interstitial = new InterstitialAd(adUnitId);

        // Called when an ad request has successfully loaded.
        this.interstitial.OnAdLoaded += HandleOnAdLoaded;
        // Called when an ad request failed to load.
        this.interstitial.OnAdFailedToLoad += HandleOnAdFailedToLoad;
        // Called when an ad is shown.
        this.interstitial.OnAdOpening += HandleOnAdOpened;
        // Called when the ad is closed.
        this.interstitial.OnAdClosed += HandleOnAdClosed;
        // Called when the ad click caused the user to leave the application.
        this.interstitial.OnAdLeavingApplication += HandleOnAdLeavingApplication;

        // Create empty ad request.
        AdRequest request = CreateAdRequest();
        this.interstitial.LoadAd(request);
    }


    private void AdMobFirstInit()
    {
        string appId = "YOUR_ADMOB_APP_ID";

        // Initialize the Google Mobile Ads SDK.
        MobileAds.Initialize(appId);
    }
    /// <summary>
    /// Must run before any RequestRewardBasedVideo call, because that call uses rewardBasedVideo.
    /// </summary>
    private void AdMobRewardInit()
    {
        // Get singleton reward based video ad reference.
        this.rewardBasedVideo = RewardBasedVideoAd.Instance;

        // RewardBasedVideoAd is a singleton, so handlers should only be registered once.
        this.rewardBasedVideo.OnAdLoaded += this.HandleRewardBasedVideoLoaded;
        this.rewardBasedVideo.OnAdFailedToLoad += this.HandleRewardBasedVideoFailedToLoad;
        this.rewardBasedVideo.OnAdOpening += this.HandleRewardBasedVideoOpened;
        this.rewardBasedVideo.OnAdStarted += this.HandleRewardBasedVideoStarted;
        this.rewardBasedVideo.OnAdRewarded += this.HandleRewardBasedVideoRewarded;
        this.rewardBasedVideo.OnAdClosed += this.HandleRewardBasedVideoClosed;
        this.rewardBasedVideo.OnAdLeavingApplication += this.HandleRewardBasedVideoLeftApplication;

        RequestRewardBasedVideo();


    }

    private void HandleRewardBasedVideoLoaded(object sender, EventArgs args)
    {
    }

    private void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {

    }

    private void HandleRewardBasedVideoOpened(object sender, EventArgs args)
    {
      
    }

    private void HandleRewardBasedVideoStarted(object sender, EventArgs args)
    {
      
    }

   
    private void HandleRewardBasedVideoClosed(object sender, EventArgs args)
    {
    
        // Loads the next rewarded video as soon as one closes, so the next ShowAd can find it
        // ready.
        RequestRewardBasedVideo();


    }

    /// <summary>
    /// Coins are granted only here; closing the ad without this event grants nothing.
    /// </summary>
    private void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        // 광고 완료 보상
       
        CManager.instance.CoinCharge();

     
    }

    private void HandleRewardBasedVideoLeftApplication(object sender, EventArgs args)
    {
    }

    //interstitial 처리
    public void HandleOnAdLoaded(object sender, EventArgs args)
    {
    }

    // Called when an ad request has failed to load.
    public void HandleOnAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {


    }

    // Called when an ad is shown.
    public void HandleOnAdOpened(object sender, EventArgs args)
    {
    }

    // Called when the ad is closed.
    public void HandleOnAdClosed(object sender, EventArgs args)
    {
        // Builds and loads a new interstitial after each close.
        AdmobInterstitialInit();
    }

    // Called when the ad click caused the user to leave the application.
    public void HandleOnAdLeavingApplication(object sender, EventArgs args)
    {
    }

    AdRequest CreateAdRequest()
    {
        return new AdRequest.Builder()
            .Build();
    }




    public void AdMobInterstitialShow()
    {
        // Shows nothing when no interstitial is loaded, and no reload is requested here.
        if (this.interstitial.IsLoaded())
        {
            this.interstitial.Show();
        }
        else
        {
            Debug.Log("AdMob interstitial Load Fail");
        }
    }

    bool AdMobAdShow()
    {
        // When no video is loaded, a new request starts and false is returned so the caller can
        // try Unity Ads.
        if (this.rewardBasedVideo.IsLoaded())
        {
            this.rewardBasedVideo.Show();
            return true;
        }
        else
        {
            //광고 없음
            RequestRewardBasedVideo();


            return false;
        }

    }

    bool ShowRewardedAd()
    {
        // "rewardedVideo" is the Unity Ads placement id. Returns false without showing anything
        // when that placement is not ready.
        if (Advertisement.IsReady("rewardedVideo"))
        {
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show("rewardedVideo", options);
            return true;
        }
        else
        {
            // 광고 없음
            return false;
        }
    }

    /// <summary>
    /// After a successful show, adType flips so the other network is tried first next time. If the
    /// preferred network has nothing ready, the other is tried and adType stays. Example: with
    /// adType UnityAd and Unity ready, Unity shows and the next call prefers AdMob. If neither
    /// network is ready, nothing shows.
    /// </summary>
    public void ShowAd()
    {
        if (adType == AdType.UnityAd)
        {
            if (ShowRewardedAd())
            {
                adType = AdType.AdMob;
            }
            else
            {
                AdMobAdShow();
            }
        }
        else
        {
            if (AdMobAdShow())
            {
                adType = AdType.UnityAd;
            }
            else
            {
                ShowRewardedAd();
            }
        }
    }
}
