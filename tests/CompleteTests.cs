/*
 * Check the view shown after a solved level, the reward box and the special-level offer that may
 * open after it, and the ad calls around them. Each test starts as a new player, solves levels
 * with the GameTest helpers, lets time pass with Host.Wait, then checks scales, positions, stored
 * counters and the calls in Activity.calls. Host.Click gives null when a click went through and a
 * message when it did not, so Assert.Null on it checks that the button could be pressed.
 */
using UnityEngine;
using Xunit;

public class CompleteTests : GameTest {
    /// <summary>
    /// Each theme holds 15 stages, so theme 2 stage 3 gives 15 + 3 = 18 and theme 3 stage 1 gives
    /// 31.
    /// </summary>
    static int Level() { return (InGameData.currentTheme - 1) * 15 + InGameData.currentStage; }

    [Fact]
    public void TheCompleteView() {
        Launch(false);
        Solve(1, 7);
        Host.Wait(3);
        Assert.Equal(8.86f, Obj("complete/labelBg").transform.position.y, 2);
        Assert.Equal(Vector3.one, Obj("complete/labelBg/label_cn").transform.localScale);
        Assert.Equal(Vector3.zero, Obj("complete/labelBg/label_en").transform.localScale);
        Assert.Equal(0.5f, Obj("complete/nativeAds").transform.localScale.x, 2);
        Assert.True(Called("renderNativeShow"));
        Assert.Null(Host.Click("complete/nativeAds"));
        Assert.True(Called("renderNativeClick"));
        // A further turn on the finished picture leaves the answer's seventh child at 180 degrees,
        // so the completed level takes no more turns.
        Turn(-1.6f, 2.5f, 90);
        Assert.Equal(180, Obj("answer").transform.GetChild(6).rotation.eulerAngles.z, 1);
        Assert.Null(Host.Click("complete/btnShare"));
        Assert.True(Called("shareAndroid"));
        Host.Click("complete/btnHint");
        Host.Wait(0.1f);
        Assert.Equal(4, InGameData.hintCnt);
        Host.Click("complete/btnReset");
        Host.Wait(1);
        Assert.Equal(7, Level());
        Assert.NotNull(Obj("puzzel"));
        Solve(1, 7);
        Host.Wait(3);
        Host.Click("complete/btnNext_cn");
        Host.Wait(1);
        Assert.Equal(8, Level());
        Assert.NotNull(Obj("puzzel"));
    }

    [Fact]
    public void NextLeadsToTheNextThemeAndStopsAtTheLastLevel() {
        Launch(false);
        Solve(2, 15);
        Host.Wait(3);
        Host.Click("complete/btnNext_cn");
        Host.Wait(1);
        // Next after the last stage of theme 2 opens theme 3 stage 1, level 31; after a special
        // level, Next leaves the game on level 31 again.
        Assert.Equal(31, Level());
        Solve(StaticData.sspThemeCode, 2);
        Host.Wait(3);
        Host.Click("complete/btnNext_cn");
        Host.Wait(1);
        Assert.Equal(31, Level());
        Solve(6, 15);
        Host.Wait(3);
        // Theme 6 stage 15 is the last level, so its Next button is hidden and the click reports
        // that instead of null.
        Assert.Equal("complete/btnNext_cn is not visible", Host.Click("complete/btnNext_cn"));
    }

    [Fact]
    public void NextAndHintTradePlacesOnTheThirdAndFourthViewOfFive() {
        Launch(false);
        string swapped = "";
        // i only counts the five loads; each load of level 1-7 adds y when the Next button of the
        // completed view sits at x 0, so "nyynn" means only the loads with i = 3 and 4 swap Next
        // and Hint.
        for (int i = 2; i <= 6; i++) {
            Play(1, 7);
            swapped += Obj("complete/btnNext_cn").transform.position.x == 0 ? "y" : "n";
        }
        Assert.Equal("nyyn" + "n", swapped);
    }

    [Fact]
    public void StageRating() {
        Launch(false);
        Solve(2, 3);
        Host.Wait(3);
        // Level 2-3 is level 18, so the rating is reported as level_18 with the star count; a
        // special level uses its stage instead, as in level_ssp2.
        Assert.Null(Host.Click("complete/rateView/groups/star4"));
        Host.Wait(0.5f);
        Assert.True(Called("stageRate level_18_evalu_4"));
        Assert.Equal(Vector3.one, Obj("complete/rateView/thanksrate").transform.localScale);
        Solve(StaticData.sspThemeCode, 2);
        Host.Wait(3);
        Host.Click("complete/rateView/groups/star5");
        Assert.True(Called("stageRate level_ssp2_evalu_5"));
    }

    [Fact]
    public void TheRewardBox() {
        Launch(false);
        Solve(1, 9);
        Host.Wait(2);
        Assert.False(Obj("Prise/praiseBlock").activeSelf);
        Solve(1, 10);
        Host.Wait(2);
        Assert.True(Obj("Prise/praiseBlock").activeSelf);
        // The double button plays a rewarded ad and then stores 5 hints; one second later the
        // fahuocnt counter shows 2 and the box has closed.
        Assert.Null(Host.Click("Prise/viewBg/btnDouble"));
        Host.Wait(0.5f);
        Assert.True(Called("showAdsJili gift"));
        Assert.Equal(5, PlayerPrefs.GetInt(PrefKeys.KEY_HintCnt));
        Assert.Equal("box_click", Obj("Prise/viewBg/box").GetComponent<Animator>().state);
        Host.Wait(1);
        Assert.Equal("2", Obj("sdkCanvas/fahuoContent/fahuocnt").GetComponent<TMPro.TMP_Text>().text);
        Assert.False(Obj("Prise/praiseBlock").activeSelf);

        InGameData.completedStage = 14;
        Solve(1, 15);
        Host.Wait(2);
        Host.Click("Prise/viewBg/btnNo");
        Host.Wait(1);
        Assert.True(Obj("sspView/sspBlock").activeSelf);

        // With rewarded ads switched off, level 2-5 (level 20) shows no box, yet the box tier
        // still reads 3.
        Activity.settings["incentive_ad_2"] = "false";
        Solve(2, 5);
        Host.Wait(2);
        Assert.False(Obj("Prise/praiseBlock").activeSelf);
        Assert.Equal(3, InGameData.praiseTier);
    }

    // Theme 2's last level opens a new box tier; closing the box opens the offer.
    static void OpenOffer() {
        InGameData.completedStage = 29;
        // Both values are set on every call, as TheSpecialLevelOffer opens the offer three times
        // in one test.
        InGameData.praiseTier = 0;
        Solve(2, 15);
        Host.Wait(2);
        Host.Click("Prise/viewBg/btnNo");
        Host.Wait(1);
    }

    [Fact]
    public void TheSpecialLevelOffer() {
        Launch(false);
        OpenOffer();
        Assert.True(Obj("sspView/sspBlock").activeSelf);
        float angle = Obj("sspView/viewBg/light").transform.rotation.eulerAngles.z;
        Host.Wait(1);
        Assert.NotEqual(angle, Obj("sspView/viewBg/light").transform.rotation.eulerAngles.z);
        Host.Click("sspView/viewBg/btnNo");
        Assert.False(Obj("sspView/sspBlock").activeSelf);
        OpenOffer();
        Host.Click("sspView/viewBg/btnGo");
        Host.Wait(1);
        Assert.True(Called("showAdsJili special"));
        Assert.NotNull(Obj("puzzel/ssp_2_1"));

        OpenOffer();
        // With rewarded ads off, Go still loads the special stage, and Assert.Single shows that
        // only the earlier Go played the ad.
        Activity.settings["incentive_ad_2"] = "false";
        Host.Click("sspView/viewBg/btnGo");
        Host.Wait(1);
        Assert.NotNull(Obj("puzzel/ssp_2_1"));
        Assert.Single(Activity.calls, "showAdsJili special");
    }

    [Fact]
    public void AdsTiming() {
        Launch(false);
        Play(2, 3);
        Host.Wait(61);
        Assert.Equal(2, Count("showAdsChaping noaction"));
        Assert.Equal(2, Count("gamePreparedForRenderNative"));
        Assert.Equal(6, Count("showAdsBanner main"));
        for (int k = 1; k <= 4; k++) Place(k);
        Turn(-1.6f, 2.5f, 178);
        Host.Wait(20);
        // Twenty seconds after the level is finished the banner count is still 6, so no banner
        // loads came in that time.
        Assert.Equal(6, Count("showAdsBanner main"));
        Host.Click("complete/btnReset");
        Host.Wait(3);
        Assert.True(Called("showAdsChapingVideo resetlevel"));
        Assert.False(Obj("AdsManager/qiafan").activeSelf);

        Solve(2, 4);
        Host.Wait(3);
        Host.Click("complete/btnNext_cn");
        Host.Wait(3);
        // Moving on soon after the previous ad plays no success video; after 60 more seconds, Next
        // first shows qiafan and within two more seconds plays the success video.
        Assert.False(Called("showAdsChapingVideo success"));
        Host.Wait(60);
        Solve(2, 5);
        Host.Wait(3);
        Host.Click("complete/btnNext_cn");
        Host.Wait(1);
        Assert.True(Obj("AdsManager/qiafan").activeSelf);
        Host.Wait(2);
        Assert.True(Called("showAdsChapingVideo success"));
    }
}
