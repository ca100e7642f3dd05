/*
 * Reads the data folder, seed and offline flag from environment variables and lets --data, --seed
 * and --offline override them. It then starts the game, runs each standard-input line as a command
 * and prints any non-empty output until the host quits or input ends.
 */
using System;
using System.IO;

/// <summary>
/// The example host: starts the game and turns the commands read from standard input into frames and input.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        string data = Environment.GetEnvironmentVariable("GAME_DATA") ?? Path.Combine("run", "data");
        // A missing or unparsable GAME_SEED falls back to the tick count, so runs differ unless a
        // seed is given.
        int seed = int.TryParse(Environment.GetEnvironmentVariable("GAME_SEED"), out int s) ? s : Environment.TickCount;
        bool offline = Environment.GetEnvironmentVariable("GAME_OFFLINE") == "1";
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--data" && i + 1 < args.Length) data = args[++i];
            else if (args[i] == "--seed" && i + 1 < args.Length) seed = int.Parse(args[++i]);
            else if (args[i] == "--offline") offline = true;
        }
        GameHost.Start(data, seed, offline);
        Console.WriteLine(Commands.Run("wait 1"));
        string line;
        while (!UnityEngine.Host.Quit && (line = Console.ReadLine()) != null)
        {
            string output = Commands.Run(line);
            if (output.Length > 0)
                Console.WriteLine(output);
        }
        // Input ended before a quit, so one is still run.
        if (!UnityEngine.Host.Quit)
            Commands.Run("quit");
        return 0;
    }
}
