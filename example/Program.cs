// The start: one session from a fresh game, the engine's part done by Scenes and the stand-in's frames.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

static class Program
{
    static int seen;

    static void Show(string step)
    {
        var panels = new[] { "MainMenu", "ModeSelection", "groundEnvironmentSelection", "HUD", "Dialog0", "Dialog1", "Dialog2", "Dialog3" }
            .Where(n => GameObject.Find(n) != null);
        Console.WriteLine($"## {step}: scene {SceneManager.GetActiveScene().buildIndex}, time scale {Time.timeScale}, shown: {string.Join(", ", panels)}");
        Console.WriteLine("   prefs: " + string.Join(", ", new[] { "First", "Sound", "GamePlayMode", "GroundEnvir", "Round_" }.Select(k => k + "=" + PlayerPrefs.GetInt(k))));
        Console.WriteLine("   Android side: " + string.Join(" | ", AndroidJavaObject.Calls.Skip(seen)));
        seen = AndroidJavaObject.Calls.Count;
    }

    static void Main()
    {
        Engine.NewGame();
        Scenes.AdManager();
        Scenes.Run(0.5f);
        Show("ad bridge started");

        Scenes.Load(1);
        Scenes.Run(0.5f);
        Show("main menu");

        Scenes.Click("Play", Scenes.Menu.Play);
        Scenes.Run(1.5f);
        Show("Play");

        Scenes.Click("QuickMode", Scenes.Menu.QuickMode);
        Show("QuickMode, after its rewarded video");

        // The stadium scene (not part of this project) sets its flag and returns to the menu.
        StadiumController.stadiumToScene = true;
        Scenes.Load(1);
        Scenes.Run(2);
        Show("back from the stadium choice");

        Scenes.Click("Rain", () => Scenes.Menu.groundEnvironment("Rain"));
        Scenes.Open();
        Scenes.Run(1);
        Show("Rain, after its rewarded video: the match");

        Scenes.Click("Pause", Scenes.UI.Pause);
        Scenes.Run(1);
        Show("Pause");
        Scenes.Click("Resume", Scenes.UI.Resume);
        Scenes.Run(2);
        Show("Resume");

        // The enemy's own script (not part of this project) reports each enemy down.
        Scenes.Game.EnemyCount(1);
        Scenes.Run(8);
        Show($"enemy down ({Scenes.Game.enemy_health.text} left), level complete");

        Scenes.Click("Next", Scenes.UI.Next);
        Show("Next");
    }
}
