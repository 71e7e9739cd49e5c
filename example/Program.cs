using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Starts the game and reads commands from standard input (see README). With "builder FOLDER" it
/// runs the catalogue builder on FOLDER instead.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        var dataDir = Environment.GetEnvironmentVariable("CUTEGIRL_DATA") ??
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "CuteGirl");
        if (args.Length == 2 && args[0] == "builder")
        {
            RunBuilder(args[1]);
            return;
        }
        var host = Host.Start(dataDir, Console.Out);
        string line;
        while ((line = Console.ReadLine()) != null && host.Run(line)) { }
    }

    /// <summary>A scene holding only the catalogue builder, with Application.dataPath at folder.</summary>
    public static void RunBuilder(string folder)
    {
        Engine.Reset();
        Application.dataPath = Path.GetFullPath(folder);
        new GameObject("PropsJsonBulider").AddComponent<JsonBuilderTool.PropsJsonBulider>();
        Engine.LoadScene();
        Engine.Frame();
        Console.WriteLine("wrote " + Path.Combine(Application.dataPath, "Resources/Data/temp.json"));
    }
}
