/*
 * Drives the game through scripted taps and checks the state they leave behind: the menus' tween
 * directions, the arrow sprite, the character body's height, and whether the audio button mutes
 * every sound source. Both tests also require that no exception was raised along the way.
 */
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ArrowAndSoundTests
{
    static float BodyY => Game.Find("Character/Body").transform.localPosition.y;
    static string Tween(string path) => Game.Get<DOTweenAnimation>(path).Direction;
    static string Arrow => Game.Get<Image>("Canvas/UIArrow").sprite.name;

    [Fact]
    public void ArrowRaisesAndLowersTheMenus()
    {
        using var game = new Game();
        game.Run("tap Canvas/UIArrow");
        Assert.Equal(("forward", "arrow_down"), (Tween("Canvas/CollectionMenu"), Arrow));
        Assert.Equal(1.3f, BodyY, 3);

        // Picking a first-menu toggle while the menus are raised swaps the collection menu down
        // for the second menu and leaves the body raised.
        game.Run("tap Canvas/FirMenu/FirToggle2");
        Assert.Equal(("backward", "forward"), (Tween("Canvas/CollectionMenu"), Tween("Canvas/SecMenu")));
        Assert.Equal(1.3f, BodyY, 3);

        game.Run("tap Canvas/UIArrow");
        Assert.Equal(("backward", "arrow_up"), (Tween("Canvas/SecMenu"), Arrow));
        Assert.False(UIController.Instance.SecThirdMenuIsExpanding);
        Assert.Equal(0, BodyY, 3);

        // One tap raises and the next lowers, so this pair should end in the same resting state as
        // the previous collapse.
        game.Run("tap Canvas/UIArrow", "tap Canvas/UIArrow");
        Assert.Equal(("backward", "arrow_up"), (Tween("Canvas/CollectionMenu"), Arrow));
        Assert.Equal(0, BodyY, 3);
        game.NoException();
    }

    [Fact]
    public void AudioButtonMutesAndRestoresTheSounds()
    {
        using var game = new Game();
        game.Run("tap Canvas/UIGame/EditBtn", "tap Canvas/UIGame/AudioBtn", "tap Canvas/UIGame/AddBtn");
        Assert.DoesNotContain("sound: effect_add", game.Out.ToString());
        // The true argument includes inactive children, so all three of the panel's sources must
        // be muted, not just the visible ones.
        var machine = Game.Find("Canvas/GachaPanel").GetComponentsInChildren<AudioSource>(true);
        Assert.Equal(3, machine.Length);
        Assert.True(machine.Append(AudioManager.Instance.EffectSource).All(s => s.mute));

        game.Run("tap Canvas/UIGame/AudioBtn", "tap Canvas/UIGame/AddBtn");
        Assert.Contains("sound: effect_add", game.Out.ToString());
        game.NoException();
    }
}
