// The start: a console program that does the part of Unity's scene, player loop and the phone's touch
// screen. It builds the scene, then reads one command a line until `quit` or the end of its input:
//   tap NAME | down|drag|up NAME X Y | wait SECONDS | pause | resume | menu ITEM | show | quit
// Options: --save DIR (where PlayerPrefs live, default save/), --seed N (seeds UnityEngine.Random).
using System;
using System.IO;
using System.Reflection;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            if (args[i] == "--save")
            {
                PlayerLoop.SaveFolder = args[i + 1];
            }
            else if (args[i] == "--seed")
            {
                UnityEngine.Random.InitState(int.Parse(args[i + 1]));
            }
        }

        var scene = new Scene(DataFolder());
        scene.Load();
        var touch = new TouchScreen(scene);
        string line;
        while (!PlayerLoop.QuitRequested && (line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                continue;
            }
            if (words[0] == "quit")
            {
                break;
            }
            try
            {
                touch.Run(words);
            }
            catch (Exception e)
            {
                Debug.LogException(e is TargetInvocationException inner ? inner.InnerException : e);
            }
        }
        // Leaving the app pauses it first, as on a phone; when the game quits itself nothing more is sent.
        if (!PlayerLoop.QuitRequested)
        {
            PlayerLoop.SendApplicationPause(true);
        }
        return 0;
    }

    /// <summary>
    /// data/ in the current folder, else the copy beside the program.
    /// </summary>
    static string DataFolder()
    {
        return Directory.Exists("data") ? "data" : Path.Combine(AppContext.BaseDirectory, "data");
    }
}
