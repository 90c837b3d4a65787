/*
 * Checks the level as a whole: services created and wired into scene objects, the clock across the
 * night, each way a level ends, and pausing with Escape. NoDrain sets all three temperature rates
 * to zero. This keeps the stove from ending the level during the long waits of the clock test.
 */
using UnityEngine;
using Xunit;

public class LevelTests
{
    static void NoDrain()
    {
        var settings = Play.Service<TemperatureSettingsSO>();
        settings.LowRPS = settings.MiddleRPS = settings.HighRPS = 0f;
    }

    [Fact]
    public void LevelContextCreatesWiresAndDrivesTheServices()
    {
        Play.InGame("wait 1");
        Assert.InRange(Play.Service<LevelTimer>().CurrentTimer.CurrentValue, 1.05f, 1.15f);
        var temperature = Play.Service<TemperatureSystem>();
        Assert.True(temperature.Temperature.CurrentValue < 100f);
        // Play.Field reads the private field, so Assert.Same proves that each component holds the
        // very instance the level created.
        Assert.Same(Play.Service<DragAndDropService>(), Play.Field(Scenes.Find("log 1").GetComponent<TestDrag>(), "_dragAndDropService"));
        Assert.Same(temperature, Play.Field(Scenes.Find("stove").GetComponent<CookPlate>(), "_temperatureSystem"));

        // Unloading the scene disposes the services: the temperature no longer drains.
        Play.Run("button exit", "wait 0.1");
        float left = temperature.Temperature.CurrentValue;
        Play.Run("wait 1");
        Assert.Equal(left, temperature.Temperature.CurrentValue);
    }

    [Fact]
    public void ClockShowsTheNightFrom22To06()
    {
        Play.InGame();
        NoDrain();
        Assert.Contains("| 22:00 |", Play.Run("wait 0"));
        // Eight hours pass in about 300 s. Waiting 150.4 s shows 02:00, and 150 s more reaches
        // 06:00.
        Assert.Contains("| 02:00 |", Play.Run("wait 150.4"));
        Assert.Contains("| 06:00 |", Play.Run("wait 150"));
    }

    [Fact]
    public void NightOverShowsCompletionAndKeepsTimeFrozen()
    {
        // Played through: the stove open, a cup whenever coffee falls to about 80, a log at 50 and 100 s.
        Play.InGame("mouse 200 200", "mouse down", "mouse up", "wait 50");
        // Each tuple holds a log to drag onto the stove (or null), a cup to give the drinker, and
        // the wait before the next round. With the first 50 s the waits add up to about 305 s,
        // just past the end of the night.
        foreach (var (log, cup, wait) in new[] { ("150 50", "300 50", "48.8"), ("200 50", "250 50", "32"),
            (null, "350 50", "32"), (null, "400 50", "32"), (null, "450 50", "110") })
        {
            if (log != null) Play.Run(Play.Drag(log, "200 200"));
            Play.Run(Play.Drag(cup, "700 100"));
            Play.Run($"wait {wait}");
        }
        // Escape after the night is over must not resume the game: the completion overlay stays
        // and timeScale stays 0, and the resume button leaves it at 0 as well.
        var output = Play.Run("key escape down", "key escape up", "wait 0");
        Assert.Contains("| 06:00 |", output);
        Assert.Contains("completion overlay", output);
        Assert.DoesNotContain("temperature overlay", output);
        Assert.DoesNotContain("coffee overlay", output);
        Assert.Equal(0f, Time.timeScale);
        Play.Run("button resume");
        Assert.Equal(0f, Time.timeScale);
    }

    [Fact]
    public void ColdStoveOrNoCoffeeEndsTheLevelWithItsOverlay()
    {
        // Coffee falls at 0.4/s for 100 s and at 0.6/s after that, so from 100 it is empty by 200
        // s. The temperature is still near 20 at that point, so the coffee ends the level first.
        var output = Play.InGame("wait 201");
        Assert.Contains("shown: pause menu, coffee overlay", output);
        Assert.Equal(0f, Time.timeScale);

        Play.InGame();
        // A drain of 10/s empties the temperature in about 10 s. The coffee added at 5 s keeps
        // coffee above zero, so only the temperature overlay appears.
        Play.Service<TemperatureSettingsSO>().LowRPS = 10f;
        Play.Run("wait 5");
        Play.Service<CoffeeSystem>().AddCoffee();
        output = Play.Run("wait 6");
        Assert.Contains("shown: pause menu, temperature overlay", output);
        Assert.DoesNotContain("coffee overlay", output);
    }

    [Fact]
    public void EscapePausesAndResumesAndExitGoesBackToTheMenu()
    {
        var output = Play.InGame("key escape down", "key escape up", "wait 1");
        Assert.Contains("shown: pause menu", output);
        Assert.Equal(0f, Time.timeScale);
        // The wind ambience must stop with the pause and play again on resume.
        var wind = Scenes.Find("Wind").GetComponent<AudioSource>();
        Assert.False(wind.isPlaying);

        output = Play.Run("key escape down", "key escape up", "wait 0.1");
        Assert.Contains("shown: nothing", output);
        Assert.Equal(1f, Time.timeScale);
        Assert.True(wind.isPlaying);

        Play.Run("key escape down", "key escape up", "button resume");
        Assert.Equal(1f, Time.timeScale);

        output = Play.Run("key escape down", "key escape up", "button exit", "wait 0.1");
        Assert.Contains("[screen] MenuScene", output);
        Assert.Equal(1f, Time.timeScale);
    }
}
