/*
 * Drives the help guide with scripted taps and waits. It checks that the guide pages by a fixed
 * step and that the left arrow is locked while a slide runs. It also checks that ending the guide
 * on the first run opens the gacha guide, and that after a restart it does not.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class HelpTests
{
    const string Guide = "Canvas/GuidePanel/";
    /// <summary>
    /// Page offset is taken from the guide image's x position; page n is expected at -1080 * n,
    /// starting from 0.
    /// </summary>
    static float Page => Game.Find(Guide + "GuideImage").transform.position.x;

    [Fact]
    public void GuidePagesAndFirstRunOpensTheGachaGuide()
    {
        using var game = new Game();
        game.Run("tap Canvas/UIGame/HelpBtn");
        Assert.Equal(1, PlayerPrefs.GetInt("NextRun"));
        // Tapping left on the first page must leave the image at 0 rather than scrolling past the
        // start.
        game.Run("tap " + Guide + "LeftArrow");
        Assert.Equal(0, Page);
        game.Run("tap " + Guide + "RightArrow");
        // The left arrow stays disabled until the slide finishes, which the one-second wait
        // covers.
        Assert.False(Game.Get<Button>(Guide + "LeftArrow").interactable);
        game.Run("wait 1");
        Assert.Equal(-1080, Page);
        Assert.True(Game.Get<Button>(Guide + "LeftArrow").interactable);
        // From page 1, five right taps end at -4320, page 4, so the two extra taps past the last
        // page change nothing.
        for (int i = 0; i < 5; i++) game.Run("tap " + Guide + "RightArrow", "wait 1");
        Assert.Equal(-4 * 1080, Page);
        game.Run("tap " + Guide + "EndBtn");
        Assert.False(Game.Find("Canvas/GuidePanel").activeSelf);
        Assert.True(Game.Find("Canvas/GachaGuide").activeSelf);
        game.Run("tap Canvas/GachaGuide", "tap Canvas/UIGame/HelpBtn");
        Assert.False(Game.Find("Canvas/GachaGuide").activeSelf);
        Assert.Equal(0, Page);

        // The restarted game is expected to keep the NextRun value, so ending the guide this time
        // opens no gacha guide.
        using var later = game.Restart();
        later.Run("tap Canvas/UIGame/HelpBtn", "tap " + Guide + "EndBtn");
        Assert.False(Game.Find("Canvas/GuidePanel").activeSelf);
        Assert.False(Game.Find("Canvas/GachaGuide").activeSelf);
        later.NoException();
    }
}
