using UnityEngine;
using Xunit;

public class SoundTests : EngineTest
{
    [Fact]
    public void PlaySoundFindsClipInTheScenesSoundBank()
    {
        new GameObject("GameEngine").AddComponent<GameEngine>();
        var bank = new GameObject("SoundsForThisLevel").AddComponent<SoundsForThisLevel>();
        bank.AllSoundsForLevel = new[] { new AudioClip("Horn", 2f), new AudioClip("Crash", 1f) };

        AudioSource horn = GameEngine.PlaySound("Horn");
        Assert.Equal("Horn", horn.clip.name);
        Assert.True(horn.isPlaying);
        Assert.Null(GameEngine.PlaySound("Siren"));
    }

    [Fact]
    public void MusicPlaysAtTheSavedVolumeAndSoundsFadeOut()
    {
        PlayerPrefs.SetInt("MusicVolumeAjusted", 1);
        PlayerPrefs.SetFloat("MusicVolume", 0.5f);
        PlayerPrefs.SetFloat("FXVolume", 1f);
        new GameObject("GameEngine").AddComponent<GameEngine>();
        var music = new GameObject("Music", typeof(AudioSource)).GetComponent<AudioSource>();
        music.transform.parent = new GameObject("Sounds").transform;
        music.clip = new AudioClip("Theme", 60f);
        new GameObject("SoundsForThisLevel").AddComponent<SoundsForThisLevel>().AllSoundsForLevel = new[] { new AudioClip("Siren", 2f) };

        GameEngine.PlayMusic();
        Assert.True(music.isPlaying);
        Assert.Equal(0.5f, music.volume);

        AudioSource siren = GameEngine.PlaySound("Siren", true);
        GameEngine.FadeOutAndDestroySound("Siren", 1f);
        GameEngine.FadeMasterVolume(0f, 1f);
        EngineHost.Advance(0.5f);
        Assert.InRange(siren.volume, 0.01f, 0.99f);
        EngineHost.Advance(1f);
        Assert.False(siren);
        Assert.Equal(0f, AudioListener.volume);
    }
}
