/*
 * Exercises rewarded-video unlocks and the rating panel. A tap on a locked item requests a video,
 * and a second tap after a wait removes the lock and stores the item id. Both the item and a
 * colour swatch stay unlocked after a restart. A reward goes only to the callback that was set
 * before the video was shown. A two-star rating closes the panel without opening the store, while
 * four stars or the leave-comment button do open it.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class UnlockRateTests
{
    const string Stars = "Canvas/CommentPanel/Stars/";

    [Fact]
    public void VideoUnlocksAnItemAndAColourForGood()
    {
        using var game = new Game();
        game.Run("tap Canvas/FirMenu/FirToggle2", "tap " + Game.Items + "/#2/LockedMask");
        Assert.True(Game.Find(Game.Items + "/#2/LockedMask").activeSelf);
        // Splitting the log on the message yields one more piece than there are matches, so 2
        // means exactly one request so far.
        Assert.Equal(2, game.Out.ToString().Split("ads: request video").Length);
        // After the one-second wait, the second tap on the same mask unlocks item #2, which is
        // saved under id 2002.
        game.Run("wait 1", "tap " + Game.Items + "/#2/LockedMask");
        Assert.False(Game.Find(Game.Items + "/#2/LockedMask").activeSelf);
        Assert.Contains("2002", DataManager.Instance.DataUnlocked.UnlockedVideoItemList);

        // Swatch #2 of the colour box for item #0 is expected to unlock through the same video
        // flow.
        game.Run("tap " + Game.Items + "/#0/Toggle", "wait 1", "tap " + Game.Box + "/#2/LockedMask");
        Assert.False(Game.Find(Game.Box + "/#2/LockedMask").activeSelf);

        using var again = game.Restart();
        again.Run("tap Canvas/FirMenu/FirToggle2");
        Assert.False(Game.Find(Game.Items + "/#2/LockedMask").activeSelf);
        again.Run("tap " + Game.Items + "/#0/Toggle");
        Assert.False(Game.Find(Game.Box + "/#2/LockedMask").activeSelf);
        again.NoException();
    }

    [Fact]
    public void HandlerUnlocksWhatItIsGiven()
    {
        using var game = new Game();
        var mask = new GameObject("Mask");
        // The request flag is cleared so the handler issues a new request; 3 pieces means two
        // requests logged by now.
        AdManager.Instance.IsRequesting = false;
        new Handler().HandleVideoAdBtnClick(mask, "hair_d");
        Assert.Equal(3, game.Out.ToString().Split("ads: request video").Length);
        game.Run("wait 1");
        new Handler().HandleVideoAdBtnClick(mask, "hair_d");
        // Two frames give the reward time to hide the mask and record the given name.
        game.Run("frames 2");
        Assert.False(mask.activeSelf);
        Assert.Contains("hair_d", DataManager.Instance.DataUnlocked.UnlockedVideoItemList);
    }

    [Fact]
    public void RewardGoesOnceToTheFlowThatShowedTheVideo()
    {
        using var game = new Game();
        int coins = 0, unlocks = 0;
        game.Run("wait 1");
        // Each callback is set just before its own Show; both counters ending at 1 show the reward
        // never reaches the wrong flow or repeats.
        AdManager.Instance.GachaCoinCallback = () => coins++;
        AdManager.Instance.RewardBasedVideo.Show();
        // The frames and wait let the first reward finish before the second Show.
        game.Run("frames 3", "wait 1.2");
        AdManager.Instance.UnlockItemCallback = (name, obj) => unlocks++;
        AdManager.Instance.RewardBasedVideo.Show();
        game.Run("frames 3");
        Assert.Equal(1, coins);
        Assert.Equal(1, unlocks);
    }

    [Fact]
    public void RateTheGame()
    {
        using var game = new Game();
        game.Run("tap Canvas/UIGame/CommentBtn");
        // OK stays disabled until a star is chosen.
        Assert.False(Game.Get<Button>("Canvas/CommentPanel/OKBtn").interactable);
        game.Run("tap " + Stars + "Star2");
        Assert.Equal("star_on", Game.Get<Image>(Stars + "Star2").sprite.name);
        Assert.Equal("star", Game.Get<Image>(Stars + "Star3").sprite.name);
        game.Run("tap Canvas/CommentPanel/OKBtn");
        Assert.False(Game.Find("Canvas/CommentPanel").activeSelf);
        // A two-star rating closes the panel without a store call and resets the lit stars.
        Assert.DoesNotContain("openGooglePlay", game.Out.ToString());
        Assert.Equal("star", Game.Get<Image>(Stars + "Star2").sprite.name);

        game.Run("tap Canvas/UIGame/CommentBtn", "tap " + Stars + "Star4", "tap Canvas/CommentPanel/OKBtn");
        Assert.Contains("android: com.jc.JcUtils.openGooglePlay", game.Out.ToString());
        game.Run("tap Canvas/UIGame/CommentBtn", "tap Canvas/CommentPanel/LeaveCommentBtn");
        // Three pieces means two store openings, one from the four-star rating and one from the
        // leave-comment button.
        Assert.Equal(3, game.Out.ToString().Split("openGooglePlay").Length);
        Assert.False(Game.Find("Canvas/CommentPanel").activeSelf);
    }
}
