/*
 * Drives the game through GameTest's launch and host helpers and checks start-up behaviour. It
 * covers the first-launch route straight into play, the channel setting on the splash, the faded
 * transition between scenes, language choice and fallback, stored progress across a relaunch, and
 * camera sizing from the screen shape. Each test reads the result from the active scene, the
 * static game data, the stored prefs, or the calls recorded on Activity.
 */
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class StartTests : GameTest {
    [Fact]
    public void FirstLaunchPlaysTheFirstLevelAndLaterLaunchesOpenTheTitle() {
        Launch(false);
        Assert.Equal("GameScene", SceneManager.GetActiveScene().name);
        // The product is 1 when both the theme and the stage are 1, so the first launch starts on
        // the first level.
        Assert.Equal(1, InGameData.currentTheme * InGameData.currentStage);
        Assert.True(Called("checkPay"));
        // Exactly one entry with this text must be recorded, not zero or several.
        Assert.Single(Activity.calls, "youmengJishu guide1");
        Launch();
        Assert.Equal("OpenScene", SceneManager.GetActiveScene().name);
        // The second launch must not record that entry again.
        Assert.DoesNotContain("youmengJishu guide1", Activity.calls);
    }

    [Fact]
    public void OnTheHuaweiChannelTheSplashHidesItsWord() {
        Host.Start();
        Activity.settings["channel"] = "huaweiapp";
        Host.Wait(0.1f);
        // The channel is set after the host starts, and the splash still has to respond within a
        // tenth of a second by scaling the word to zero.
        Assert.Equal(Vector3.zero, Obj("splash/word8").transform.localScale);
    }

    [Fact]
    public void SceneTransitionsFadeThePanel() {
        Launch();
        Host.Wait(0.5f);
        GameObject panel = Obj("TransitionManager/transPanel");
        Assert.False(panel.activeSelf);
        Host.Click("openCtrl/btnStart");
        Host.Wait(0.3f);
        // Part way into the change the panel is showing and only partly opaque.
        Assert.True(panel.activeSelf);
        Assert.InRange(panel.GetComponent<Image>().color.a, 0.3f, 0.9f);
        Host.Wait(0.3f);
        Assert.Equal("GameScene", SceneManager.GetActiveScene().name);
        Host.Wait(0.6f);
        // Once the new scene is up, the panel fades back to fully clear and switches itself off.
        Assert.Equal(0, panel.GetComponent<Image>().color.a);
        Assert.False(panel.activeSelf);
    }

    [Fact]
    public void AnEnglishDeviceGetsEnglish() {
        CultureInfo.CurrentUICulture = new CultureInfo("en-US");
        Launch();
        Assert.Equal("en", LanguageKit.getResSuffix());
    }

    [Fact]
    public void AnotherLanguageFallsBackToEnglishAndStoresEnglish() {
        CultureInfo.CurrentUICulture = new CultureInfo("fr-FR");
        Launch();
        Assert.Equal("en", LanguageKit.getResSuffix());
        // The fallback is written to the prefs, so the next launch below reads English from
        // storage rather than from the device culture.
        Assert.Equal((int)SystemLanguage.English, PlayerPrefs.GetInt(PrefKeys.KEY_LANGUAGE));
        Launch();
        Assert.Equal("en", LanguageKit.getResSuffix());
        Sprite title = Build.Blank(1, 1, "Title_en");
        Engine.AddAsset("Title_en", title);
        // loadRes appends "_" and the language suffix, so "Title" resolves to the asset "Title_en"
        // registered just above.
        Assert.Same(title, LanguageKit.loadRes<Sprite>("Title"));
    }

    [Fact]
    public void ProgressIsKeptAcrossARestart() {
        Launch();
        // A fresh install starts with 3 hints, which the test raises to 4 to show that the stored
        // value replaces the default.
        Assert.Equal(3, InGameData.hintCnt);
        InGameData.completedStage = 17;
        InGameData.completedSspStage = 2;
        InGameData.hintCnt = 4;
        InGameData.praiseTier = 3;
        InGameData.guideProgress = 13;
        InGameData.signLevel = 2;
        InGameData.lastSignDay = 20261213;
        // The values are written out explicitly before the relaunch; the assertion reads them back
        // in the same order they were set.
        InGameData.saveStoredData();
        Launch();
        Assert.Equal(new[] { 17, 2, 4, 3, 13, 2, 20261213 }, new[] { InGameData.completedStage, InGameData.completedSspStage,
            InGameData.hintCnt, InGameData.praiseTier, InGameData.guideProgress, InGameData.signLevel, InGameData.lastSignDay });
    }

    [Fact]
    public void TheCameraFitsTheDesignHeightOrWidth() {
        Launch();
        Assert.Equal(18.07f, Camera.main.orthographicSize, 2);
        Screen.width = 1000;
        Screen.height = 2500;
        GameObject cam = new GameObject("wide", typeof(Camera));
        cam.AddComponent<CameraSetting>().type = 0;
        Host.Wait(0.1f);
        Screen.width = 1080;
        Screen.height = 2340;
        // No frame runs after the screen is set back to 1080 by 2340, so this size is the one
        // computed while the screen was 1000 by 2500.
        Assert.Equal(20.85f, cam.GetComponent<Camera>().orthographicSize, 2);
    }
}
