// The player: the host that Unity would be for the game's scripts. It registers a builder for each
// scene the game loads, loads Loading first and runs the frame loop in real time, printing the
// game's log. Commands typed on standard input let a person play ("help" lists them).
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Threading;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        string variant = "Toms4x4";
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--variant" && i + 1 < args.Length) variant = args[++i];
            else if (args[i] == "--debug") Scenes.DebugMode = true;
            else if (args[i] == "--editor") Application.isEditor = true;
        }
        Scenes.Register(variant);
        EngineHost.LoadScene("Loading");

        var input = new BlockingCollection<string>();
        var reader = new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null) input.Add(line);
        });
        reader.IsBackground = true;
        reader.Start();

        var clock = Stopwatch.StartNew();
        float skipped = 0f;
        while (!Application.QuitRequested)
        {
            string command;
            while (!Application.QuitRequested && input.TryTake(out command))
            {
                float before = Time.unscaledTime;
                if (!Commands.Run(command)) return 0;
                skipped += Time.unscaledTime - before;
            }
            double ahead = Time.unscaledTime - skipped - clock.Elapsed.TotalSeconds;
            if (ahead > 0) Thread.Sleep(TimeSpan.FromSeconds(Math.Min(ahead, 0.05)));
            else EngineHost.Step();
        }
        PlayerPrefs.Save();
        return 0;
    }
}
