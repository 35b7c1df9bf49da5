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
}
