/*
 * Launches two Player.dll processes through dotnet, each with its own PLAYERPREFS_DIR under a
 * per-test temp directory. The test talks to them only through standard input and output. It types
 * commands into each process and polls the collected output for log text: first the device's
 * server start and the editor's connection, then the messages the editor sends to the device. The
 * using blocks dispose the copies, killing any still running, and the class's Dispose then deletes
 * the temp directory.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using Xunit;

/// Two running copies of the player: a device that serves the debug link and an editor that joins
/// it and sends the device a message (job 18).
public class RemoteLinkTests : IDisposable
{
    /// <summary>
    /// The folder is named with a fresh GUID, and xUnit builds a new instance per test, so no two
    /// runs share prefs folders.
    /// </summary>
    readonly string dir = Path.Combine(Path.GetTempPath(), "link-" + Guid.NewGuid().ToString("N"));

    sealed class Copy : IDisposable
    {
        readonly Process process;
        readonly StringBuilder output = new StringBuilder();

        public Copy(string prefs, string args)
        {
            Directory.CreateDirectory(prefs);
            var info = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Player.dll") + " " + args)
            {
                RedirectStandardInput = true, RedirectStandardOutput = true, UseShellExecute = false
            };
            info.Environment["PLAYERPREFS_DIR"] = prefs;
            process = Process.Start(info);
            // The handler runs on a reader thread, so the buffer is written and read under one
            // lock. It is attached before BeginOutputReadLine so no line is missed.
            process.OutputDataReceived += (s, e) => { lock (output) output.AppendLine(e.Data); };
            process.BeginOutputReadLine();
        }

        public void Type(string line) { process.StandardInput.WriteLine(line); }

        /// <summary>
        /// Polls every 100 ms for seconds times ten tries, so 120 gives about two minutes. Output
        /// is never cleared, so text logged earlier still matches.
        /// </summary>
        public bool WaitFor(string text, int seconds)
        {
            for (int i = 0; i < seconds * 10; i++)
            {
                lock (output) if (output.ToString().Contains(text)) return true;
                Thread.Sleep(100);
            }
            return false;
        }

        public void Dispose()
        {
            if (!process.HasExited) process.Kill();
            process.Dispose();
        }
    }

    [Fact]
    public void EditorCopySendsTheDeviceAMessage()
    {
        using (var device = new Copy(Path.Combine(dir, "device"), "--debug"))
        using (var editor = new Copy(Path.Combine(dir, "editor"), "--debug --editor"))
        {
            device.Type("wait 40");
            Assert.True(device.WaitFor("Mobile Toolkit server started", 120));
            editor.Type("wait 40");
            Assert.True(editor.WaitFor("Mobile Toolkit connected to device", 120));
            editor.Type("send ClientServer SendInfoToServer hello from the editor");
            Assert.True(device.WaitFor("ReceiveInfoFromClient:hello from the editor", 60));
            Assert.False(editor.WaitFor("Network already started as Client", 2));

            editor.Type("send ClientServer SendInfoToServer Set Active True");   // nothing selected yet
            // The sequence ends with a NoSuchObject selection followed by Set Active False, which
            // must neither hide CreditsButton nor throw.
            foreach (string line in new[] { "Select GameObject,CreditsButton", "Set Active False", "Select GameObject,SettingsButton",
                                            "Select GameObject,CreditsButton", "Set Active True", "Select GameObject,NoSuchObject", "Set Active False", "done" })
                editor.Type("send ClientServer SendInfoToServer " + line);
            Assert.True(device.WaitFor("ReceiveInfoFromClient:done", 60));
            Assert.False(device.WaitFor("NullReferenceException", 1));
            device.Type("show");
            Assert.True(device.WaitFor("UIRoot/Home/CreditsButton", 30));   // on again, and left on
        }
    }

    public void Dispose() { if (Directory.Exists(dir)) Directory.Delete(dir, true); }
}
