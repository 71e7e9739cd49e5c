/*
 * Drives the game through text commands to check how character bodies and placed decorations are
 * added, selected, moved, scaled, rotated, reordered and removed by dragging them over the trash
 * target. Each test starts a fresh Game, feeds it taps, presses, drags and pinches through Run,
 * then reads scene objects by path and the shared controller singletons. The trash target's tween
 * direction shows whether it was offered (forward), withdrawn (backward) or never played (none).
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Rendering;
using Xunit;

public class BodiesTests
{
    /// <summary>
    /// Returns the Direction string of the DOTweenAnimation at the path, compared below with
    /// forward, backward or none.
    /// </summary>
    static string Tween(string path) => Game.Get<DOTweenAnimation>(path).Direction;

    [Fact]
    public void DecorationsSpawnMoveAndGoToTheTrash()
    {
        using var game = new Game();
        // The two item-button taps spawn two children under Decorations/Animal; the second is
        // drawn at sorting order 1, above the first.
        game.Run("tap Canvas/FirMenu/FirToggle4", "tap " + Game.Items + "/#0/Button", "tap " + Game.Items + "/#1/Button");
        var animals = Game.Find("Decorations/Animal").transform;
        Assert.Equal(2, animals.childCount);
        Assert.Equal("decorate_animal_1", Game.Sprite("Decorations/Animal/#1"));
        Assert.Equal(1, animals.GetChild(1).GetComponent<SpriteRenderer>().sortingOrder);

        game.Run("press Decorations/Animal/#0", "drag 192 0");
        Assert.Equal("forward", Tween("Canvas/DeleteTrigger"));
        // A 192-pixel drag moves the decoration one local unit in x, so here 192 pixels map to one
        // unit.
        Assert.Equal(1f, animals.GetChild(0).localPosition.x, 3);
        // Passing over the trash and back onto UIGame before releasing cancels the delete, so both
        // decorations remain.
        game.Run("over Canvas/DeleteTrigger", "over Canvas/UIGame");
        Assert.Equal(2, animals.childCount);
        // Releasing while over the trash deletes the pressed decoration; the other one becomes
        // child #0 and the trash tween plays backward.
        game.Run("over Canvas/DeleteTrigger", "release");
        Assert.Equal(1, animals.childCount);
        Assert.Equal("decorate_animal_1", Game.Sprite("Decorations/Animal/#0"));
        Assert.Equal("backward", Tween("Canvas/DeleteTrigger"));

        // A press that starts on empty UI and crosses the trash deletes nothing.
        game.Run("press Canvas/UIGame", "over Canvas/DeleteTrigger", "over Canvas/UIGame", "release");
        Assert.Equal(1, animals.childCount);
        game.NoException();
    }

    [Fact]
    public void SeveralBodies()
    {
        using var game = new Game();
        // Six taps of AddBtn give only five bodies; each new body sits 0.3 further right than the
        // one before and becomes the current Body.
        for (int i = 0; i < 6; i++) game.Run("tap Canvas/UIGame/AddBtn");
        var bodies = UIController.Instance.BodyList;
        Assert.Equal(5, bodies.Count);
        Assert.Equal(new[] { 0f, .3f, .6f, .9f, 1.2f }, bodies.Select(b => (float)System.Math.Round(b.localPosition.x, 2)));
        Assert.Equal(bodies[4], BodyController.Instance.Body);

        // Pressing body #1 selects it and lifts its sorting order from 1 to 4, the top of five,
        // while #2 drops from 2 to 1, so the bodies above it shift down.
        game.Run("press Character/#1");
        Assert.True(Game.Find("Character/#1/SelectedBox").activeSelf);
        Assert.Equal(4, Game.Get<SortingGroup>("Character/#1").sortingOrder);
        Assert.Equal(1, Game.Get<SortingGroup>("Character/#2").sortingOrder);
        Assert.Equal("forward", Tween("Canvas/DeleteTrigger"));
        var body = Game.Find("Character/#1").transform;
        // From x 0.3, a drag of (96, 192) adds 96 / 192 = 0.5 in x and 192 / 192 = 1 in y, giving
        // (0.8, 1).
        game.Run("drag 96 192");
        Assert.Equal(.8f, body.localPosition.x, 3);
        Assert.Equal(1f, body.localPosition.y, 3);
        // Nine inward pinches must leave the scale at 0.4, a twist of 30 must add 15 degrees, and
        // nine outward pinches must bring the scale to 0.9.
        for (int i = 0; i < 9; i++) game.Run("pinch -75");
        Assert.Equal(.4f, body.localScale.x, 3);
        game.Run("twist 30");
        Assert.Equal(15f, body.localEulerAngles.z, 3);
        for (int i = 0; i < 9; i++) game.Run("pinch 75");
        Assert.Equal(.9f, body.localScale.x, 3);

        // Deleting the selected body removes it from BodyList and renumbers the remaining sorting
        // orders 0 to 3 in list order.
        game.Run("over Canvas/DeleteTrigger", "release");
        Assert.Equal(4, bodies.Count);
        Assert.DoesNotContain(body, bodies);
        Assert.Equal(new[] { 0, 1, 2, 3 }, bodies.Select(b => b.GetComponent<SortingGroup>().sortingOrder));
        game.Run("pinch 75");
        // By this point the captured output must name the delete sound effect_delete.
        Assert.Contains("effect_delete", game.Out.ToString());
        game.NoException();
    }

    [Fact]
    public void TheOnlyBodyIsNotOfferedToTheTrash()
    {
        using var game = new Game();
        // With only one body, pressing it leaves the trash tween unplayed and releasing over the
        // trash keeps the body.
        game.Run("press Character/Body");
        Assert.Equal("none", Tween("Canvas/DeleteTrigger"));
        game.Run("over Canvas/DeleteTrigger", "release");
        Assert.Single(UIController.Instance.BodyList);
    }

    [Fact]
    public void ClearRestoresTheOutfitAndRemovesDecorations()
    {
        using var game = new Game();
        // Puts on an upper and spawns two decorations, then taps ClearBtn; the upper returns to
        // item 2000, both decoration folders empty, and the record under 20 is dropped while the
        // one under 10 stays.
        game.Run("tap Canvas/FirMenu/FirToggle2", "tap " + Game.Items + "/#1/Toggle",
            "tap Canvas/FirMenu/FirToggle4", "tap " + Game.Items + "/#0/Button", "tap Canvas/SecMenu/SecToggle1", "tap " + Game.Items + "/#0/Button",
            "tap Canvas/UIGame/ClearBtn");
        Assert.Equal("clothes_upper_0", Game.Sprite("Character/Body/Clothes/Upper"));
        Assert.Equal("2000", Game.Get<BodyDecorator>("Character/Body").BodyTemplate.Upper.Id);
        Assert.Equal(0, Game.Find("Decorations/Animal").transform.childCount + Game.Find("Decorations/Goods").transform.childCount);
        Assert.False(Game.Get<Recorder>("Character/Body").TryGetRecord("20", out _));
        Assert.True(Game.Get<Recorder>("Character/Body").TryGetRecord("10", out _));
        game.NoException();
    }

    [Fact]
    public void EditButtonsPlayForwardThenBackward()
    {
        using var game = new Game();
        var buttons = new[] { "ClearBtn", "HelpBtn", "CommentBtn", "AudioBtn" };
        // EditBtn plays the tweens of all four edit buttons forward on the first tap and backward
        // on the second.
        game.Run("tap Canvas/UIGame/EditBtn");
        Assert.All(buttons, b => Assert.Equal("forward", Tween("Canvas/UIGame/" + b)));
        game.Run("tap Canvas/UIGame/EditBtn");
        Assert.All(buttons, b => Assert.Equal("backward", Tween("Canvas/UIGame/" + b)));
    }

    [Fact]
    public void RemoveBodyReordersAndKeepsTheHead()
    {
        using var game = new Game();
        game.Run("tap Canvas/UIGame/AddBtn", "tap Canvas/UIGame/AddBtn");
        List<Transform> bodies = UIController.Instance.BodyList;
        Transform head = bodies[0], middle = bodies[1], last = bodies[2];
        // Calls RemoveBody directly on the middle body; the last body takes its place in the list
        // with sorting order 1 and becomes the current Body.
        BodyController.Instance.Body = middle;
        BodyController.Instance.RemoveBody();
        Assert.Equal(new[] { head, last }, bodies);
        Assert.Equal(1, last.GetComponent<SortingGroup>().sortingOrder);
        Assert.Equal(last, BodyController.Instance.Body);
        // Removing the head body has no effect: the list still holds two bodies.
        BodyController.Instance.Body = head;
        BodyController.Instance.RemoveBody();
        Assert.Equal(2, bodies.Count);
    }
}
