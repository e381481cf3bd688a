/*
 * Gives every test its own copy of the resources: the constructor copies src/Assets/Resources into
 * a new temporary folder, makes that folder the current directory, puts persistentDataPath in its
 * save subfolder, clears both ad no-fill flags, registers the scenes and resets Engine. Helpers
 * load scenes and drive play through Commands. Dispose resets Engine, restores the directory,
 * deletes the folder and only then fails on any errors the engine logged. The assembly attribute
 * runs tests one at a time, since they share the process's current directory and Engine's static
 * state.
 */
using System;
using System.IO;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test runs the game from the start program's scenes on a copy of Assets/Resources in a temporary folder.
public abstract class GameTest : IDisposable
{
    protected readonly string Folder;
    /// <summary>
    /// Captured before the constructor changes directory, so Dispose can return there before
    /// deleting Folder.
    /// </summary>
    readonly string oldFolder = Directory.GetCurrentDirectory();

    protected GameTest()
    {
        Folder = Path.Combine(Path.GetTempPath(), "barball-" + Guid.NewGuid().ToString("N"));
        Copy(FindResources(), Path.Combine(Folder, "Assets", "Resources"));
        Directory.SetCurrentDirectory(Folder);
        Application.persistentDataPath = Path.Combine(Folder, "save") + Path.DirectorySeparatorChar;
        Advertisement.NoFill = MobileAds.NoFill = false;
        Scenes.Register();
        Engine.Reset();
    }

    static string FindResources()
    {
        // Walks up from the test binary's folder to the first parent holding src/Assets/Resources,
        // and throws if none does.
        for (DirectoryInfo d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
            if (Directory.Exists(Path.Combine(d.FullName, "src", "Assets", "Resources"))) return Path.Combine(d.FullName, "src", "Assets", "Resources");
        throw new DirectoryNotFoundException("src/Assets/Resources");
    }

    static void Copy(string from, string to)
    {
        Directory.CreateDirectory(to);
        foreach (string file in Directory.GetFiles(from)) File.Copy(file, Path.Combine(to, Path.GetFileName(file)));
        foreach (string dir in Directory.GetDirectories(from)) Copy(dir, Path.Combine(to, Path.GetFileName(dir)));
    }

    protected static void Start(string scene = Scenes.First)
    {
        Engine.LoadScene(scene);
        // Two frames let the loaded scene start before the test acts.
        Run("frames 2");
    }

    protected static void ToLobby()
    {
        Start();
        Run("click Manager LobbySceneMove");
        Assert.Equal("03Loading", Engine.SceneName);
        Run("frames 2");
        Assert.Equal("01Lobby", Engine.SceneName);
    }

    protected static string Run(string line) { return Commands.Execute(line); }
    protected static T Get<T>(string name) { return Commands.Find(name).GetComponent<T>(); }
    protected static string TextOf(string name) { return Get<UnityEngine.UI.Text>(name).text; }
    /// <summary>
    /// The name must begin a line of Commands.Show and be followed by a space, so Bar would not
    /// match Bar(Clone).
    /// </summary>
    protected static bool Shown(string name) { return ("\n" + Commands.Show()).Contains("\n" + name + " "); }

    public void Dispose()
    {
        // Errors are copied before Reset and asserted last, so the folder is removed even when the
        // test fails on them.
        Exception[] errors = Engine.Errors.ToArray();
        Engine.Reset();
        Directory.SetCurrentDirectory(oldFolder);
        Directory.Delete(Folder, true);
        Assert.Empty(errors);
    }
}
