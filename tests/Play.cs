using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Starts a scene through the host, with a data folder of its own, and types the player's commands.
static class Play
{
    public static void Start(string scene, string dataFolder = null)
    {
        Engine.SetDataPath(dataFolder ?? Path.Combine(Path.GetTempPath(), "rhr-" + Guid.NewGuid().ToString("N")));
        Host.Start(scene);
    }

    public static string Run(params string[] commands) => string.Concat(commands.Select(Host.Execute));
}

// A test class whose every run must log no exception from the game (cleared where a test meets the game's own).
public abstract class NoExceptions : IDisposable
{
    protected string errors = "";
    readonly Application.LogCallback log;
    protected NoExceptions() => Application.logMessageReceived += log = (m, s, t) => errors += t == LogType.Exception ? m + "\n" : "";
    public void Dispose() { Application.logMessageReceived -= log; Assert.True(errors == "", errors); }
}
