/*
 * Shows the time left on a 30-minute countdown that runs from a UTC time saved in PlayerPrefs.
 * While time remains, it marks the gacha as paid, shows the price sprite and ticks the text once
 * per second. When the time runs out, it sets UIGacha.IsTimerFree, swaps in the free sprite and
 * hides itself. OnEnable and regaining focus both recompute the time from the saved moment.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class TouchTimer : MonoBehaviour
{
    public Text TimerText;

    public Button TouchBtn;

    public Sprite FreeTouchSpr;

    public Sprite PriceTouchSpr;

    DateTime spawnTime;
    DateTime nowTime;
    TimeSpan endSpan = new TimeSpan(0, 30, 0);
    TimeSpan surviveSpan;

    string timerMinStr;
    string timerSecStr; 

    int timerMin;
    int timerSec;

    bool isTiming;

    void OnEnable()
    {
        if (Singleton<GameManager>.Instance.IsFirstGachaTime)
        {
            gameObject.SetActive(false);
        }
        else
        {
            // Deactivation stopped any countdown, so InitTimer starts a new one.
            isTiming = false;
            InitTimer();
        }
    }

    public void InitTimer()
    {
        nowTime = DateTime.UtcNow;
        spawnTime = DateTime.Parse(PlayerPrefs.GetString("TouchTimerSpawnTime"));

        // Example: if the saved time is 12 min 30 s old, 30:00 minus 12:30 leaves 17:30, which
        // shows as "00:17:30 free".
        surviveSpan = endSpan - (nowTime - spawnTime);

        if (surviveSpan.TotalMinutes > 0)
        {
            timerMin = surviveSpan.Minutes;
            timerSec = surviveSpan.Seconds;

            timerMinStr = surviveSpan.Minutes.ToString("00");
            timerSecStr = surviveSpan.Seconds.ToString("00");
            TimerText.text = string.Format("00:{0}:{1} free", timerMinStr, timerSecStr);

            // If a countdown is already running, only timerMin and timerSec are reset, and the
            // running coroutine carries on from those values.
            if (!isTiming)
            {
                isTiming = true;
                StartCoroutine(Countdown());
            }

            transform.parent.parent.GetComponent<UIGacha>().IsTimerFree = false;

            TouchBtn.GetComponent<Image>().sprite = PriceTouchSpr;

            gameObject.SetActive(true);
        }
        else
        {
            isTiming = false;

            transform.parent.parent.GetComponent<UIGacha>().IsTimerFree = true;
            TouchBtn.GetComponent<Image>().sprite = FreeTouchSpr;

            gameObject.SetActive(false);
        }
    }

    public IEnumerator Countdown()
    {
        while (timerSec != 0 || timerMin != 0)
        {
            yield return new WaitForSeconds(1f);

            // Borrows from the minutes. For example, 5:00 becomes 4:59, because the seconds drop
            // to -1 and are then reset to 59.
            timerSec--;
            if (timerSec < 0)
            {
                timerMin--;
                timerSec = 59;
            }

            timerMinStr = timerMin.ToString("00");
            timerSecStr = timerSec.ToString("00");

            TimerText.text = string.Format("00:{0}:{1} free", timerMinStr, timerSecStr);
        }

        // When both fields reach 0, the 00:00 text stays up for one more second before timing out.
        yield return new WaitForSeconds(1f);

        OnTimeOut();
    }

    void OnTimeOut()
    {
        isTiming = false;

        transform.parent.parent.GetComponent<UIGacha>().IsTimerFree = true;
        TouchBtn.GetComponent<Image>().sprite = FreeTouchSpr;

        gameObject.SetActive(false);
    }

    void OnApplicationPause(bool pause)
    {
    }

    void OnApplicationFocus(bool focus)
    {
        if (focus)
        {
            // Recomputes from the saved UTC time, which corrects the count for time spent in the
            // background.
            InitTimer();
        }
    }
}
