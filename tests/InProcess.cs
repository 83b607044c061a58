using System;
using System.IO;
using UnityEngine;

/// <summary>
/// For tests that run the game's code in the test process: saved data in a fresh folder, and at
/// most one scene, built once as the engine would load it and started.
/// </summary>
public static class InProcess
{
    public static readonly ScreenManager Screens;

    static InProcess()
    {
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid());
        Screens = Scene.Build();
        Frames(1.5f);
    }

    public static void Frames(float seconds)
    {
        EngineLoop.Run(seconds, 1f / 30);
    }

    /// <summary>The scene's GameManager for a new player on the home tab.</summary>
    public static GameManager FreshGameManager()
    {
        PlayerPrefs.DeleteAll();
        Screens.SetCurrentTab(ScreenManager.Tab.HOME);
        Frames(0.5f);
        return GameManager.Instance;
    }

    /// <summary>Opens a level of a pack in the game panel, as a tap in the level grid does.</summary>
    public static WordSelector OpenLevel(int pack, int level)
    {
        GameManager.Instance.CurrentWorldModel.CurrentPack = pack;
        GameManager.Instance.CurrentWorldModel.CurrentLevel = level;
        Screens.ShowGamePanelFromLevelsPanel();
        Frames(1f);
        return Screens.wordSelector;
    }

    /// <summary>What an action printed.</summary>
    public static string Output(Action action)
    {
        TextWriter console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }
}
