using System;
using System.IO;
using System.Linq;
using UnityEngine;

// Starts a scene through the host, with a data folder of its own, and types the player's commands.
static class Play
{
    public static void Start(string scene, string dataFolder = null)
    {
        Application.persistentDataPath = dataFolder ?? Path.Combine(Path.GetTempPath(), "rhr-" + Guid.NewGuid().ToString("N"));
        Host.Start(scene);
    }

    public static string Run(params string[] commands) => string.Concat(commands.Select(Host.Execute));
}
