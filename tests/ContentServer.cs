// Test helper: the content server stand-in (stubs/server) on 127.0.0.1:80, where the game's
// Downloader connects, for the whole run: when nothing listens there, it is started as a child
// process when the tests load and stopped when they end.
using System;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Threading;

static class ContentServer
{
    const int Port = 80;

    [ModuleInitializer]
    internal static void Start()
    {
        if (Listening()) return;
        // tests/bin/<configuration>/<framework>/ holds this assembly; the server is built beside its project.
        DirectoryInfo bin = new DirectoryInfo(AppContext.BaseDirectory.TrimEnd('/', '\\'));
        string server = Path.Combine(bin.Parent.Parent.Parent.Parent.FullName, "stubs", "server", "bin", bin.Parent.Name, bin.Name, "Server.dll");
        Process process = Process.Start(new ProcessStartInfo("dotnet", "\"" + server + "\" --port " + Port) { UseShellExecute = false, RedirectStandardOutput = true });
        process.BeginOutputReadLine();
        AppDomain.CurrentDomain.ProcessExit += (sender, e) => { if (!process.HasExited) process.Kill(); };
        for (int i = 0; i < 100 && !Listening(); i++) Thread.Sleep(100);
    }

    static bool Listening()
    {
        try { using (new TcpClient("127.0.0.1", Port)) return true; }
        catch (SocketException) { return false; }
    }
}
