using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in is one global world: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game through the example's host in a fresh world with a new data folder, and runs the host's
/// commands, as a player at the start command would.
/// </summary>
public static class World
{
    public static string DataFolder { get; private set; }

    /// <summary>
    /// A fresh world on a new data folder, run until the game scene is up.
    /// </summary>
    public static void Start(bool offline = false, int seed = 1)
    {
        DataFolder = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Restart(offline, seed);
    }

    /// <summary>
    /// A fresh world on the same data folder: a second start of the game.
    /// </summary>
    public static void Restart(bool offline = false, int seed = 1)
    {
        GameHost.Start(DataFolder, seed, offline);
        Host.Run(8f);
    }

    public static string Do(string command)
    {
        string output = Commands.Run(command);
        Assert.False(output.StartsWith("error") || output.StartsWith("no "), command + ": " + output);
        return output;
    }

    public static T Get<T>(int n = 0) where T : Component
    {
        return (T)Commands.Find(typeof(T).Name + "#" + n);
    }

    public static string Scene
    {
        get { return UnityEngine.SceneManagement.SceneManager.GetActiveScene().name; }
    }
}
