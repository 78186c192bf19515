// Starts the game headless: registers the scenes, then runs the player loop for the given seconds (default 10).
using System.Globalization;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        float seconds = args.Length > 0 ? float.Parse(args[0], CultureInfo.InvariantCulture) : 10f;
        Scenes.Register();
        PlayerLoop.Run(seconds);
        return PlayerLoop.Exceptions.Count == 0 ? 0 : 1;
    }
}
