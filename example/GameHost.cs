using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Plays Unity's part for the game: sets the data folders, the seed and the connection, registers the scene
/// table and loads the "start" scene. The tests start the game through the same call.
/// </summary>
public static class GameHost
{
    /// <summary>
    /// Starts a fresh world: every object of an earlier run is destroyed first.
    /// </summary>
    public static void Start(string dataFolder, int seed, bool offline)
    {
        Directory.CreateDirectory(dataFolder);
        Host.Reset(Path.GetFullPath(dataFolder), AppContext.BaseDirectory.TrimEnd('/', '\\'));
        UnityEngine.Random.InitState(seed);
        Application.internetReachability = offline ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
        SceneTable.Register();
        Host.LoadScene("start");
    }
}
