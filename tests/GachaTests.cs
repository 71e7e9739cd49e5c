/*
 * Tests the prize machine: free and coin draws, what a draw adds to the player's owned lists,
 * coins from rewarded videos, how the return button waits for an interstitial, and the free-draw
 * timer. Open starts a game with the prop pool cut to one id, so every draw gives a known prize,
 * and then opens the panel. Several tests restart on the same data folder to check that coins,
 * owned props and charge persist, and they steer time through wait and frames commands and the
 * TouchTimerSpawnTime player pref.
 */
using System.Linq;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GachaTests
{
    const string Panel = "Canvas/GachaPanel";
    static User User => DataManager.Instance.DataUser;

    /// <summary>Opens the prize machine with only the given prop in the pool.</summary>
    static Game Open(string prop)
    {
        var game = new Game();
        // Removing every other entry from the loaded prop data leaves a single prize; this has to
        // happen before the panel opens.
        DataManager.Instance.jsonPropData.PropDataList.RemoveAll(p => p.Id != prop);
        game.Run("tap Canvas/UIGame/GachaBtn");
        return game;
    }

    [Fact]
    public void DrawFreeThenWithCoins()
    {
        using var game = Open("40G001");
        // A fresh player's first draw is free.
        Assert.Equal("touch_free", Game.Get<Image>(Panel + "/TouchBtn").sprite.name);
        game.Run("tap " + Panel + "/TouchBtn", "wait 3");
        // After the free draw the timer restarts just under thirty minutes, the prize popup shows,
        // the charge rises to 0.3, the prize count is 1 and the repeat rate reads 00.48.
        Assert.StartsWith("00:29:5", Game.Get<Text>(Panel + "/Machine/Timer").text);
        Assert.True(Game.Find(Panel + "/DisplayPopupBox").activeSelf);
        Assert.False(Game.Find(Panel + "/Machine/Gacha").activeSelf);
        Assert.Equal(.3f, PlayerPrefs.GetFloat("ChargeProgress"), 3);
        Assert.Equal(1, User.OwnedPropList.Single(p => p.Id == "40G001").Count);
        Assert.Equal("00.48", Game.Get<Text>(Panel + "/RepeateRate").text);

        // With four coins a paid draw leaves 1, so it costs 3, and the same prize raises its count
        // to 2 rather than adding a record; a third tap with one coin opens the ad popup and
        // spends nothing.
        User.GachaCoin = 4;
        game.Run("tap " + Panel + "/DisplayPopupBox/OKBtn", "tap " + Panel + "/TouchBtn", "wait 3");
        Assert.Contains("sound: audio_coin", game.Out.ToString());
        Assert.Equal("1", Game.Get<Text>(Panel + "/GachaCoin").text);
        Assert.Equal(2, User.OwnedPropList.Single(p => p.Id == "40G001").Count);

        game.Run("tap " + Panel + "/TouchBtn");
        Assert.True(Game.Find(Panel + "/AdPopupBox").activeSelf);
        Assert.Equal(1, User.GachaCoin);

        // The restart keeps the count, the coins and a charge of 0.3 + 0.3 = 0.6 from the two
        // draws.
        using var again = game.Restart();
        Assert.Equal(2, User.OwnedPropList.Single(p => p.Id == "40G001").Count);
        Assert.Equal(1, User.GachaCoin);
        again.Run("tap Canvas/UIGame/GachaBtn");
        Assert.Equal(.6f, Game.Get<Image>(Panel + "/ChargeBar/Fill").fillAmount, 3);
        again.Run("tap Canvas/FirMenu/FirToggle4");
        // The owned gacha decoration is now listed first in the decoration menu.
        Assert.Equal("decorate_animal_G001", Game.Get<Image>(Game.Items + "/#0/Button").sprite.name);
        again.NoException();
    }

    [Fact]
    public void DrawnColourBringsItsPropOnce()
    {
        using var game = Open("20G001");
        User.GachaCoin = 3;
        // The first draw is free and the second costs three coins; each yields a colour of 20G001
        // counted in OwnedLumpList, while the prop itself is added once with count 1.
        game.Run("tap " + Panel + "/TouchBtn", "wait 3", "tap " + Panel + "/TouchBtn", "wait 3");
        Assert.Equal(2, User.OwnedLumpList.Sum(l => l.Count));
        Assert.All(User.OwnedLumpList, l => Assert.StartsWith("20G001", l.Id));
        Assert.Equal(1, User.OwnedPropList.Single().Count);
        Assert.Equal("20G001", User.OwnedPropList.Single().Id);
    }

    [Fact]
    public void GetRandomlyPicksAColourWhenThePropHasOnes()
    {
        using var game = new Game();
        var library = new GachaLibrary();
        // 31G001 has no colours, so its own id comes back; 20G001 has colours a and b, so one of
        // those ids is returned.
        library.PropDataArray = DataManager.Instance.jsonPropData.PropDataList.Where(p => p.Id == "31G001").ToArray();
        Assert.Equal("31G001", library.GetRandomly().Id);
        library.PropDataArray = DataManager.Instance.jsonPropData.PropDataList.Where(p => p.Id == "20G001").ToArray();
        Assert.Contains(library.GetRandomly().Id, new[] { "20G001a", "20G001b" });
    }

    [Fact]
    public void RepeatRateCountsColoursOfOnePropOnce()
    {
        using var game = new Game();
        User.OwnedPropList.AddRange(new[] { new PropRecord("20G001", EUnlockType.Gacha), new PropRecord("31G001", EUnlockType.Gacha) });
        User.OwnedLumpList.AddRange(new[] { new PropRecord("20G001a", EUnlockType.Gacha), new PropRecord("20G001b", EUnlockType.Gacha) });
        Assert.Equal(3.0 / 209, new GachaLibrary().CalculateRepateRate(), 6);
    }

    [Fact]
    public void VideoGrantsFiveCoins()
    {
        using var game = Open("40G001");
        // GachaCoinBtn opens the ad popup, whose button works after a second; the video adds five
        // coins, shown on the panel and still there after a restart.
        game.Run("tap " + Panel + "/GachaCoinBtn", "wait 1", "tap " + Panel + "/AdPopupBox/AdBtn");
        Assert.Equal("5", Game.Get<Text>(Panel + "/GachaCoin").text);
        using (var again = game.Restart()) Assert.Equal(5, User.GachaCoin);

        // A third run on the same folder, with the ad manager marked as not requesting, logs two
        // video requests, and the coins stay at 5.
        using var third = new Game(game.Dir);
        AdManager.Instance.IsRequesting = false;
        third.Run("tap Canvas/UIGame/GachaBtn", "tap " + Panel + "/GachaCoinBtn", "frames 30", "tap " + Panel + "/AdPopupBox/AdBtn");
        Assert.Equal(2, third.Out.ToString().Split("ads: request video").Length - 1);
        Assert.Equal(5, User.GachaCoin);
    }

    [Fact]
    public void ReturnWaitsForTheInterstitial()
    {
        using var game = Open("40G001");
        // Return shows the high interstitial, closes the panel and hides the banner.
        game.Run("wait 1", "tap " + Panel + "/ReturnBtn");
        Assert.Contains("ads: show interstitial interstitial-high", game.Out.ToString());
        Assert.False(Game.Find(Panel).activeSelf);
        Assert.Contains("ads: hide banner", game.Out.ToString());

        game.Run("tap Canvas/UIGame/GachaBtn");
        // With the high ad replaced by one named never, the panel stays open with Return disabled
        // after 70 frames, and 20 frames later the low interstitial shows and the panel closes.
        AdManager.Instance.HighInterstitialAd = new InterstitialAd("never");
        game.Run("tap " + Panel + "/ReturnBtn", "frames 70");
        Assert.True(Game.Find(Panel).activeSelf);
        Assert.False(Game.Get<Button>(Panel + "/ReturnBtn").interactable);
        game.Run("frames 20");
        Assert.Contains("ads: show interstitial interstitial-low", game.Out.ToString());
        Assert.False(Game.Find(Panel).activeSelf);

        game.Run("tap Canvas/UIGame/GachaBtn");
        // With both ads replaced, the panel still closes within 90 frames and Return is enabled
        // again.
        AdManager.Instance.LowInterstitialAd = new InterstitialAd("never");
        game.Run("tap " + Panel + "/ReturnBtn", "frames 90");
        Assert.False(Game.Find(Panel).activeSelf);
        Assert.True(Game.Get<Button>(Panel + "/ReturnBtn").interactable);
        game.NoException();
    }

    [Fact]
    public void ReturnIsIgnoredWhileADrawPlays()
    {
        using var game = Open("40G001");
        // A Return tap during a draw is ignored: the panel is still open five frames later.
        game.Run("wait 1", "tap " + Panel + "/TouchBtn", "tap " + Panel + "/ReturnBtn", "frames 5");
        Assert.True(Game.Find(Panel).activeSelf);
    }

    [Fact]
    public void TimerCountsDownToAFreeDraw()
    {
        using var game = Open("40G001");
        game.Run("tap " + Panel + "/TouchBtn", "wait 3", "tap " + Panel + "/DisplayPopupBox/OKBtn", "tap " + Panel + "/ReturnBtn", "wait 2");
        // Moving the spawn time 60 s back makes the timer read 00:28:50 to 00:28:57, and a free
        // draw is not yet allowed.
        PlayerPrefs.SetString("TouchTimerSpawnTime", System.DateTime.UtcNow.AddSeconds(-60).ToString());
        game.Run("tap Canvas/UIGame/GachaBtn", "wait 2");
        Assert.Matches("00:28:5[0-7] free", Game.Get<Text>(Panel + "/Machine/Timer").text);
        Assert.False(Game.Get<UIGacha>(Panel).IsTimerFree);
        // A spawn time 1800 − 2 = 1798 s ago leaves about two seconds, picked up on focus; four
        // seconds later the draw is free, the timer hidden and the button shows touch_free.
        PlayerPrefs.SetString("TouchTimerSpawnTime", System.DateTime.UtcNow.AddSeconds(2 - 1800).ToString());
        game.Run("focus");
        Assert.Matches("00:00:0[12] free", Game.Get<Text>(Panel + "/Machine/Timer").text);
        game.Run("wait 4");
        Assert.True(Game.Get<UIGacha>(Panel).IsTimerFree);
        Assert.False(Game.Find(Panel + "/Machine/Timer").activeSelf);
        Assert.Equal("touch_free", Game.Get<Image>(Panel + "/TouchBtn").sprite.name);
    }

    [Fact]
    public void PopupTriggerWaitsOneSecond()
    {
        using var game = Open("40G001");
        // AdBtn starts disabled and becomes interactable after one second.
        game.Run("tap " + Panel + "/GachaCoinBtn");
        Assert.False(Game.Get<Button>(Panel + "/AdPopupBox/AdBtn").interactable);
        game.Run("wait 1");
        Assert.True(Game.Get<Button>(Panel + "/AdPopupBox/AdBtn").interactable);
    }
}
