/*
 * Exercises the level map scene. OpenMap seeds the stored language and completion counts,
 * launches, waits on the title and loads the map. The scale and position helpers then read items
 * under ScrollParent to check which badges show, where the map opens and where drags settle.
 * Further tests cover taps on open and locked levels, the ad gate on special levels, banner
 * reloads and back navigation, and how sprite atlases load.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// The level map: ScrollParent's top starts at y 11; the first row of a chapter is 4 below its header, rows
/// are 6 apart and the columns at x -5.45, 0 and 5.45.
/// </summary>
public class ThemeSceneTests : GameTest {
    /// <summary>
    /// The completed count is stored as a string; the tests pass 0 to 90, and 90 is 6 chapters of
    /// 15 levels, so every level is done.
    /// </summary>
    static void OpenMap(string completed, string sspCompleted = "0", SystemLanguage language = SystemLanguage.Chinese) {
        PlayerPrefs.SetInt(PrefKeys.KEY_LANGUAGE, (int)language);
        PlayerPrefs.SetString(PrefKeys.KEY_STAGE, completed);
        PlayerPrefs.SetString(PrefKeys.KEY_SSP_STAGE, sspCompleted);
        Launch();
        // A second on the title, which opens its daily board by itself, before going on to the map.
        Host.Wait(2);
        SceneManager.LoadScene("ThemeScene");
        Host.Wait(1);
    }

    /// <summary>
    /// The tests treat an x scale of 0 as hidden and 1 as shown.
    /// </summary>
    static float Scale(string path) { return Obj("ScrollParent/" + path).transform.localScale.x; }

    static float Y(string path) { return Obj("ScrollParent/" + path).transform.position.y; }

    static string SpriteName(string path) { return Obj("ScrollParent/" + path).GetComponent<SpriteRenderer>().sprite.name; }

    [Fact]
    public void MapShowsEveryChapterWithProgressAndOpensAtThePlayersRow() {
        OpenMap("7");
        Transform map = Obj("ScrollParent").transform;
        // 6 × (1 + 15 + 1) + 1 = 103 children: six chapters, each with a header, fifteen levels
        // and one more item, plus the closing "tobecontinue" child.
        Assert.Equal(6 * (1 + 15 + 1) + 1, map.childCount);
        Assert.Equal("tobecontinue", map.GetChild(map.childCount - 1).name);
        Assert.Equal("chapter6_cn", SpriteName("chapter6/chapterCn"));
        Assert.Equal(1, Scale("chapter6/chapterCn"));
        Assert.Equal(0, Scale("chapter6/chapterEn"));
        // With 7 completed, level 7 shows as done, level 8 as new and unlocked, and level 9 as
        // locked.
        Assert.Equal("icon_s1_7", SpriteName("chapter1_stage7/icon"));
        Assert.Equal(1, Scale("chapter1_stage7/complete"));
        Assert.Equal(0, Scale("chapter1_stage7/questionMark"));
        Assert.Equal(1, Scale("chapter1_stage8/new_cn"));
        Assert.Equal(0, Scale("chapter1_stage8/new_en"));
        Assert.Equal(0, Scale("chapter1_stage8/iconLock"));
        Assert.Equal(0, Scale("chapter1_stage8/complete"));
        Assert.Equal(1, Scale("chapter1_stage9/iconLock"));
        Assert.Equal(0, Scale("chapter1_stage9/new_cn"));
        Assert.Equal(1, Scale("ssp_stage1/iconLock"));
        // Level 8 is on the third row, which opens just under the top of the view.
        Assert.Equal(5.5f, Y("chapter1_stage8"), 3);
    }

    [Fact]
    public void LaterThemePlayerOpensWithTheRowInTheView() {
        // With 37 completed the next level is 38, and 38 − 2 × 15 = 8 makes it level 8 of chapter
        // 3.
        OpenMap("37");
        Assert.Equal(1, Scale("chapter3_stage8/new_cn"));
        Assert.Equal(-0.5f, Y("chapter3_stage8"), 3);
    }

    [Fact]
    public void EnglishPlayerSeesEnglishHeadersAndBadges() {
        OpenMap("0", "0", SystemLanguage.English);
        Assert.Equal(0, Scale("chapter1/chapterCn"));
        Assert.Equal(1, Scale("chapter1/chapterEn"));
        Assert.Equal(0, Scale("chapter1_stage1/new_cn"));
        Assert.Equal(1, Scale("chapter1_stage1/new_en"));
    }

    [Fact]
    public void NumberTilesShowOneDigitOrTwo() {
        OpenMap("0");
        Assert.Equal(1, Scale("chapter1_stage5/number/group1"));
        Assert.Equal(0, Scale("chapter1_stage5/number/group2"));
        Assert.Equal("5", SpriteName("chapter1_stage5/number/group1/digit"));
        Assert.Equal(0, Scale("chapter1_stage12/number/group1"));
        Assert.Equal(1, Scale("chapter1_stage12/number/group2"));
        Assert.Equal("2", SpriteName("chapter1_stage12/number/group2/ones"));
        Assert.Equal("1", SpriteName("chapter1_stage12/number/group2/tens"));
    }

    [Fact]
    public void DragScrollsAndSettlesInsideTheLimits() {
        OpenMap("0");
        // A drag down by 8 pulls the map below its start for a moment, then it springs back to the
        // top limit of 11.
        Host.Drag(0, 0, 0, -8);
        Assert.True(Obj("ScrollParent").transform.position.y < 5);
        Host.Wait(0.5f);
        Assert.Equal(11, Obj("ScrollParent").transform.position.y, 3);
        Host.Drag(0, -8, 0, 12);
        Host.Wait(0.5f);
        // The drag up by 20 takes 11 to 31, which lies inside the limits, so the map stays there.
        Assert.Equal(31, Obj("ScrollParent").transform.position.y, 3);
        Assert.Equal("ThemeScene", SceneManager.GetActiveScene().name);

        // With every level done the map opens past its end; a drag settles it at the last item.
        OpenMap("90");
        Host.Drag(0, 0, 0, -2);
        Host.Wait(0.5f);
        // With all levels done, the drag settles at 11 + 234.5 − 22 = 223.5.
        Assert.Equal(11 + 234.5f - 22, Obj("ScrollParent").transform.position.y, 3);
    }

    [Fact]
    public void TapOnAnOpenLevelPlaysItAndOnALockedOneDoesNothing() {
        OpenMap("0");
        AudioSource select = Obj("audioSelect").GetComponent<AudioSource>();
        // With the columns at x −5.45, 0 and 5.45, this tap hits level 2, which is locked with
        // nothing completed: no sound plays and the scene stays.
        Host.Tap(0, 5.5f);
        Host.Wait(1.5f);
        Assert.Equal(0, select.playCount);
        Assert.Equal("ThemeScene", SceneManager.GetActiveScene().name);
        Host.Tap(-5.45f, 5.5f);
        Host.Wait(0.2f);
        Assert.True(select.isPlaying);
        // The tapped level grows past its normal scale while the select sound plays, before the
        // game scene loads a second later.
        Assert.True(Scale("chapter1_stage1") > 1.05f);
        Host.Wait(1);
        Assert.Equal("GameScene", SceneManager.GetActiveScene().name);
        Assert.Equal(1, InGameData.currentTheme * InGameData.currentStage);
    }

    [Fact]
    public void TapOnAnOpenSpecialLevelLoadsItOrPlaysAnAdFirst() {
        // With theme 1 done, the map opens with special level 1 at (0.1, 5.5).
        OpenMap("15", "1");
        Assert.Equal(0, Scale("ssp_stage1/questionMark"));
        Assert.Equal(0, Scale("ssp_stage1/iconLock"));
        Assert.Equal(1, Scale("ssp_stage2/iconLock"));
        // With special level 1 already completed, the tap loads it straight away under the special
        // theme code, and no ad is shown.
        Host.Tap(0.1f, 5.5f);
        Host.Wait(1.5f);
        Assert.Equal("GameScene", SceneManager.GetActiveScene().name);
        Assert.Equal(StaticData.sspThemeCode, InGameData.currentTheme);
        Assert.False(Called("showAdsJili special"));

        OpenMap("15", "0");
        Assert.Equal(1, Scale("ssp_stage1/new_cn"));
        Host.Tap(0.1f, 5.5f);
        Host.Wait(1.5f);
        // An uncompleted special level shows the ad first, then loads stage 1.
        Assert.True(Called("showAdsJili special"));
        Assert.Equal("GameScene", SceneManager.GetActiveScene().name);
        Assert.Equal(1, InGameData.currentStage);

        OpenMap("15", "0");
        // With this setting turned off, the tap only plays the select sound: no ad is shown and
        // the map stays open.
        Activity.settings["incentive_ad_2"] = "false";
        Host.Tap(0.1f, 5.5f);
        Host.Wait(1.5f);
        Assert.Equal(1, Obj("audioSelect").GetComponent<AudioSource>().playCount);
        Assert.False(Called("showAdsJili special"));
        Assert.Equal("ThemeScene", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void ScreenReloadsTheBannerAndBackReturnsToTheTitle() {
        OpenMap("0");
        int banners = Count("showAdsBanner main");
        Host.Wait(15);
        // Fifteen seconds on the map add exactly one banner request.
        Assert.Equal(banners + 1, Count("showAdsBanner main"));
        Assert.Null(Host.Click("themeUI/btnBack"));
        Host.Wait(1);
        Assert.Equal("OpenScene", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void AtlasesLoadOnceAndGiveTheirSpritesByName() {
        OpenMap("0");
        Sprite icon = PicLoader.getPic("icon_s5_3");
        Assert.Equal("icon_s5_3", icon.name);
        Assert.Same(icon, Obj("ScrollParent/chapter5_stage3/icon").GetComponent<SpriteRenderer>().sprite);
        SceneManager.LoadScene("ThemeScene");
        Host.Wait(1);
        // Reloading the scene gives the same sprite instance, so each atlas is loaded only once.
        Assert.Same(icon, Obj("ScrollParent/chapter5_stage3/icon").GetComponent<SpriteRenderer>().sprite);
    }

    [Fact]
    public void SpriteNameInTwoAtlasesStopsTheLoad() {
        OpenMap("0");
        // "icon_s1_1" is already on the chapter 1 icon, so adding it under a second atlas folder
        // makes loading that atlas throw this exact message.
        Engine.AddAsset("Scenes/themescene/theme7/icon_s1_1", Build.Blank(3, 3, "icon_s1_1"));
        Exception e = Assert.Throws<Exception>(() => PicLoader.loadAtlas("Scenes/themescene/theme7"));
        Assert.Equal("DUPLICATED PIC NAME", e.Message);
    }
}
