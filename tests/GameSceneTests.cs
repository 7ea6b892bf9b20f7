/*
 * Play levels of the game scene by dragging pieces from the tray into the outline and turning
 * them, and check the progress bar, the tutorials, the in-level buttons and the stored progress.
 * Progress reads the fill of the progress bar, which stays below 1 until the placed pieces also
 * lie at a fitting angle. Place and Turn come from GameTest, and Turn at (-1.6, 2.5) turns the
 * piece that Place(3) dropped there.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class GameSceneTests : GameTest {
    static float Progress() { return Obj("GameCtrl/progressBar").GetComponent<Image>().fillAmount; }

    static float Angle(string path) { return Obj(path).transform.rotation.eulerAngles.z; }

    [Fact]
    public void PlayALevel() {
        Launch(false);
        Play(2, 3);
        Assert.Equal("啤酒", Obj("GameCtrl/nameText").GetComponent<Text>().text);
        Assert.Equal(4, Obj("puzzel").transform.childCount);
        Place(1);
        Assert.Equal(13, Obj("puzzel/s2_3_2").GetComponent<SpriteRenderer>().sortingOrder);
        Assert.Equal(1, Obj("puzzel/s2_3_1").GetComponent<SpriteRenderer>().sortingOrder);
        // One of the four pieces in place gives a fill of about 0.11; dragging it back to its tray
        // slot gives 0.
        Assert.Equal(0.11f, Progress(), 2);
        Host.Drag(-1.6f, 5.7f, -5.4f, -6.85f);
        Assert.Equal(0, Progress());
        // A piece dropped below the tray, at y -15, goes back to its slot at (-5.4, -6.85) within
        // half a second.
        Host.Drag(-5.4f, -6.85f, 0, -15);
        Host.Wait(0.5f);
        Assert.Equal(new Vector3(-5.4f, -6.85f), Obj("puzzel/s2_3_1").transform.position);
        for (int k = 1; k <= 4; k++) Place(k);
        Assert.True(Progress() < 1);
        Turn(-1.6f, 2.5f, 90);
        Assert.Equal(90, Angle("puzzel/s2_3_3"), 1);
        // The turns add up to 90 + 88 = 178 degrees, which counts as fitting, and the answer then
        // shows the piece at 180.
        Turn(-1.6f, 2.5f, 88);
        Host.Wait(3);
        Assert.Equal(1, Progress());
        // Level 2-3 is level (2 - 1) * 15 + 3 = 18, stored both in InGameData and as a string in
        // PlayerPrefs.
        Assert.Equal(18, InGameData.completedStage);
        Assert.Equal("18", PlayerPrefs.GetString(PrefKeys.KEY_STAGE));
        Assert.True(Called("youmengStageFinish level_18"));
        Assert.Equal(180, Angle("answer/s2_3_3"), 1);
        Assert.Null(Obj("puzzel"));
        Assert.Equal(Vector3.zero, Obj("GameUI/btnReset").transform.localScale);

        // With stored progress at 30, finishing level 18 again keeps 30 and sends no second finish
        // event.
        InGameData.completedStage = 30;
        Play(2, 3);
        for (int k = 1; k <= 4; k++) Place(k);
        Turn(-1.6f, 2.5f, 178);
        Assert.Equal(1, Progress());
        Assert.Equal(30, InGameData.completedStage);
        Assert.Single(Activity.calls, "youmengStageFinish level_18");
    }

    [Fact]
    public void TheTutorials() {
        Launch(false);
        Assert.False(Obj("rotateTouch").activeSelf);
        // The first drag, from tray slot 1, leaves its piece in the tray; the tutorial's first
        // move that counts is Place(4), which fills half the bar.
        Host.Drag(-5.4f, -6.85f, -1.6f, 5.7f);
        Assert.Equal(-6.85f, Obj("puzzel/s1_8_1").transform.position.y);
        Place(4);
        Assert.Equal(0.5f, Progress());
        Assert.Equal(Vector3.one, Obj("guide1/g2").transform.localScale);
        Place(1);
        Place(3);
        Assert.Equal(1, Progress());
        Assert.Null(Obj("guide1"));
        Host.Wait(3);
        foreach (string step in new[] { "guide1", "guide21", "guide22", "guide23", "guide24" }) Assert.Single(Activity.calls, "youmengJishu " + step);

        Play(1, 5);
        Assert.True(Obj("rotateTouch").activeSelf);
        Place(4);
        Place(3);
        Assert.Equal(Vector3.one, Obj("guide5/g3").transform.localScale);
        Turn(-1.6f, 2.5f, -90);
        Assert.Equal(1, Progress());
        Host.Wait(3);
        foreach (string step in new[] { "guide31", "guide32", "guide33", "guide34", "guide35" }) Assert.Single(Activity.calls, "youmengJishu " + step);

        Play(1, 6);
        Assert.Equal(Vector3.one, Obj("GameUI/guideHint").transform.localScale);
        // The tutorial hint button fades in the answer piece at alpha 0.3 and reports two guide
        // steps; on level 1-7 the button is hidden.
        Assert.Null(Host.Click("GameUI/guideHint"));
        Host.Wait(1);
        Assert.Equal(0.3f, Obj("answer/s1_6_1").GetComponent<SpriteRenderer>().color.a, 2);
        Assert.True(Called("youmengJishu guide41") && Called("youmengJishu guide42"));
        Play(1, 7);
        Assert.Equal(Vector3.zero, Obj("GameUI/guideHint").transform.localScale);
    }

    [Fact]
    public void TheLightCircleFollowsTheHintHand() {
        Launch(false);
        Play(1, 6);
        Vector3 first = Obj("GameUI/guideHand").transform.position;
        Host.Wait(0.3f);
        Vector3 hand = Obj("GameUI/guideHand").transform.position;
        Assert.NotEqual(first, hand);
        Assert.Equal(hand + new Vector3(0, -0.15f), Obj("GameUI/lightCircle").transform.position);
    }

    [Fact]
    public void TheInLevelButtons() {
        Launch(false);
        InGameData.completedStage = 13;
        Play(2, 3);
        // The stage text shows the level number, 18, not the stored progress of 13.
        Assert.Equal("18", Obj("GameUI/stageHint/stageText").GetComponent<Text>().text);
        Assert.Equal(0.6f, Obj("GameUI/boxprog").GetComponent<Image>().fillAmount, 2);
        Assert.Equal("3", Obj("GameUI/btnHint/lbNum").GetComponent<TMPro.TMP_Text>().text);
        Host.Click("GameUI/btnHint");
        Host.Wait(1);
        Assert.Equal(2, PlayerPrefs.GetInt(PrefKeys.KEY_HintCnt));
        Assert.Equal(0.3f, Obj("answer/s2_3_1").GetComponent<SpriteRenderer>().color.a, 2);

        // With no hints left the button carries the video badge, and a click plays a rewarded ad
        // and then shows the same hint.
        InGameData.hintCnt = 0;
        Play(2, 3);
        Assert.Equal(Vector3.one, Obj("GameUI/btnHint/cornerPlay").transform.localScale);
        Host.Click("GameUI/btnHint");
        Host.Wait(1);
        Assert.True(Called("showAdsJili free"));
        Assert.Equal(0.3f, Obj("answer/s2_3_1").GetComponent<SpriteRenderer>().color.a, 2);

        Host.Click("GameUI/btnBack");
        Host.Wait(1.5f);
        Assert.Equal("ThemeScene", SceneManager.GetActiveScene().name);
        Play(StaticData.sspThemeCode, 3);
        Assert.Equal("3", Obj("GameUI/sspHint/sspText").GetComponent<Text>().text);
        Assert.Equal(Vector3.zero, Obj("GameUI/boxprog").transform.localScale);
        // Of the two back presses, only the one from the special level plays the back interstitial
        // video, as Assert.Single counts it once in all calls.
        Host.Click("GameUI/btnBack");
        Host.Wait(3);
        Assert.Single(Activity.calls, "showAdsChapingVideo back");

        Play(2, 3);
        // Skip plays a rewarded ad and moves to stage 4; reset then puts the placed piece back at
        // tray slot x -5.4.
        Host.Click("GameUI/btnSkip");
        Host.Wait(1.5f);
        Assert.True(Called("showAdsJili skip"));
        Assert.Equal(4, InGameData.currentStage);
        Place(1);
        Host.Click("GameUI/btnReset");
        Host.Wait(1.5f);
        Assert.Equal(-5.4f, Obj("puzzel/s2_4_1").transform.position.x, 2);
        for (int k = 1; k <= 4; k++) Place(k);
        Turn(-1.6f, 2.5f, 178);
        Assert.Equal(1, Progress());
        // Finishing the level reached by skipping, 2-4 (level 19), leaves the stored progress at
        // 13.
        Assert.Equal(13, InGameData.completedStage);
    }

    [Fact]
    public void AStrayPieceInTheOutlineZeroesTheScore() {
        Launch(false);
        // The test builds its own tray for level 1-9 and registers it under the asset path the
        // game loads: four pieces at the tray slots and a fifth, stray piece 2.5 above the slot
        // row.
        GameObject tray = Build.Sprite("puzzel", null, 0, 0, 15, 7);
        for (int k = 1; k <= 4; k++) Build.Sprite("s1_9_" + k, tray, 3.6f * k - 9, 0, 3, 3);
        Build.Sprite("stray", tray, 0, 2.5f, 3, 3);
        Engine.AddAsset("Scenes/gamescene/puzzels/puzzel1_9", tray);
        Play(1, 9);
        Place(1);
        Assert.True(Progress() > 0);
        // -6.85 + 2.5 = -4.35, so this drags the stray piece into the outline, and the fill drops
        // to 0 though piece 1 is placed.
        Host.Drag(0, -4.35f, 0, 7);
        Assert.Equal(0, Progress());
    }

    [Fact]
    public void TurnedPiecesMatchWithinTwentyDegreesAcrossTheSeam() {
        Launch(false);
        Play(1, 12);
        for (int k = 1; k <= 4; k++) Place(k);
        // Turns of 150 and then 150 + 35 = 185 degrees: only the second fits.
        Turn(-1.6f, 2.5f, 150);
        Assert.True(Progress() < 1);
        Turn(-1.6f, 2.5f, 35);
        Assert.Equal(1, Progress());
    }

    [Fact]
    public void UpsideDownAndFreelyTurnedPiecesStillFit() {
        Launch(false);
        Play(1, 14);
        for (int k = 1; k <= 4; k++) Place(k);
        // On level 1-14 both turned pieces fit at 178; on level 1-13 the second piece also fits
        // after a turn of 90.
        Turn(-1.6f, 2.5f, 178);
        Turn(1.6f, 2.5f, 178);
        Assert.Equal(1, Progress());
        Host.Wait(3);
        Play(1, 13);
        for (int k = 1; k <= 4; k++) Place(k);
        Turn(-1.6f, 2.5f, 178);
        Turn(1.6f, 2.5f, 90);
        Assert.Equal(1, Progress());
    }

    [Fact]
    public void SkippingTheLastLevelOfAThemeOpensTheNextThemeUntilTheLast() {
        Launch(false);
        Play(4, 15);
        Host.Click("GameUI/btnSkip");
        Host.Wait(1.5f);
        // theme * 100 + stage packs both into one number: skipping 4-15 gives 501 (theme 5 stage
        // 1), while skipping 6-15 stays at 615.
        Assert.Equal(5 * 100 + 1, InGameData.currentTheme * 100 + InGameData.currentStage);
        Play(6, 15);
        Host.Click("GameUI/btnSkip");
        Host.Wait(1.5f);
        Assert.Equal(6 * 100 + 15, InGameData.currentTheme * 100 + InGameData.currentStage);
    }
}
