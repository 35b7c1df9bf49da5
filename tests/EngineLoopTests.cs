using UnityEngine;
using Xunit;

public class EngineLoopTests : EngineTest
{
    [Fact]
    public void CoroutineDestroysAfterItsTime()
    {
        var go = new GameObject("Smoke");
        go.AddComponent<DestroyAfterTime>().DestroyTime = 1f;
        EngineHost.Advance(0.9f);
        Assert.True(go);
        EngineHost.Advance(0.2f);
        Assert.False(go);
        Assert.Null(GameObject.Find("Smoke"));
    }
}
