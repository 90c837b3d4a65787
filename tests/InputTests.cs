/*
 * Checks that InputService turns scripted keyboard and mouse commands into its Move, Fire,
 * FireCanceled and Escape streams. It also checks that switching the action map or toggling input
 * decides which commands reach those streams. Listen subscribes to all four streams and records
 * each emission as a line of text, so a test can compare the whole sequence at once.
 */
using System.Collections.Generic;
using System.Globalization;
using R3;
using Xunit;

public class InputTests
{
    static List<string> Listen(InputService input)
    {
        var events = new List<string>();
        // Uses the invariant culture and two decimals so the expected strings match in any locale.
        // A diagonal press of d and w gives 0.71 on each axis, the normalised length of (1, 1).
        input.Move.Subscribe(v => events.Add(string.Format(CultureInfo.InvariantCulture, "move {0:0.00} {1:0.00}", v.x, v.y)));
        input.Fire.Subscribe(_ => events.Add("fire"));
        input.FireCanceled.Subscribe(_ => events.Add("fire canceled"));
        input.Escape.Subscribe(_ => events.Add("escape"));
        return events;
    }

    [Fact]
    public void InputServiceTurnsTheGameplayMapIntoEvents()
    {
        Play.InGame();
        var events = Listen(Play.Service<InputService>());
        Play.Run("key d down", "key w down", "key d up", "key w up", "mouse down");
        Assert.Equal("fire", events[^1]);
        Play.Run("mouse up", "key escape down", "key escape up");
        Assert.Equal(new[] { "move 0.00 0.00", "move 1.00 0.00", "move 0.71 0.71", "move 0.00 1.00", "move 0.00 0.00", "fire", "fire canceled", "escape" }, events);
    }

    [Fact]
    public void SwitchingToAnUnknownMapOrTogglingInputOffSilencesIt()
    {
        Play.InGame();
        var input = Play.Service<InputService>();
        var events = Listen(input);
        // Drops the "move 0.00 0.00" that subscribing records at once, so only events caused by
        // the commands below are compared.
        events.Clear();

        input.SwitchActionMap("Menu");
        Play.Run("mouse down", "mouse up");
        input.SwitchActionMap("Gameplay");
        Play.Run("mouse down", "mouse up");
        input.ToggleInput(false);
        Play.Run("key escape down", "key escape up");
        input.ToggleInput(true);
        Play.Run("key escape down", "key escape up");
        Assert.Equal(new[] { "fire", "fire canceled", "escape" }, events);
    }
}
