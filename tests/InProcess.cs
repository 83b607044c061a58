using System;
using System.IO;
using UnityEngine;

/// <summary>
/// For tests that run the game's code in the test process: saved data in a fresh folder, and at
/// most one scene, built once as the engine would load it and started.
/// </summary>
public static class InProcess
{
    public const float FrameTime = 1f / 30;

    static InProcess()
    {
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid());
        Scene.Build();
        EngineLoop.Run(1.5f, FrameTime);
    }

    /// <summary>The scene's GameManager, with no saved data.</summary>
    public static GameManager FreshGameManager()
    {
        PlayerPrefs.DeleteAll();
        return GameManager.Instance;
    }
}
