/*
 * Wraps one run of the game for tests: each Game picks a data folder, redirects console output
 * into Out, and starts a Host on that folder, which executes text commands and resolves scene
 * objects by path. Restart starts a new Game on the same folder, and Dispose restores standard
 * output and deletes the folder.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The game started as the README starts it, in a temporary data folder, its output kept.</summary>
public sealed class Game : IDisposable
{
    public const string Items = "Canvas/ItemScroll/Viewport/ThirContent";
    public const string Box = "Canvas/ThirContentDup/ColorBox/Scroll View/Viewport/Content";
    public readonly string Dir;
    public readonly StringWriter Out = new StringWriter();
    public Host Host;

    public Game(string dir = null)
    {
        // A fresh unique folder is used unless one is passed in, which is how Restart and tests
        // reuse saved data.
        Dir = dir ?? Path.Combine(Path.GetTempPath(), "cutegirl-test-" + Guid.NewGuid().ToString("N"));
        // Output is redirected before Host.Start, so logs written during startup also land in Out.
        Console.SetOut(Out);
        Host = Host.Start(Dir, Out);
    }

    /// <summary>Stops this run and starts the game again on the same data.</summary>
    public Game Restart() => new Game(Dir);

    public Game Run(params string[] lines)
    {
        foreach (var line in lines) Host.Run(line);
        return this;
    }

    /// <summary>
    /// Static, so tests can look up objects without holding a Game reference.
    /// </summary>
    public static GameObject Find(string path) => Host.Resolve(path);
    public static T Get<T>(string path) => Host.Resolve(path).GetComponent<T>();
    public static string Sprite(string path) => Get<SpriteRenderer>(path).sprite?.name;

    public string Dump(string path)
    {
        var w = new StringWriter();
        // A separate Host writes the dump to its own writer, which keeps it out of Out.
        new Host(w).Run("dump " + path);
        return w.ToString();
    }

    /// <summary>
    /// Fails if any captured output contains the word Exception.
    /// </summary>
    public void NoException() => Assert.DoesNotContain("Exception", Out.ToString());

    public void Dispose()
    {
        Console.SetOut(new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true });
        // When two Games share a folder, the second delete finds it gone;
        // DirectoryNotFoundException derives from IOException, so that case is ignored.
        try { Directory.Delete(Dir, true); } catch (IOException) { }
    }
}
