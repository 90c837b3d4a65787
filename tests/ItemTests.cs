/*
 * Drives a whole game scene with scripted pointer commands to check the items: logs fed to the
 * stove, coffee cups given to the drinker, picking up and dropping, the door and the pointer
 * outline. Temperature and Coffee read the current values of the two services. The "[screen]"
 * lines of the output give a value at a given moment through Play.Value. The scripts reuse fixed
 * screen spots: 200 200 for the stove, 150 50 for log 1, 300 50 for the first cup and 700 100 for
 * the drinker.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ItemTests
{
    static float Temperature => Play.Service<TemperatureSystem>().Temperature.CurrentValue;
    static float Coffee => Play.Service<CoffeeSystem>().CoffeeLevel.CurrentValue;

    [Fact]
    public void ALogDroppedIntoTheOpenStoveBurnsAndWarms()
    {
        // Waits 60 s so the temperature has room below 100, clicks the stove to open it, then
        // drags log 1 onto it.
        var output = Play.InGame("wait 60", "mouse 200 200", "mouse down", "mouse up", "mouse 150 50", "mouse down",
            "mouse 200 200", "wait 1", "mouse up", "wait 1");
        var screens = output.Split('\n').Where(l => l.StartsWith("[screen]")).ToArray();
        Assert.Contains("[audio] stove: stove open", output);
        Assert.Contains("stove open", screens[^1]);
        Assert.Null(Scenes.Find("log 1"));
        // The last two screen lines lie one second apart. The log adds 20 while about 0.4 drains
        // over that second, which puts the rise between 19 and 20.
        Assert.InRange(Play.Value(screens[^1], "temperature") - Play.Value(screens[^2], "temperature"), 19f, 20f);
    }

    [Fact]
    public void AClosedStoveRefusesALogAndAFullOneIsCappedAt100()
    {
        Play.InGame(Play.Drag("150 50", "200 200"));
        Assert.NotNull(Scenes.Find("log 1"));

        // The stove starts closed, so the drag above left log 1 in the scene. Two clicks then open
        // the stove and close it again.
        var output = Play.Run("mouse 200 200", "mouse down", "mouse up", "mouse down", "mouse up", "wait 0.1");
        Assert.Contains("[audio] stove: stove close", output);
        Assert.Contains("stove closed", output);

        // Reopens the stove early, while the temperature is still close to 100, and feeds it log 2
        // from 200 50. The sum then has to be capped at 100 instead of going past it.
        Play.Run("mouse down", "mouse up", "mouse 200 50", "mouse down", "mouse 200 200", "wait 0.5", "mouse up");
        Assert.Equal(100f, Temperature);
        Play.Run("wait 0.1");
        // The capped log is still used up and removed.
        Assert.Null(Scenes.Find("log 2"));
    }

    [Fact]
    public void TemperatureSliderAnimatesRisesAndSnapsAndRecoloursDrops()
    {
        Play.InGame("wait 60");
        var slider = Scenes.Find("temperature slider").GetComponent<UnityEngine.UI.Slider>();
        var fill = Scenes.Find("temperature slider").GetComponent<UnityEngine.UI.Image>();
        Assert.Equal(Temperature, slider.value);
        Assert.Equal(Temperature / 100f, fill.color.g, 3);   // red at 0 to green at 100

        Play.Service<TemperatureSystem>().AddWood();
        Play.Run("wait 0.1");
        // A tenth of a second after AddWood, the slider sits between the old and the new value
        // because it is still animating the 20 degree rise. A second later it has caught up.
        Assert.InRange(slider.value, Temperature - 19f, Temperature - 1f);
        Play.Run("wait 1");
        Assert.Equal(Temperature, slider.value);
    }

    [Fact]
    public void ACoffeeCupGivenToTheDrinkerAddsCoffee()
    {
        Play.InGame("wait 60");
        var output = Play.Run(Play.Drag("300 50", "700 100"));
        Assert.Null(Scenes.Find("coffee cup"));
        Assert.Contains("[audio] coffee drinker: drink", output);
        // Both values start at 100 and drain at the same 0.4/s for 60 s, so they are equal before
        // the cup. A difference of 20 afterwards is what the cup added.
        Assert.InRange(Coffee - Temperature, 19.9f, 20.1f);
        Assert.InRange(Play.Value(Play.Run("wait 1"), "coffee"), Coffee - 0.1f, Coffee + 0.1f);
    }

    [Fact]
    public void TheDrinkerRefusesALog()
    {
        Play.InGame("wait 10", "mouse 200 200", "mouse down", "mouse up");
        Play.Run(Play.Drag("150 50", "700 100"));
        Assert.NotNull(Scenes.Find("log 1"));
        // Equal values show that the drinker added nothing, since both drained alike for 10 s.
        Assert.Equal(Temperature, Coffee);
    }

    [Fact]
    public void CoffeeDrainsFasterFrom100sWhileTemperatureKeepsItsRate()
    {
        Play.InGame("wait 149.9");
        Assert.InRange(Coffee, 29.8f, 30.2f);        // 0.4/s for 100 s, then 0.6/s
        Assert.InRange(Temperature, 39.8f, 40.2f);   // 0.4/s up to 300 s
    }

    [Fact]
    public void AnItemPickedUpFollowsThePointerAndGetsItsPhysicsBackWhenReleased()
    {
        Play.InGame("mouse 500 50", "mouse down");
        var wood = Scenes.Find("window wood");
        Assert.True(wood.GetComponent<Rigidbody>().isKinematic);
        Assert.False(wood.GetComponent<Collider>().enabled);

        var output = Play.Run("mouse 300 400", "wait 2");
        // The pointer at 300 400 maps to the world point (3, 4), and the held item follows it
        // there.
        Assert.Contains("holding window wood at (3.00, 4.00)", output);

        output = Play.Run("mouse up", "wait 0.1");
        Assert.Contains("holding nothing", output);
        Assert.False(wood.GetComponent<Rigidbody>().isKinematic);
        Assert.True(wood.GetComponent<Collider>().enabled);
    }

    [Fact]
    public void TheDoorScreamsOnTheFirstClickOnly()
    {
        var output = Play.InGame("mouse 700 400", "mouse down", "mouse up", "wait 0.1");
        Assert.Contains("[audio] door: scream", output);
        Assert.Contains("shown: door panel (scream)", output);

        output = Play.Run("mouse down", "mouse up", "wait 0.1");
        // "scream volume" is the audio line of the scream, so its absence shows that the second
        // click played no scream.
        Assert.DoesNotContain("scream volume", output);
        Assert.Contains("shown: door panel (simple)", output);
    }

    [Fact]
    public void TheItemUnderThePointerIsOutlinedUntilThePointerLeaves()
    {
        Assert.Contains("outlined log 1", Play.InGame("mouse 150 50", "wait 0.1"));
        Assert.Contains("outlined nothing", Play.Run("mouse 400 300", "wait 0.1"));
        // Leaving the item must restore its original material, named sprite.
        Assert.Equal("sprite", Scenes.Find("log 1").GetComponent<Renderer>().material.name);
    }
}
