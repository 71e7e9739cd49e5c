/*
 * Keeps one rewarded video and two interstitials loaded through Google Mobile Ads and relays their
 * events to callbacks that other code sets. A flow about to show a video stores GachaCoinCallback,
 * or UnlockItemCallback together with BeUnlockedId and BeUnlockedObj. HandleRewarded then hands
 * these on. Closing the video clears both callbacks and requests the next video. Interstitials
 * call InterstitialCloseCallback on close and reload themselves, and a banner is made only when
 * RequestBanner is called.
 */
using System;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Requests the rewarded video and the two interstitials, and hands a reward to the callback that
/// the flow showing the video set.
/// </summary>
public class AdManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the most recently awoken AdManager becomes Instance.
    /// </summary>
    public static AdManager Instance;

    public RewardBasedVideoAd RewardBasedVideo;
    public InterstitialAd HighInterstitialAd;
    public InterstitialAd LowInterstitialAd;
    public BannerView BannerView;

    /// <summary>
    /// The lock mask and Id the next reward unlocks.
    /// </summary>
    public GameObject BeUnlockedObj;
    public string BeUnlockedId;

    /// <summary>
    /// When a reward arrives, this is called with BeUnlockedId and BeUnlockedObj as they stand at
    /// that moment.
    /// </summary>
    public UnityAction<string, GameObject> UnlockItemCallback;
    public UnityAction GachaCoinCallback;
    /// <summary>
    /// It is never cleared here, so it runs after every interstitial close until it is replaced.
    /// </summary>
    public UnityAction InterstitialCloseCallback;

    /// <summary>
    /// True while a video request is out.
    /// </summary>
    public bool IsRequesting;

    const string videoUnitId = "video";
    const string highInterstitialUnitId = "interstitial-high";
    const string lowInterstitialUnitId = "interstitial-low";
    const string bannerUnitId = "banner";

    void Awake()
    {
        Instance = this;

        RewardBasedVideo = RewardBasedVideoAd.Instance;
        // RequestRewardBasedVideo sets IsRequesting to true, and only a load event sets it back to
        // false.
        RewardBasedVideo.OnAdLoaded += (sender, args) => IsRequesting = false;
        RewardBasedVideo.OnAdRewarded += HandleRewarded;
        // Closing clears both callbacks even when no reward came, so a stale callback cannot fire
        // on a later video. A new video is requested at once.
        RewardBasedVideo.OnAdClosed += (sender, args) =>
        {
            GachaCoinCallback = null;
            UnlockItemCallback = null;
            RequestRewardBasedVideo();
        };
        RequestRewardBasedVideo();

        HighInterstitialAd = RequestInterstitial(highInterstitialUnitId);
        LowInterstitialAd = RequestInterstitial(lowInterstitialUnitId);
    }

    void HandleRewarded(object sender, Reward reward)
    {
        // Each callback runs once: it is cleared before it runs.
        UnityAction gachaCoin = GachaCoinCallback;
        UnityAction<string, GameObject> unlockItem = UnlockItemCallback;
        GachaCoinCallback = null;
        UnlockItemCallback = null;

        // If both callbacks were set, both run on one reward, gacha coin first.
        if (gachaCoin != null)
            gachaCoin();
        if (unlockItem != null)
            unlockItem(BeUnlockedId, BeUnlockedObj);
    }

    public void RequestRewardBasedVideo()
    {
        IsRequesting = true;
        RewardBasedVideo.LoadAd(new AdRequest.Builder().Build(), videoUnitId);
    }

    InterstitialAd RequestInterstitial(string unitId)
    {
        InterstitialAd ad = new InterstitialAd(unitId);
        ad.OnAdClosed += (sender, args) =>
        {
            if (InterstitialCloseCallback != null)
                InterstitialCloseCallback();
            // Each interstitial reloads itself after closing, so the same object stays in use.
            ad.LoadAd(new AdRequest.Builder().Build());
        };
        ad.LoadAd(new AdRequest.Builder().Build());
        return ad;
    }

    public void RequestBanner()
    {
        // Any earlier banner is destroyed before it is replaced, so at most one banner is held.
        if (BannerView != null)
            BannerView.Destroy();
        BannerView = new BannerView(bannerUnitId, AdSize.Banner, AdPosition.Bottom);
        BannerView.LoadAd(new AdRequest.Builder().Build());
    }
}
