using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Starts the game as Unity's player would: it gives the build list, loads the first scene and
/// runs the frames for a few seconds (the first argument, 5 by default).
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        float seconds = args.Length > 0 ? float.Parse(args[0], CultureInfo.InvariantCulture) : 5f;
        Scenes.Register();
        SceneManager.LoadScene(0);
        Host.Run(seconds);
        Console.WriteLine("Active scene: " + SceneManager.GetActiveScene().name);
    }
}
