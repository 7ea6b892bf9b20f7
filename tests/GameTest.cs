using System;
using System.Globalization;
using System.IO;
using System.Linq;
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

    // Pieces lie in the tray at x 3.6k - 9; in the outline at x -1.6 or 1.6, y 5.7 (k 1, 2) or 2.5 (k 3, 4).
    protected static void Place(int k) { Host.Drag(3.6f * k - 9, -6.85f, k % 2 == 1 ? -1.6f : 1.6f, k <= 2 ? 5.7f : 2.5f); }

    // Presses the piece at (x, y), then sweeps the pointer round it by the given angle, from 5 below it.
    protected static void Turn(float x, float y, double degrees) {
        Host.Tap(x, y);
        double r = degrees * System.Math.PI / 180;
        Host.Drag(x, y - 5, x + 5 * (float)System.Math.Sin(r), y - 5 * (float)System.Math.Cos(r));
    }

    /// <summary>Plays a level (not a tutorial one) to the end.</summary>
    protected static void Solve(int theme, int stage) {
        Play(theme, stage);
        for (int k = 1; k <= 4; k++) Place(k);
        Turn(-1.6f, 2.5f, 178);
    }

    protected static GameObject Obj(string path) { return Engine.FindAny(path); }

    protected static bool Called(string call) { return Activity.calls.Contains(call); }

    protected static int Count(string call) { return Activity.calls.Count(c => c == call); }

    public void Dispose() {
        Assert.True(Engine.errors.Count == 0, string.Join("\n", Engine.errors));
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", null);
        Directory.Delete(dataDir, true);
    }
}
