// Starts the game headless: registers the scenes, loads the first scene, then runs the player loop for the
// given seconds (default 20: the start screen into the main scene's start-up) and prints the log.
using System.Globalization;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        float seconds = args.Length > 0 ? float.Parse(args[0], CultureInfo.InvariantCulture) : 20f;
        Scenes.Start();
        PlayerLoop.Run(seconds);
        return PlayerLoop.Exceptions.Count == 0 ? 0 : 1;
    }
}
