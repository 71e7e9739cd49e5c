// Stand-ins for the game's plug-ins: DOTween's DOTweenAnimation, EasyTouch's gestures, Google
// Mobile Ads (no network: a request fills after a short wait of game time, Show delivers its
// events on a later frame) and Umeng analytics (prints the events).
using System;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>Keeps which way it last played; the motion itself is not rebuilt.</summary>
    public class DOTweenAnimation : Behaviour
    {
        public string Direction = "none";
        public void DOPlayForward() => Direction = "forward";
        public void DOPlayBackwards() => Direction = "backward";
    }
}

public class Gesture
{
    public float deltaPinch;
    public float twistAngle;
}

/// <summary>Raised by the host's pinch and twist commands.</summary>
public static class EasyTouch
{
    public delegate void PinchHandler(Gesture gesture);
    public delegate void TwistHandler(Gesture gesture);
    public static event PinchHandler On_PinchIn, On_PinchOut;
    public static event TwistHandler On_Twist;

    public static void Pinch(float delta)
    {
        var g = new Gesture { deltaPinch = Math.Abs(delta) };
        if (delta < 0) On_PinchIn?.Invoke(g); else On_PinchOut?.Invoke(g);
    }

    internal static void Reset() { On_PinchIn = On_PinchOut = null; On_Twist = null; }

    public static void Twist(float angle) => On_Twist?.Invoke(new Gesture { twistAngle = angle });
}

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder { public AdRequest Build() => new AdRequest(); }
    }

    /// <summary>
    /// Every reward here has type coins and amount 1; in the real SDK these come with the ad that
    /// was served.
    /// </summary>
    public class Reward : EventArgs { public string Type = "coins"; public double Amount = 1; }
    public enum AdSize { Banner }
    public enum AdPosition { Bottom }

    static class Ads
    {
        /// <summary>Seconds of game time a request takes to fill.</summary>
        internal const float FillSeconds = 1f;
        internal static void Later(Action a) => Engine.After(Time.deltaTime / 2, a);
    }

    public class RewardBasedVideoAd
    {
        public static RewardBasedVideoAd Instance { get; private set; } = new RewardBasedVideoAd();
        internal static void Reset() => Instance = new RewardBasedVideoAd();
        public event EventHandler<EventArgs> OnAdLoaded, OnAdClosed;
        public event EventHandler<Reward> OnAdRewarded;
        bool loaded;
        public bool IsLoaded() => loaded;
        public void LoadAd(AdRequest request, string adUnitId)
        {
            Console.WriteLine("ads: request video " + adUnitId);
            Engine.After(Ads.FillSeconds, () => { loaded = true; OnAdLoaded?.Invoke(this, EventArgs.Empty); });
        }
        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            Console.WriteLine("ads: show video");
            Ads.Later(() =>
            {
                OnAdRewarded?.Invoke(this, new Reward());
                Ads.Later(() => OnAdClosed?.Invoke(this, EventArgs.Empty));
            });
        }
    }

    public class InterstitialAd
    {
        readonly string unit;
        bool loaded;
        public event EventHandler<EventArgs> OnAdClosed;
        public InterstitialAd(string adUnitId) { unit = adUnitId; }
        public bool IsLoaded() => loaded;
        public void LoadAd(AdRequest request)
        {
            Console.WriteLine("ads: request interstitial " + unit);
            Engine.After(Ads.FillSeconds, () => loaded = true);
        }
        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            Console.WriteLine("ads: show interstitial " + unit);
            Ads.Later(() => OnAdClosed?.Invoke(this, EventArgs.Empty));
        }
        /// <summary>
        /// Does nothing here; the real Destroy releases the ad.
        /// </summary>
        public void Destroy() { }
    }

    public class BannerView
    {
        readonly string unit;
        public BannerView(string adUnitId, AdSize size, AdPosition position) { unit = adUnitId; }
        /// <summary>
        /// Only prints here; the real LoadAd requests a banner over the network and shows it once
        /// it fills.
        /// </summary>
        public void LoadAd(AdRequest request) => Console.WriteLine("ads: show banner " + unit);
        public void Hide() => Console.WriteLine("ads: hide banner " + unit);
        public void Destroy() { }
    }
}

namespace Umeng
{
    public static class Analytics
    {
        public static void Event(string eventId) => Console.WriteLine("analytics: " + eventId);
        public static void Event(string eventId, string label) => Console.WriteLine("analytics: " + eventId + " " + label);
    }
}
