// Test helper: a fresh engine for each test, as Unity's domain reload gives each run of the game:
// the scripts' static fields are set back to their first values, and PlayerPrefs are kept in a
// temporary folder.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class EngineTest : IDisposable
{
    static readonly List<KeyValuePair<FieldInfo, object>> firstValues = Snapshot();
    protected readonly string prefsDir = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N"));

    protected EngineTest()
    {
        Directory.CreateDirectory(prefsDir);
        Environment.SetEnvironmentVariable("PLAYERPREFS_DIR", prefsDir);
        PlayerPrefs.Reload();
        EngineHost.Reset();
        foreach (var first in firstValues) first.Key.SetValue(null, Copy(first.Value));
    }

    protected readonly List<string> log = new List<string>();

    /// Registers the player's scenes and boots through the Loading scene; each renderer is given a
    /// higher frame cost, so the benchmark's frame rate falls after few cubes and it ends soon.
    protected void Boot(string variant = "Toms4x4", float seconds = 40f)
    {
        Debug.LogWritten += log.Add;
        EngineHost.FrameTimePerRenderer = 0.002f;
        Scenes.Register(variant);
        EngineHost.LoadScene("Loading");
        EngineHost.Advance(seconds);
    }

    protected static void Do(params string[] commands) { foreach (string c in commands) Commands.Run(c); }

    protected static string Label(string path) { return Commands.Find(path).GetComponent<UILabel>().text; }

    /// Boots, downloads pack one, picks level one in the menu and drives the showroom car onto the
    /// road, as a person does on a first start; the level's intro has played when this returns.
    /// Debug mode, when asked for, is switched on once booted, so the level has the developer tools
    /// but the Loading scene opens no remote link (port 25000) in the test process.
    protected void StartLevelOne(bool debugMode = false)
    {
        Boot();
        Scenes.DebugMode = debugMode;
        try
        {
            Do("tap Home/StartButton", "wait 2", "tap LevelPack1Button(Clone)", "wait 2", "tap ClientAcceptButton", "wait 30",
               "tap LevelEnabledItem(Clone)", "wait 8", "trigger FinalStopTrigger Jeep(Clone)", "wait 25");
        }
        finally { Scenes.DebugMode = false; }
    }

    /// Goes on from the running level to level n the way the HUD's Next button does, the pedal let go.
    protected static void GoToLevel(int n)
    {
        Do("key up 0");
        Levels.SetCurrentLevel(n.ToString());
        LevelLoadFade.FadeAndLoadLevel("Level" + n, Color.black, 3f);
        Do("wait 30");
    }

    protected bool Logged(string text) { return log.Exists(line => line.Contains(text)); }

    public void Dispose()
    {
        Debug.LogWritten -= log.Add;
        EngineHost.FrameTimePerRenderer = 0.0001f;
        EngineHost.BaseFrameTime = 1f / 60f;
        EngineHost.Reset();
        Directory.Delete(prefsDir, true);
    }

    static List<KeyValuePair<FieldInfo, object>> Snapshot()
    {
        var values = new List<KeyValuePair<FieldInfo, object>>();
        foreach (Assembly asm in new[] { typeof(GameEngine).Assembly, typeof(UILabel).Assembly })
            foreach (Type t in asm.GetTypes().Where(t => !t.IsGenericTypeDefinition))
            {
                RuntimeHelpers.RunClassConstructor(t.TypeHandle);
                foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && !f.IsLiteral) values.Add(new KeyValuePair<FieldInfo, object>(f, Copy(f.GetValue(null))));
            }
        return values;
    }

    static object Copy(object value)
    {
        if (value is Array array) return array.Clone();
        return value is IList || value is IDictionary ? Activator.CreateInstance(value.GetType(), value) : value;
    }
}
