/*
 * Covers the screenshot and the saved-outfit slots. The screenshot test reads the written PNG's
 * header to get its size and checks the share panel it opens. The slot tests save the current
 * outfit into a numbered slot, restart the game on the same data folder, and load slots back onto
 * a body. Slot reads the saved templates straight from DataManager, so a test can see what a slot
 * holds without going through the UI.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CollectionTests
{
    /// <summary>
    /// In the PNG format the IHDR chunk stores the width at bytes 16–19 and the height at 20–23,
    /// each a big-endian 32-bit integer, which these shifts reassemble.
    /// </summary>
    static (int, int) PngSize(string file)
    {
        var b = File.ReadAllBytes(file);
        return ((b[16] << 24) | (b[17] << 16) | (b[18] << 8) | b[19], (b[20] << 24) | (b[21] << 16) | (b[22] << 8) | b[23]);
    }

    static Template Slot(int i) => DataManager.Instance.DataTemplateLibrary.TemplateList[i];

    [Fact]
    public void ScreenshotIsWrittenAndShown()
    {
        using var game = new Game();
        game.Run("tap Canvas/UIGame/AddBtn", "tap Canvas/UIGame/ScreenshotBtn");
        // Single fails unless exactly one CuteGirl*.png is in the data path, so the shot must be
        // written exactly once.
        var file = Directory.GetFiles(Application.dataPath, "CuteGirl*.png").Single();
        Assert.Equal((1080, 1920), PngSize(file));
        Assert.True(Game.Find("Canvas/SharePanel").activeSelf);
        var avatar = Game.Find("Canvas/SharePanel/ShareFrame/AvatarImage");
        // The avatar is 600 units wide and keeps the 1080×1920 shot's ratio, so its height is 600
        // × 1920 / 1080 ≈ 1066.67.
        Assert.Equal(600 * 1920 / 1080f, ((RectTransform)avatar.transform).sizeDelta.y, 2);
        Assert.Equal(1080, avatar.GetComponent<Image>().sprite.texture.width);
        Assert.Contains("analytics: PhotographTime 2 avatar", game.Out.ToString());
        Assert.Contains("sound: effect_kaca", game.Out.ToString());
    }

    [Fact]
    public void SaveAndLoadOutfits()
    {
        using var game = new Game();
        // Puts on upper 1 and saves it in slot 1; the panel closes, the template preview body
        // wears the upper, and a 156×297 picture is written and shown on the slot button.
        game.Run("tap Canvas/FirMenu/FirToggle2", "tap " + Game.Items + "/#1/Toggle",
            "tap Canvas/CollectionMenu/TemplateBtn1", "tap Canvas/TemplatePanel/SaveBtn");
        Assert.False(Game.Find("Canvas/TemplatePanel").activeSelf);
        Assert.Equal("clothes_upper_1", Game.Sprite("TemplateController/TemplateBody/Clothes/Upper"));
        Assert.Equal((156, 297), PngSize(Path.Combine(Application.persistentDataPath, "TemplatePics/TemplatePic1.png")));
        Assert.NotNull(Game.Get<Image>("Canvas/CollectionMenu/TemplateBtn1").sprite);
        // Makes further changes and saves them to slot 2 before the restart.
        game.Run("tap Canvas/SecMenu/SecToggle3", "tap " + Game.Items + "/#1/Toggle",
            "tap Canvas/FirMenu/FirToggle4", "tap Canvas/SecMenu/SecToggle5", "tap " + Game.Items + "/#1/Toggle",
            "tap Canvas/CollectionMenu/TemplateBtn2", "tap Canvas/TemplatePanel/SaveBtn");

        // After the restart, unused slot 0 has no picture while slots 1 and 2 show theirs, and
        // slot 1 still holds upper 2001 read back from the saved data.
        using var again = game.Restart();
        Assert.Null(Game.Get<Image>("Canvas/CollectionMenu/TemplateBtn0").sprite);
        Assert.NotNull(Game.Get<Image>("Canvas/CollectionMenu/TemplateBtn1").sprite);
        Assert.NotNull(Game.Get<Image>("Canvas/CollectionMenu/TemplateBtn2").sprite);
        Assert.Equal("2001", Slot(1).Upper.Id);

        // Loading slot 2 onto a newly added body replaces what was just chosen: the dress shows,
        // the upper is gone, background 4501 applies to the scene and to the first body's
        // template, and no props stay selected.
        again.Run("tap Canvas/UIGame/AddBtn", "tap Canvas/FirMenu/FirToggle2", "tap " + Game.Items + "/#0/Toggle",
            "tap Canvas/CollectionMenu/TemplateBtn2", "tap Canvas/TemplatePanel/LoadBtn");
        Assert.Equal("clothes_dress_1", Game.Sprite("Character/#1/Clothes/Dress"));
        Assert.Null(Game.Sprite("Character/#1/Clothes/Upper"));
        Assert.Equal("decorate_background_1", Game.Sprite("Background"));
        Assert.Equal("4501", BodyController.Instance.CurrentBackground.Id);
        Assert.Equal("4501", Game.Get<BodyDecorator>("Character/Body").BodyTemplate.Background.Id);
        Assert.Empty(Game.Get<Recorder>("Character/#1").SelectedProps);
        Assert.False(Game.Find("Canvas/TemplatePanel").activeSelf);

        // Loading slot 1 afterwards puts the upper back on and takes the dress off.
        again.Run("tap Canvas/CollectionMenu/TemplateBtn1", "tap Canvas/TemplatePanel/LoadBtn");
        Assert.Equal("clothes_upper_1", Game.Sprite("Character/#1/Clothes/Upper"));
        Assert.Null(Game.Sprite("Character/#1/Clothes/Dress"));
        again.NoException();
    }

    [Fact]
    public void SavedSlotIsACloneAndLoadClearsWhatItDoesNotHold()
    {
        using var game = new Game();
        // Saves an ear ornament with the default upper to slot 0, then changes both on the live
        // body.
        game.Run("tap Canvas/FirMenu/FirToggle3", "tap " + Game.Items + "/#1/Toggle",
            "tap Canvas/CollectionMenu/TemplateBtn0", "tap Canvas/TemplatePanel/SaveBtn");
        game.Run("tap Canvas/FirMenu/FirToggle2", "tap " + Game.Items + "/#1/Toggle", "tap Canvas/FirMenu/FirToggle3", "tap " + Game.Items + "/#0/Toggle");
        // Slot 0 still holds the values from save time, so the save stored a copy and not the live
        // template.
        Assert.Equal("2000", Slot(0).Upper.Id);
        Assert.Equal("3001", Slot(0).UnitList.Single(u => u.Category == "Ornaments/Ear").Id);

        // Loading slot 3, which was never saved in this data folder, removes the ear ornament and
        // brings the upper back to clothes_upper_0.
        game.Run("tap Canvas/CollectionMenu/TemplateBtn3", "tap Canvas/TemplatePanel/LoadBtn");
        Assert.Null(Game.Sprite("Character/Body/Ornaments/Ear"));
        Assert.Equal("clothes_upper_0", Game.Sprite("Character/Body/Clothes/Upper"));
    }
}
