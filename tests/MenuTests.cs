/*
 * Runs the menu scene to check the intro, the menu music, the volume slider and the start and quit
 * buttons. The volume tests read the PlayerPrefs key master_volume, which persists across scene
 * loads. This is why the menu, once loaded again, starts from the saved value.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests
{
    [Fact]
    public void IntroFadesTheFirstImageInAndOutThenShowsTheSecond()
    {
        // Waits of 1, 1, 1.5, 1 and 2 s put the screen lines at about 1, 2, 3.5, 4.5 and 6.5 s.
        // The asserts below match these to the fade-in, the hold, the fade-out, the second image
        // rising and the final state.
        var screens = Play.Menu("wait 1", "wait 1", "wait 1.5", "wait 1", "wait 2").Split('\n').Where(l => l.StartsWith("[screen]")).ToArray();
        Assert.InRange(Play.Value(screens[0], "intro 1"), 0.5f, 0.8f);   // fading in
        Assert.Contains("intro 1 1.00 | intro 2 0.00", screens[1]);       // held
        Assert.InRange(Play.Value(screens[2], "intro 1"), 0.2f, 0.5f);   // fading out
        Assert.InRange(Play.Value(screens[3], "intro 2"), 0.2f, 0.5f);
        Assert.Contains("intro 1 hidden | intro 2 1.00", screens[4]);
    }

    [Fact]
    public void MenuMusicPlaysOnceAndStopsWhenTheGameStarts()
    {
        var output = Play.Menu("wait 0.1");
        Assert.Contains("[audio] AudioManagerMenu: menu music", output);
        var music = AudioManagerMenu.Instance.GetComponent<AudioSource>();
        Assert.True(music.isPlaying);

        output = Play.Run("button start", "wait 0.1", "button exit", "wait 0.1");
        Assert.False(music.isPlaying);
        // The same source after the round trip shows that the menu's audio manager outlives the
        // game scene instead of being recreated, and its music is not started a second time.
        Assert.Same(music, AudioManagerMenu.Instance.GetComponent<AudioSource>());
        Assert.DoesNotContain("menu music", output);
    }

    [Fact]
    public void VolumeSliderSetsAppliesAndSavesTheVolume()
    {
        Play.Menu("wait 0.1", "slider volume 0.3");
        Assert.Equal(0.3f, AudioManagerMenu.Instance.Volume);
        Assert.Equal(0.3f, AudioListener.volume);
        Assert.Equal(0.3f, AudioManagerMenu.Instance.GetComponent<AudioSource>().volume);
        Assert.Equal(0.3f, PlayerPrefs.GetFloat("master_volume"));

        // The menu, loaded again, starts at the saved volume.
        var output = Play.Run("button start", "wait 0.1", "button exit", "wait 0.1");
        Assert.Contains("volume 0.30", output);
    }

    [Fact]
    public void VolumeIsClampedAndMenuSavesItWithoutAnAudioManager()
    {
        Play.Menu("wait 0.1");
        // 1.4 lies above the range, so the saved value is clamped to 1.
        AudioManagerMenu.Instance.SetVolume(1.4f);
        Assert.Equal(1f, PlayerPrefs.GetFloat("master_volume"));

        // With the manager destroyed, the menu's slider still applies the volume to AudioListener
        // and saves it.
        Object.Destroy(AudioManagerMenu.Instance.gameObject);
        Play.Run("wait 0.1", "slider volume 0.6");
        Assert.Equal(0.6f, AudioListener.volume);
        Assert.Equal(0.6f, PlayerPrefs.GetFloat("master_volume"));
    }

    [Fact]
    public void StartButtonLoadsTheGameScene()
    {
        var output = Play.Menu("wait 0.1", "button start", "wait 0.1");
        Assert.Contains("[screen] GameScene | 22:00", output);
    }

    [Fact]
    public void AnEmptyStartSceneNameIsRefused()
    {
        Play.Menu("wait 0.1");
        // Blanks the private startSceneName so the start button has no scene to load. An error is
        // logged, the menu stays, and its music keeps playing.
        Play.SetField(Object.FindObjectOfType<Menu>(), "startSceneName", "");
        var output = Play.Run("button start", "wait 0.1");
        Assert.Contains("[error]", output);
        Assert.Contains("[screen] MenuScene", output);
        Assert.True(AudioManagerMenu.Instance.GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void QuitButtonEndsTheProgram()
    {
        Game.Start();
        // Game.Run returns false once the quit button has asked the engine to quit.
        Assert.False(Game.Run("button quit"));
        Assert.True(Engine.QuitRequested);
    }
}
