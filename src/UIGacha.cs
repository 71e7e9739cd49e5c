/*
 * Runs the gacha screen: a touch draws a random prop, either free once the timer allows or for
 * three gacha coins, plays the pool and knob animations, and records the prize in the user's owned
 * lists before saving. Without enough coins a popup offers a rewarded ad worth five coins. Return
 * waits for an interstitial ad and closes the screen when that ad closes. The close callback is
 * subscribed only while the screen is enabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using GoogleMobileAds.Api;
using UnityEngine.Events;

public class UIGacha : MonoBehaviour
{
    public Text RepeateRate;
    public Text GachaCoin;
    public Button TouchButton;
    public Button ReturnBtn;
    public TouchTimer TouchTimerCom;
    public ChargeBar ChargeBar;
    public GameObject AdPopupBox;
    public Animator KnobAnimator;
    public Animator GachaPoolAnimator;
    public Animator GachaAnimator;

    [HideInInspector]
    public PropRecord RandomProp;
    [HideInInspector]
    public bool IsAniming;
    [HideInInspector]
    public bool IsTimerFree;
    private RewardBasedVideoAd rewardBasedVideo;

    private GachaLibrary gachaLibrary;
    Coroutine coroutine;
    private void OnEnable()
    {
        // Subscribed on every enable and removed in OnDisable.
        AdManager.Instance.InterstitialCloseCallback += InterstitialClosedCallback;
        AdManager.Instance.RequestBanner();

        // On the first gacha visit the touch button starts free, with the free sprite shown.
        if(Singleton<GameManager>.Instance.IsFirstGachaTime)
        {
            print("First Gacha Time");
            IsTimerFree = true;
            TouchButton.GetComponent<Image>().sprite = TouchTimerCom.FreeTouchSpr;
        }
    }
    private void Start()
    {
        rewardBasedVideo = AdManager.Instance.RewardBasedVideo;

        gachaLibrary = new GachaLibrary();
        RefreshData();
    }
    private void OnDisable()
    {
        AdManager.Instance.InterstitialCloseCallback -= InterstitialClosedCallback;
        // Hides the banner requested in OnEnable.
        AdManager.Instance.BannerView.Hide();
    }

    public void OnReturnBtnClick()
    {
        // Clicks are ignored while a draw animation is flagged as running.
        if (IsAniming)
            return;

        ReturnBtn.interactable = false;

        coroutine = StartCoroutine(WaitInterstitialAdLoaded());

    }

    public void OnGachaCoinBtnClick()
    {
        if (IsAniming)
            return;

        AdPopupBox.SetActive(true);
    }
    public void OnTouchBtnClick()
    {
        if (IsAniming)
            return;

        if(Singleton<GameManager>.Instance.IsFirstGachaTime)
        {
            PlayerPrefs.SetInt("NextGachaTime",1);
        }

        if(IsTimerFree == true)
        {
            IsTimerFree = false;
            DrawOptonally(EDrawOption.TimerFree);
            // The UTC time of the free draw is stored as text and the timer object is shown.
            PlayerPrefs.SetString("TouchTimerSpawnTime",System.DateTime.UtcNow.ToString());
            TouchTimerCom.gameObject.SetActive(true);
        }
        else if (DataManager.Instance.DataUser.GachaCoin >= 3)
        {
            DrawOptonally(EDrawOption.Consumption);
        }
        else if (DataManager.Instance.DataUser.GachaCoin < 3 )
        {
            AdPopupBox.SetActive(true);
        }
    }

    public void OnAdBtnClick()
    {
        RequestAd();
    }

    public void DrawOptonally(EDrawOption option)
    {
        RandomProp = gachaLibrary.GetRandomly();

        print(RandomProp.Id);

        // The flag blocks the buttons during the draw; nothing in this class clears it.
        IsAniming = true;

        GachaPoolAnimator.SetBool("Anim", true);
        GachaPoolAnimator.GetComponent<AudioSource>().Play();
        KnobAnimator.SetBool("Anim", true);
        KnobAnimator.GetComponent<AudioSource>().Play();

        if (option == EDrawOption.Consumption)
        {
            ChargeBar.Charging(.3f);

            DataManager.Instance.DataUser.GachaCoin -= 3;
            AudioManager.Instance.PlayAudioEffect("audio_coin");
        }
        else if (option == EDrawOption.TimerFree)
        {
            ChargeBar.Charging(.3f);
        }

        // The prize is owned from now on: a colour also brings its prop (the first six characters of
        // its Id); an Id already owned counts up.
        User user = DataManager.Instance.DataUser;
        bool isLump = DataManager.Instance.DataLumps.LumpList.Exists(l => l.Id == RandomProp.Id);
        List<PropRecord> owned = isLump ? user.OwnedLumpList : user.OwnedPropList;
        PropRecord same = owned.Find(p => p.Id == RandomProp.Id);
        if (same != null) same.Count++; else owned.Add(RandomProp);
        if (isLump && !user.OwnedPropList.Exists(p => p.Id == RandomProp.Id.Substring(0, 6)))
            user.OwnedPropList.Add(new PropRecord(RandomProp.Id.Substring(0, 6), EUnlockType.Gacha));
        // Saved right after the prize is recorded, then the coin and rate texts are refreshed.
        DataManager.Instance.SaveObjectToCipherText(user, DataManager.Instance.UserDataPath);
        RefreshData();
    }

    public void RefreshData()
    {
        // The rate is a fraction shown as a percentage with format "00.00": 0.125 shows 12.50 and
        // 0.05 shows 05.00.
        RepeateRate.text = (gachaLibrary.CalculateRepateRate() * 100).ToString("00.00");
        GachaCoin.text = DataManager.Instance.DataUser.GachaCoin.ToString();
    }

    IEnumerator WaitInterstitialAdLoaded()
    {
        int timer = 0;
        print("Start waiting");
        // Polls the high ad once per frame; after 81 frames without it, the low ad is shown if
        // ready, else Return is re-enabled and the screen closes at once, and then the coroutine
        // is stopped.
        while (!AdManager.Instance.HighInterstitialAd.IsLoaded())
        {
            yield return null;

            timer++;
            if (timer > 80)
            {
                timer = 0;
                if (AdManager.Instance.LowInterstitialAd.IsLoaded())
                {
                    print("Low Interstitial ad loaded");
                    AdManager.Instance.LowInterstitialAd.Show();
                }
                else
                {
                    ReturnBtn.interactable = true;
                    this.gameObject.SetActive(false);
                    print("Stop waiting compulsively.");
                }

                StopCoroutine(coroutine);
            }
        }
        print("High Interstitial ad loaded");
        AdManager.Instance.HighInterstitialAd.Show();
    }

    void InterstitialClosedCallback()
    {
        // Re-enables Return and closes the screen, which also unsubscribes this handler through
        // OnDisable.
        ReturnBtn.interactable = true;

        this.gameObject.SetActive(false);
    }

    private void RequestAd()
    {
        if (rewardBasedVideo.IsLoaded())
        {
            // The reward adds 5 coins, re-enables the touch button at 3 or more, refreshes the
            // texts and saves the user.
            AdManager.Instance.GachaCoinCallback = delegate
            {
                DataManager.Instance.DataUser.GachaCoin += 5;

                if (DataManager.Instance.DataUser.GachaCoin >= 3)
                    TouchButton.interactable = true;

                RefreshData();
                DataManager.Instance.SaveObjectToCipherText(DataManager.Instance.DataUser, DataManager.Instance.UserDataPath);
            };
            rewardBasedVideo.Show();
        }
        else
        {
            // When no ad is ready, Android shows a loading toast, and a new request starts unless
            // one is already pending.
            if (Application.platform == RuntimePlatform.Android)
            {
                JcManager.Instance.JcUtils.CallStatic("showToast", JcManager.Instance.U3dActivity, "Loading . . .", 0);
            }

            if (!AdManager.Instance.IsRequesting)
                AdManager.Instance.RequestRewardBasedVideo();
        }
    }
}
