/*
 * Checks that a fresh game dresses the character in the default outfit, hair, eye and pose
 * sprites. It also checks the skin tint and that four templates are loaded.
 */
using Xunit;

public class StartTests
{
    [Fact]
    public void FirstBodyWearsTheInitialOutfit()
    {
        using var game = new Game();
        Assert.Equal("clothes_upper_0", Game.Sprite("Character/Body/Clothes/Upper"));
        Assert.Equal("clothes_lower_0", Game.Sprite("Character/Body/Clothes/Lower"));
        Assert.Equal("Bang0_base", Game.Sprite("Character/Body/Hair/Bangs/Base"));
        Assert.Equal("eye0l_base1", Game.Sprite("Character/Body/Faces/Eye/LeftEye/Base1"));
        Assert.Equal("Normal_base", Game.Sprite("Character/Body/Clothes/Outer/Pose/Base"));
        // Skin tint is matched through the renderer colour's string form as hex RGBA.
        Assert.Equal("#F9E0D2FF", Game.Get<UnityEngine.SpriteRenderer>("Character/Body/Faces/Skin/Base").color.ToString());
        Assert.Equal(4, DataManager.Instance.DataTemplateLibrary.TemplateList.Count);
        game.NoException();
    }
}
