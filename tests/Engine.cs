// Test helper: a fresh engine for each test, with PlayerPrefs kept in a temporary folder.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class EngineTest : IDisposable
{
    protected readonly string prefsDir = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N"));

    protected EngineTest()
    {
        Directory.CreateDirectory(prefsDir);
        Environment.SetEnvironmentVariable("PLAYERPREFS_DIR", prefsDir);
        PlayerPrefs.Reload();
        EngineHost.Reset();
    }

    public void Dispose()
    {
        EngineHost.Reset();
        Directory.Delete(prefsDir, true);
    }
}
