/*
 * Sets the saved volumes before Level 1 starts, then reads the AudioSources on the GameEngine
 * object to check which clips play, at what volume, and how quitting and FadeSoundVolume fade
 * them.
 */
using UnityEngine;
using Xunit;

/// Sounds and music by name from the scene's sound bank, at the set volumes, and their fades
/// (job 3), as Level 1 plays them.
public class SoundTests : EngineTest
{
    /// <summary>
    /// Returns the first source on GameEngine whose clip has the given name, or null when none
    /// does.
    /// </summary>
    static AudioSource Playing(string clip)
    {
        return System.Array.Find(GameObject.Find("GameEngine").GetComponents<AudioSource>(), s => s.clip != null && s.clip.name == clip);
    }

    [Fact]
    public void LevelPlaysItsBankByNameAndQuittingFadesItOut()
    {
        PlayerPrefs.SetInt("MusicVolumeAjusted", 1);
        PlayerPrefs.SetFloat("FXVolume", 0.5f);
        PlayerPrefs.SetFloat("MusicVolume", 0.8f);
        StartLevelOne();
        Assert.True(Playing("LevelMain").isPlaying);
        Assert.Equal(0.4f, Playing("LevelMain").volume);
        Do("trigger GoldCoin Jeep(Clone)");
        Assert.True(Playing("GoldCoin").isPlaying);
        Assert.Equal(0.5f, Playing("GoldCoin").volume);
        // A clip missing from the level's sound bank returns null and is logged instead of
        // throwing.
        Assert.Null(GameEngine.PlaySound("MenuIntro"));
        Assert.True(Logged("Could not find MenuIntro in sounds for this level."));
        Do("step");
        AudioSource[] sources = GameObject.Find("GameEngine").GetComponents<AudioSource>();
        // After a step, no source may be left without a clip, and the suspension sound must not be
        // duplicated.
        Assert.DoesNotContain(sources, s => s.clip == null);
        Assert.True(System.Array.FindAll(sources, s => s.clip.name == "SuspensionSound").Length <= 1);
        GameEngine.AdjustMusicVolume(0.3f);
        GameEngine.PlayMusic();
        Assert.Equal(0.3f, GameObject.Find("Sounds/Music").audio.volume);

        Do("tap HUD/LevelControl/Quit", "wait 0.5");
        // Half a second into quitting, the music is partway through its fade and the listener is
        // almost silent.
        Assert.InRange(Playing("LevelMain").volume, 0.1f, 0.9f);
        Assert.InRange(AudioListener.volume, 0f, 0.1f);
        Do("wait 1");
        Assert.Null(Playing("LevelMain"));

        Do("wait 15");
        GameEngine.FadeSoundVolume("MenuLoopMain", 0.2f, 1f, false);
        Do("wait 2");
        Assert.Equal(0.2f, Playing("MenuLoopMain").volume);
    }
}
