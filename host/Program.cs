// The start program: plays the engine's part for the game's scripts, then reads one command a line.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    public static void Main(string[] args) => Run(Console.In, Console.Out, args);

    public static void Run(TextReader input, TextWriter output, string[] args)
    {
        string saves = "Saves", remote = null;
        for (int i = 0; i < args.Length; i++)
            switch (args[i])
            {
                case "--saves": saves = args[++i]; break;
                case "--editor": Application.isEditor = true; break;
                case "--remote": remote = args[++i]; break;
                case "--later": UnbiasedTime.Offset = TimeSpan.FromSeconds(double.Parse(args[++i], System.Globalization.CultureInfo.InvariantCulture)); break;
                default: output.WriteLine("error: unknown option " + args[i]); return;
            }
        Application.persistentDataPath = Path.GetFullPath(saves);
        Directory.CreateDirectory(Application.persistentDataPath);
        // In the editor the game saves to the project's Assets/Data/ (kept out of git).
        if (Application.isEditor) Directory.CreateDirectory("Assets/Data");
        RemoteSettings.FilePath = remote;

        bool started = false;
        EventAggregator.SessionStarted.Subscribe(p => started = true);
        Prefabs.Register();
        Scenes.Register();
        SceneManager.LoadScene("Preloader");
        Engine.Frame();
        // The remote settings service answers once the game is up (nothing without a file).
        RemoteSettings.CallOnUpdate();
        for (int f = 0; !started && f < 3000; f++) Engine.Frame();
        if (!started) output.WriteLine("error: the game did not start");

        for (string line; (line = input.ReadLine()) != null;)
            if (!Commands.Run(line.Trim(), output)) break;
    }
}
