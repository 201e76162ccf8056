/*
 * Keeps one ad manager alive across scenes: the first one to wake initialises the ads SDK and
 * preloads a rewarded video and a full-screen ad, and any later copy destroys itself.
 * ShowRewardAds stores which reward is owed before showing the video, and the rewarded callback
 * pays it out, either by resetting food timers in DataManager or by sending a message to the
 * FarmManager or GameManager object. Each ad is loaded again after it closes, so it is ready for
 * the next call.
 */
using System;
using UnityEngine;
using GoogleMobileAds.Api;

public class AdsManager : MonoBehaviour
{
    private static AdsManager instance;
    public static AdsManager Instance
    {
        get { return instance; }
    }

    public string appId = "ca-app-pub-0000000000000000~0000000000";
    public string rewardAdUnitId = "ca-app-pub-0000000000000000/0000000001";
    public string fullBannerAdUnitId = "ca-app-pub-0000000000000000/0000000002";
    public float foodAdsCoolTime = 1800;

    private RewardBasedVideoAd rewardBasedVideo;
    private InterstitialAd interstitial;
    /// <summary>
    /// Set by ShowRewardAds and read when the reward arrives: 0 is the food reward and 1 to 3 are
    /// messages; any other value pays nothing.
    /// </summary>
    private int rewardNum;

    private void Awake()
    {
        if (instance == null)
        {
            DontDestroyOnLoad(gameObject);
            instance = this;

            MobileAds.Initialize(appId);
            rewardBasedVideo = RewardBasedVideoAd.Instance;
            rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
            rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;
            RequestRewardBasedVideo();
            RequestInterstitial();
        }
        else
        {
            DestroyObject(gameObject);
        }
    }

    void RequestRewardBasedVideo()
    {
        rewardBasedVideo.LoadAd(new AdRequest.Builder().Build(), rewardAdUnitId);
    }

    void RequestInterstitial()
    {
        interstitial = new InterstitialAd(fullBannerAdUnitId);
        interstitial.OnAdClosed += HandleInterstitialClosed;
        interstitial.LoadAd(new AdRequest.Builder().Build());
    }

    public void ShowRewardAds(int n)
    {
        rewardNum = n;
        // An ad that has not finished loading is not shown, and nothing is rewarded.
        if (rewardBasedVideo.IsLoaded())
        {
            rewardBasedVideo.Show();
        }
    }

    public void ShowAdmobFullBanner()
    {
        if (interstitial.IsLoaded())
        {
            interstitial.Show();
        }
    }

    void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        switch (rewardNum)
        {
            case 0:
                DataManager.Instance.foodLeftTime = 0;
                DataManager.Instance.foodAdsLeftTime = foodAdsCoolTime;
                break;

            case 1:
                GameObject.Find("FarmManager").SendMessage("SuccessAdsToAchievePoroGold");
                break;

            case 2:
                GameObject.Find("GameManager").SendMessage("SuccessToShuffleByAds");
                break;

            case 3:
                GameObject.Find("GameManager").SendMessage("SuccessAdsAndBonusReward");
                break;
        }
    }

    void HandleRewardBasedVideoClosed(object sender, EventArgs args)
    {
        RequestRewardBasedVideo();
    }

    void HandleInterstitialClosed(object sender, EventArgs args)
    {
        // A fresh InterstitialAd is built for each showing; the one just shown is destroyed first.
        interstitial.Destroy();
        RequestInterstitial();
    }
}
