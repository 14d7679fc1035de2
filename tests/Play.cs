using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts a scene with the host's own scene code and drives it with the host's commands.
/// Each test keeps its preferences in a file of its own.
/// </summary>
public static class Play
{
    public static string Prefs;

    /// <summary>A returning player by default: the tutorial is done.</summary>
    public static void Menu(string prefs = "NewGame\t1")
    {
        Scenes.Menu(NewPrefs(prefs));
    }

    public static void TestRoom()
    {
        Scenes.TestRoom(NewPrefs(""));
    }

    static string NewPrefs(string prefs)
    {
        Prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".txt");
        File.WriteAllText(Prefs, prefs.Replace("; ", "\n") + "\n");
        UnityEngine.Random.InitState(1);
        return Prefs;
    }

    /// <summary>Starts the main scene again on the same preferences, as a restart does.</summary>
    public static void Restart()
    {
        Scenes.Menu(Prefs);
    }

    public static void Run(params string[] commands)
    {
        foreach (string command in commands) Commands.Run(command, TextWriter.Null);
    }

    public static string Show()
    {
        StringWriter output = new StringWriter();
        Commands.Show(output);
        return output.ToString();
    }

    public static T Find<T>() where T : class
    {
        return UnityEngine.Object.FindObjectOfType(typeof(T)) as T;
    }

    /// <summary>Plays the first level from the level selection.</summary>
    public static void Level(string prefs = "NewGame\t1")
    {
        Menu(prefs);
        Run("call Menu_MainMenu.ShowLevelSelectionMenu", "call Menu_LevelSelectionMenu.PlayButton");
    }

    public static Player Player { get { return GameManager.instance.player; } }

    public static Enemy Enemy(int index) { return LevelManager.instance.currentRoom.Enemies[index]; }

    /// <summary>Places the player, as if it had walked there.</summary>
    public static void MoveTo(float x, float z)
    {
        Player.transform.position = LevelManager.instance.currentRoom.transform.position + new Vector3(x, 1.6f, z);
        Run("frames 1");
    }
}
