using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// Each test gets a fresh data folder and a fresh start of the program; no script may throw.
/// </summary>
public abstract class GameTest : IDisposable {
    readonly string dataDir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

    protected GameTest() {
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", dataDir);
        CultureInfo.CurrentUICulture = new CultureInfo("zh-CN");
    }

    /// <summary>Starts the program and runs the splash; a returning player lands in OpenScene.</summary>
    protected static void Launch(bool returning = true) {
        if (returning) {
            PlayerPrefs.SetInt(PrefKeys.KEY_FirstEnterGame, 0);
            PlayerPrefs.Save();
        }
        Host.Start();
        Host.Wait(3);
    }

    /// <summary>Loads a level the way the game does, and lets it start.</summary>
    protected static void Play(int theme, int stage) {
        InGameData.currentTheme = theme;
        InGameData.currentStage = stage;
        SceneManager.LoadScene("GameScene");
        Host.Wait(1);
    }

    protected static GameObject Obj(string path) { return Engine.FindAny(path); }

    protected static bool Called(string call) { return Activity.calls.Contains(call); }

    public void Dispose() {
        Assert.True(Engine.errors.Count == 0, string.Join("\n", Engine.errors));
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", null);
        Directory.Delete(dataDir, true);
    }
}
