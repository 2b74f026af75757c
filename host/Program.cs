using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Threading;
using UnityEngine;

// The start: does the engine's part (scenes, prefabs, the player loop at a real-time pace) and reads typed commands as the player's input.
public static class Program
{
    // dotnet run --project host [-- --fast] [-- --server-version V]: the game with its stand-in servers, which stop when it quits.
    // --fast runs the loop about three times faster than real time (1/30 s of game time every 10 ms), for tests.
    public static int Main(string[] args)
    {
        bool fast = Array.IndexOf(args, "--fast") >= 0;
        int v = Array.IndexOf(args, "--server-version");
        var servers = new StandInServers();
        servers.Start(0, v >= 0 ? args[v + 1] : "1");
        Environment.SetEnvironmentVariable("http_proxy", servers.ProxyUrl);
        if (Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS") == null)
            Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", Path.Combine(Environment.CurrentDirectory, "playerprefs.txt"));
        Scenes.Register();
        Engine.LoadSceneNow("MainMenu");

        var lines = new BlockingCollection<string>();
        new Thread(() => { string l; while ((l = Console.ReadLine()) != null) lines.Add(l); lines.CompleteAdding(); }) { IsBackground = true }.Start();
        var commands = new Commands(Console.Out);
        var clock = Stopwatch.StartNew();
        double last = 0, waitUntil = 0;
        while (!commands.quit)
        {
            double now = fast ? last + 1 / 30.0 : clock.Elapsed.TotalSeconds;
            Engine.Step((float)Math.Min(now - last, 0.1));
            last = now;
            if (now >= waitUntil && lines.TryTake(out string line))
                waitUntil = now + commands.Run(line);
            else if (now >= waitUntil && lines.IsCompleted) break;
            Thread.Sleep(fast ? 10 : Math.Max(0, (int)(1000 / 30.0 - (clock.Elapsed.TotalSeconds - now) * 1000)));
        }
        Engine.Quit();
        servers.Stop();
        return 0;
    }
}
