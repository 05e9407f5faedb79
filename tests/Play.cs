using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Starts a scene through the host, with a data folder of its own, and types the player's commands.
static class Play
{
    /// <summary>
    /// Without a folder every start gets a fresh temp folder, so no earlier save is seen. Passing a
    /// folder again keeps the data across a restart.
    /// </summary>
    public static void Start(string scene, string dataFolder = null)
    {
        Engine.SetDataPath(dataFolder ?? Path.Combine(Path.GetTempPath(), "rhr-" + Guid.NewGuid().ToString("N")));
        Host.Start(scene);
    }

    /// <summary>
    /// Runs the commands in order and joins their outputs, so one "screen" at the end can be
    /// searched.
    /// </summary>
    public static string Run(params string[] commands) => string.Concat(commands.Select(Host.Execute));
}

// A test class whose every run must log no exception from the game (a test that meets one of the game's own clears it).
public abstract class NoExceptions : IDisposable
{
    protected readonly List<string> errors = new List<string>();
    readonly Application.LogCallback log;
    /// <summary>
    /// Subscribed in the constructor, so every exception logged during the test is collected.
    /// </summary>
    protected NoExceptions() => Application.logMessageReceived += log = (m, s, t) => { if (t == LogType.Exception) errors.Add(m); };

    // Clears the exceptions logged so far that were thrown in that method ("Class.Method") of the game's code.
    protected void Clear(string thrownIn) => errors.RemoveAll(e => e.Split('\n')[1].Contains(" at " + thrownIn + "("));

    /// <summary>
    /// Unsubscribes before asserting, so another test's logs never reach this list; the test fails
    /// with every message joined.
    /// </summary>
    public void Dispose() { Application.logMessageReceived -= log; Assert.True(errors.Count == 0, string.Join("\n", errors)); }
}
