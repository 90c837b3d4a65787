/*
 * Checks the game and menu music, the ambient schedule, SoundDesignManager and SoundService
 * through the "[audio]", warning and log lines the runs write. Count counts literal occurrences of
 * a text, escaping it so that brackets and colons are not read as regex syntax. Several tests set
 * private fields with Play.SetField, such as track durations or the random generator, to make
 * timing short or choices repeatable.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class SoundTests
{
    static int Count(string output, string text) => Regex.Matches(output, Regex.Escape(text)).Count;

    [Fact]
    public void GameMusicStartsWithTheSceneAndStopsWhenItUnloads()
    {
        var output = Play.InGame();
        Assert.Contains("[audio] AudioManager: track 1", output);
        Assert.NotNull(SoundDesignManager.Instance);
        Assert.False(AudioManagerMenu.Instance.GetComponent<AudioSource>().isPlaying);
        var music = AudioManager.Instance.GetComponent<AudioSource>();
        Assert.True(music.isPlaying);

        Play.Run("button exit", "wait 0.1");
        Assert.False(music.isPlaying);
    }

    [Fact]
    public void PlaylistPlaysTheTracksInTurnUntilTheTotalDuration()
    {
        Play.InGame();
        // A 1 s track and a 2.5 s total give track 1, track 2, then track 1 again. The total cuts
        // that third track off, and then the music stops.
        Play.SetField(AudioManager.Instance, "trackDuration", 1f);
        Play.SetField(AudioManager.Instance, "totalGameDuration", 2.5f);
        var output = Play.Capture(AudioManager.Instance.StartGameMusic) + Play.Run("wait 2.7");
        var tracks = Regex.Matches(output, @"AudioManager: (track \d)").Select(m => m.Groups[1].Value);
        Assert.Equal(new[] { "track 1", "track 2", "track 1" }, tracks);
        Assert.Contains("total game duration reached", output);
        Assert.False(AudioManager.Instance.GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void SetMasterVolumeClampsAppliesAndSaves()
    {
        Play.InGame();
        AudioManager.Instance.SetMasterVolume(-0.5f);
        Assert.Equal(0f, AudioListener.volume);
        Assert.Equal(0f, AudioManager.Instance.GetComponent<AudioSource>().volume);
        // The fallback of 1 passed to GetFloat would show if nothing had been saved, so reading 0
        // proves that -0.5 was clamped and stored.
        Assert.Equal(0f, PlayerPrefs.GetFloat("master_volume", 1f));
    }

    [Fact]
    public void AmbientSoundsPlayOnTheirScheduleAndStopWithTheScene()
    {
        var output = Play.InGame("wait 29.8");
        Assert.Equal(1, Count(output, "[audio] Megafon: start message"));
        Assert.Equal(1, Count(output, "[audio] Wind: wind 2"));          // after wind 1's 20 s
        Assert.Equal(0, Count(output, "[audio] GlobasSoundSystem"));

        output = Play.Run("wait 10.3");
        Assert.Equal(1, Count(output, "[audio] Wind: wind 1"));          // again after wind 2's 15 s
        // Up to about 40.1 s the wind has played 1, then 2 at 20 s, then 1 again at 35 s, and the
        // scary sound has played once.
        Assert.Equal(1, Count(output, "[audio] GlobasSoundSystem: scary"));

        output = Play.Run("button exit", "wait 60");
        // For a full minute after exit, no ambient sound may play and no error may be logged.
        Assert.Equal(0, Count(output, "[audio] Wind"));
        Assert.Equal(0, Count(output, "[audio] GlobasSoundSystem"));
        Assert.DoesNotContain("[error]", output);
    }

    [Fact]
    public void SoundDesignPlaysNamedSoundsAndRandomOnesOnRegisteredSources()
    {
        var output = Play.InGame("wait 5.5");                                 // autoTrigger after 5 s
        Assert.Matches(@"\[SoundDesignManager\] Played '\w+' on '(stove|door)'", output);

        AudioSource sfx = null;
        // PlaySound returns the temporary source it made for the sound, named Sfx_ plus the
        // sound's name.
        output = Play.Capture(() => sfx = SoundDesignManager.Instance.PlaySound("creak"));
        Assert.Contains("[audio] Sfx_creak: creak volume 1", output);
        Play.Run("wait 2.2");
        // Compared with == rather than Assert.Null, because a destroyed Unity object equals null
        // only through Unity's overloaded operator.
        Assert.True(sfx == null);                                             // removed after the clip
        Assert.Contains("Sfx_creak", Play.Capture(() => SoundDesignManager.Instance.PlaySoundAt("creak", Vector3.zero, 0.5f)));
        var door = Scenes.Find("door").GetComponent<SoundSource>();
        // The door accepts knock but refuses creak.
        Assert.True(door.CanPlaySound("knock"));
        Assert.False(door.CanPlaySound("creak"));

        Play.SetField(door, "volume", 0.5f);                                  // applied once, not squared
        output = Play.Capture(() => { door.PlaySound(); door.PlayClipAtSource(door.GetComponent<AudioSource>().clip); });
        Assert.Equal(2, Count(output, "[audio] door: scream volume 0.5"));
    }

    [Fact]
    public void RandomSoundsAvoidRepeatingTheSource()
    {
        Play.InGame();
        // A seeded generator makes the twelve picks the same on every run.
        Play.SetField(SoundDesignManager.Instance, "_rng", new System.Random(7));
        var output = Play.Capture(() =>
        {
            for (int i = 0; i < 12; i++) SoundDesignManager.Instance.PlayRandomFromRegistered();
        });
        var sources = Regex.Matches(output, @"Played '\w+' on '(\w+)'").Select(m => m.Groups[1].Value).ToList();
        Assert.Equal(12, sources.Count);
        // Zipping the list with itself shifted by one pairs each source with the one before it,
        // and no pair may match.
        Assert.All(sources.Skip(1).Zip(sources), pair => Assert.NotEqual(pair.First, pair.Second));
    }

    [Fact]
    public void UnknownSoundsAndMissingSourcesOnlyWarn()
    {
        Play.InGame();
        var manager = SoundDesignManager.Instance;
        // An unknown name returns null and logs a warning instead of throwing.
        var output = Play.Capture(() => Assert.Null(manager.PlaySound("howl")));
        Assert.Contains("[warning] [SoundDesignManager] PlaySound: sound 'howl' not found", output);

        Play.Run("button exit", "wait 0.1");                                  // the stove and the door unregister
        output = Play.Capture(manager.PlayRandomFromRegistered);
        Assert.Contains("[warning] [SoundDesignManager] No registered SoundSource", output);
    }

    [Fact]
    public void SoundServicePlaysAtTheMasterVolume()
    {
        Game.Start();
        // Each volume is multiplied by the master 0.5: 0.8 gives 0.4 and the default gives 0.5.
        // Null clips produce no line at all.
        var settings = ScriptableObject.CreateInstance<AudioSettingsSO>();
        settings.MasterVolume = 0.5f;
        var service = new SoundService(settings);
        var clip = AudioClip.Create("ding", 44100, 1, 44100, false);
        var speaker = new GameObject("speaker").AddComponent<AudioSource>();
        var output = Play.Capture(() =>
        {
            service.Play2D(clip, 0.8f);
            service.Play2D(clip);
            service.Play2D(null);
            service.PlaySpatial(clip, speaker);
            service.PlaySpatial(null, speaker);
        });
        Assert.Equal(new[] { "[audio] SoundService: ding volume 0.4", "[audio] SoundService: ding volume 0.5", "[audio] speaker: ding volume 0.5" },
            output.Trim().Split('\n').Select(l => l.Trim()));
    }
}
