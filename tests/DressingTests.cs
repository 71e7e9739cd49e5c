/*
 * Exercises dressing: browsing item menus, putting items on the current or a newly added body,
 * colouring them, and the rules by which garments replace each other. Most tests tap menu toggles
 * by path, then read sprite names and colours off the body's renderers, the BodyDecorator template
 * and the Recorder of selected entries. A few call the prop data, Recorder and Streategy directly
 * to check the same rules without the UI. Decorator and Recorder follow whichever body
 * BodyController currently holds, so they switch when a body is added or pressed.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DressingTests
{
    /// <summary>
    /// Renderer path of the upper garment on the starting body.
    /// </summary>
    const string Upper = "Character/Body/Clothes/Upper";

    static BodyDecorator Decorator => BodyController.Instance.Body.GetComponent<BodyDecorator>();
    static Recorder Recorder => BodyController.Instance.Body.GetComponent<Recorder>();

    [Fact]
    public void BrowseMenus()
    {
        using var game = new Game();
        // Owning the gacha upper before the menu opens makes it appear first in the upper list.
        DataManager.Instance.DataUser.OwnedPropList.Add(new PropRecord("20G001", EUnlockType.Gacha));
        game.Run("tap Canvas/FirMenu/FirToggle2");
        Assert.True(Game.Get<Toggle>("Canvas/SecMenu/SecToggle0").isOn);
        Assert.Equal("arrow_down", Game.Get<Image>("Canvas/UIArrow").sprite.name);
        Assert.Equal("forward", Game.Get<DG.Tweening.DOTweenAnimation>("Canvas/ItemScroll").Direction);
        // Opening this menu moves the starting body up to y 1.3.
        Assert.Equal(1.3f, Game.Find("Character/Body").transform.localPosition.y, 3);
        var icons = Game.Find(Game.Items).transform.GetComponentsInChildren<Image>(true)
            .Where(i => i.name == "Background").Select(i => i.sprite.name).ToArray();
        // The gacha item's icon comes before the free ones; item #3 shows its lock mask while item
        // #1 does not.
        Assert.Equal(new[] { "clothes_upper_G001", "clothes_upper_0", "clothes_upper_1", "clothes_upper_2" }, icons);
        Assert.True(Game.Find(Game.Items + "/#3/LockedMask").activeSelf);
        Assert.False(Game.Find(Game.Items + "/#1/LockedMask").activeSelf);
        Assert.DoesNotContain("ClothesFrequency", game.Out.ToString());

        // After an item is chosen and SecToggle1 is tapped, a ClothesFrequency analytics line
        // naming Lower appears.
        game.Run("tap " + Game.Items + "/#2/Toggle", "tap Canvas/SecMenu/SecToggle1");
        Assert.Contains("analytics: ClothesFrequency Lower", game.Out.ToString());
        // Leaving the menu and reopening it keeps the chosen item's toggle on and the body raised.
        game.Run("tap Canvas/FirMenu/FirToggle0", "tap Canvas/FirMenu/FirToggle2");
        Assert.True(Game.Get<Toggle>(Game.Items + "/#2/Toggle").isOn);
        Assert.Equal(1.3f, Game.Find("Character/Body").transform.localPosition.y, 3);
        game.NoException();
    }

    [Fact]
    public void DressABody()
    {
        using var game = new Game();
        // The added body #1 is current, so the upper goes on it only and the first body keeps
        // clothes_upper_0.
        game.Run("tap Canvas/UIGame/AddBtn", "tap Canvas/FirMenu/FirToggle2", "tap " + Game.Items + "/#1/Toggle");
        Assert.Equal("clothes_upper_1", Game.Sprite("Character/#1/Clothes/Upper"));
        Assert.Equal("2001", Decorator.BodyTemplate.Upper.Id);
        Assert.Equal("clothes_upper_0", Game.Sprite(Upper));

        // Tapping the chosen upper again takes it off: the renderer falls back to clothes_upper_0
        // and the record under 20 is dropped.
        game.Run("tap " + Game.Items + "/#1/Toggle");
        Assert.Equal("clothes_upper_0", Game.Sprite("Character/#1/Clothes/Upper"));
        Assert.False(Recorder.TryGetRecord("20", out _));

        // A dress hides the upper and clears the lower from the template.
        game.Run("tap Canvas/SecMenu/SecToggle3", "tap " + Game.Items + "/#1/Toggle");
        Assert.Equal("clothes_dress_1", Game.Sprite("Character/#1/Clothes/Dress"));
        Assert.Null(Game.Sprite("Character/#1/Clothes/Upper"));
        Assert.Null(Decorator.BodyTemplate.Lower);

        // The outer is drawn from pose parts, with its base renderer in the Arm sorting layer.
        game.Run("tap Canvas/SecMenu/SecToggle4", "tap " + Game.Items + "/#0/Toggle");
        Assert.Equal("Outer0_base", Game.Sprite("Character/#1/Clothes/Outer/Pose/Base"));
        Assert.Equal("Arm", Game.Get<SpriteRenderer>("Character/#1/Clothes/Outer/Pose/Base").sortingLayerName);

        // Eye item 2 sets the left eye's sprite to L; eye item 1 builds the right eye from layered
        // base sprites.
        game.Run("tap Canvas/FirMenu/FirToggle0", "tap Canvas/SecMenu/SecToggle2", "tap " + Game.Items + "/#2/Toggle");
        Assert.Equal("L", Game.Sprite("Character/#1/Faces/Eye/LeftEye"));
        game.Run("tap " + Game.Items + "/#1/Toggle");
        Assert.Equal("eye1r_base1", Game.Sprite("Character/#1/Faces/Eye/RightEye/Base1"));

        game.Run("tap Canvas/FirMenu/FirToggle1", "tap Canvas/SecMenu/SecToggle2", "tap " + Game.Items + "/#1/Toggle");
        Assert.Equal("Other1_base", Game.Sprite("Character/#1/Hair/Other/Base"));
        Assert.Equal("#E0A890FF", Game.Get<SpriteRenderer>("Character/#1/Hair/Other/Base").color.ToString());

        // The background applies to the whole scene, so every body's template records background
        // 4501.
        game.Run("tap Canvas/FirMenu/FirToggle4", "tap Canvas/SecMenu/SecToggle5", "tap " + Game.Items + "/#1/Toggle");
        Assert.Equal("decorate_background_1", Game.Sprite("Background"));
        Assert.All(UIController.Instance.BodyList, b => Assert.Equal("4501", b.GetComponent<BodyDecorator>().BodyTemplate.Background.Id));
        game.NoException();
    }

    [Fact]
    public void ColourAnItem()
    {
        using var game = new Game();
        game.Run("tap Canvas/FirMenu/FirToggle2", "tap " + Game.Items + "/#0/Toggle");
        // Choosing this upper opens the colour box with five entries, of which #2 is locked.
        Assert.True(Game.Find("Canvas/ThirContentDup/ColorBox").activeSelf);
        Assert.Equal(5, Game.Find(Game.Box).transform.childCount);
        Assert.True(Game.Find(Game.Box + "/#2/LockedMask").activeSelf);

        // A sprite variant swaps the upper's sprite to b and stores its resource path as Color; a
        // colour-lump entry tints the Base renderer instead and sets ColorType to ColorLump.
        game.Run("tap " + Game.Box + "/#1/Toggle");
        Assert.Equal("b", Game.Sprite(Upper));
        Assert.Equal("Props/Clothes/Upper/clothes_upper_0/b", Decorator.BodyTemplate.Upper.Color);
        game.Run("tap " + Game.Box + "/#4/Toggle");
        Assert.Equal("#E8C0A0FF", Game.Get<SpriteRenderer>(Upper + "/Base").color.ToString());
        Assert.Equal("ColorLump", Decorator.BodyTemplate.Upper.ColorType);

        // Tapping the body closes the colour box.
        game.Run("tap Character/Body");
        Assert.False(Game.Find("Canvas/ThirContentDup/ColorBox").activeSelf);

        // A left-eye colour tints only the left eye's Base1, the right eye's Base2 keeps its
        // colour, and the recorder stores the colour path as LastEye.LeftColor.
        game.Run("tap Canvas/FirMenu/FirToggle0", "tap Canvas/SecMenu/SecToggle2", "tap " + Game.Items + "/#1/Toggle",
            "tap Canvas/ThirContentDup/EyeColorBox/LeftColorBox/Scroll View/Viewport/Content/#1/Toggle");
        Assert.Equal("#C08860FF", Game.Get<SpriteRenderer>("Character/Body/Faces/Eye/LeftEye/Base1").color.ToString());
        Assert.Equal("#F9E0D2FF", Game.Get<SpriteRenderer>("Character/Body/Faces/Eye/RightEye/Base2").color.ToString());
        Assert.Equal("ColorLumps/Eye/RGB/b", Recorder.LastEye.LeftColor);
        game.NoException();
    }

    [Fact]
    public void GachaColourShowsOnlyOnceOwned()
    {
        using var game = new Game();
        // With the gacha upper owned but none of its colours, its box has two entries; after
        // colour b is owned and the item reopened, the box has three and the upper shows sprite b.
        DataManager.Instance.DataUser.OwnedPropList.Add(new PropRecord("20G001", EUnlockType.Gacha));
        game.Run("tap Canvas/FirMenu/FirToggle2", "tap " + Game.Items + "/#0/Toggle");
        Assert.Equal(2, Game.Find(Game.Box).transform.childCount);
        DataManager.Instance.DataUser.OwnedLumpList.Add(new PropRecord("20G001b", EUnlockType.Gacha));
        game.Run("tap Canvas/SecMenu/SecToggle1", "tap Canvas/SecMenu/SecToggle0", "tap " + Game.Items + "/#0/Toggle", "tap " + Game.Items + "/#0/Toggle");
        Assert.Equal(3, Game.Find(Game.Box).transform.childCount);
        Assert.Equal("b", Game.Sprite(Upper));
        // The box entries after the first map in order to ColorLumps/Clothes/a and
        // ColorLumps/Clothes/b.
        game.Run("tap " + Game.Box + "/#1/Toggle");
        Assert.Equal("ColorLumps/Clothes/a", Decorator.BodyTemplate.Upper.Color);
        game.Run("tap " + Game.Box + "/#2/Toggle");
        Assert.Equal("ColorLumps/Clothes/b", Decorator.BodyTemplate.Upper.Color);
        game.NoException();
    }

    [Fact]
    public void DuplicateContentFollowsTheList()
    {
        using var game = new Game();
        // Scrolling the item list by 120 moves the duplicate content by the same 120, so the two
        // stay aligned.
        game.Run("tap Canvas/FirMenu/FirToggle2", "scroll Canvas/ItemScroll 120");
        Assert.Equal(120, ((RectTransform)Game.Find("Canvas/ThirContentDup").transform).anchoredPosition.y);
    }

    [Fact]
    public void GarmentsExcludeEachOther()
    {
        using var game = new Game();
        var props = DataManager.Instance.DataProps;
        // On a bare Template, an upper removes a dress, pants remove a lower but keep the upper,
        // and a dress removes upper, lower and pants.
        var t = new Template();
        props.DressList[0].AddToTemplate(t);
        props.UpperList[0].AddToTemplate(t);
        Assert.Null(t.Dress);
        props.LowerList[0].AddToTemplate(t);
        props.PantsList[0].AddToTemplate(t);
        Assert.Null(t.Lower);
        Assert.NotNull(t.Upper);
        props.DressList[0].AddToTemplate(t);
        Assert.True(t.Upper == null && t.Lower == null && t.Pants == null);

        var body = Game.Find("Character/Body").transform;
        // Load applies the same rules to the live body's renderers; an upper loaded over a dress
        // removes the dress and brings back the default lower clothes_lower_0, not the lower
        // loaded earlier.
        props.PantsList[1].Load(body);
        Assert.Null(Game.Sprite("Character/Body/Clothes/Lower"));
        props.LowerList[1].Load(body);
        Assert.Null(Game.Sprite("Character/Body/Clothes/Pants"));
        props.DressList[0].Load(body);
        props.UpperList[1].Load(body);
        Assert.Null(Game.Sprite("Character/Body/Clothes/Dress"));
        Assert.Equal("clothes_lower_0", Game.Sprite("Character/Body/Clothes/Lower"));
    }

    [Fact]
    public void RecorderExclusions()
    {
        using var game = new Game();
        // Recording 22 drops 21, recording 23 drops 20 and 22, and recording 20 again drops 23;
        // the index returned is the last one recorded for that key.
        Recorder.RecordSelected("20", 1);
        Recorder.RecordSelected("21", 1);
        Recorder.RecordSelected("22", 2);
        Assert.False(Recorder.TryGetRecord("21", out _));
        Recorder.RecordSelected("23", 0);
        Assert.False(Recorder.TryGetRecord("20", out _) || Recorder.TryGetRecord("22", out _));
        Recorder.RecordSelected("20", 3);
        Assert.False(Recorder.TryGetRecord("23", out _));
        Assert.True(Recorder.TryGetRecord("20", out int index) && index == 3);
    }

    [Fact]
    public void PickerOffersFreeAndVideoItemsOnly()
    {
        using var game = new Game();
        // SelectPropArray returns these ids in this order for 20 and 31, and null for 99.
        Assert.Equal(new[] { "2000", "2001", "2002" }, Streategy.SelectPropArray("20").Select(p => p.Id));
        Assert.Equal(new[] { "3100", "3101" }, Streategy.SelectPropArray("31").Select(p => p.Id));
        Assert.Null(Streategy.SelectPropArray("99"));
    }
}
