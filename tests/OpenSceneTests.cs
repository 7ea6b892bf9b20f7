/*
 * Check the title scene of a returning player: the progress display, the settings popup and its
 * switches, the daily sign-in board, the shop and the hint button. Start writes the stored
 * progress, hint count and sign-in state to PlayerPrefs before Host.Start, so the game reads them
 * on launch, and sets the switches named in off before the three-second wait. Click presses a
 * button, requires the press to go through and then waits a second.
 */
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class OpenSceneTests : GameTest {
    /// <summary>
    /// Packs a day as year * 10000 + month * 100 + day, so the digits read year, month, day and
    /// later days give larger numbers; offset -1 gives yesterday.
    /// </summary>
    static int Today(int offset = 0) {
        DateTime d = DateTime.Now.AddDays(offset);
        return d.Year * 10000 + d.Month * 100 + d.Day;
    }

    /// <summary>A returning player's start with stored progress; today is signed unless told otherwise.</summary>
    static void Start(int completed = 0, int hints = 10, int signLevel = 0, int lastSignDay = -1, params string[] off) {
        PlayerPrefs.SetString(PrefKeys.KEY_STAGE, "" + completed);
        PlayerPrefs.SetInt(PrefKeys.KEY_HintCnt, hints);
        PlayerPrefs.SetInt(PrefKeys.KEY_SignLevel, signLevel);
        // lastSignDay -1 stands for today, so by default the board treats today as already signed.
        PlayerPrefs.SetInt(PrefKeys.KEY_SignDay, lastSignDay == -1 ? Today() : lastSignDay);
        PlayerPrefs.SetInt(PrefKeys.KEY_FirstEnterGame, 0);
        PlayerPrefs.Save();
        Host.Start();
        foreach (string name in off) Activity.settings[name] = "false";
        Host.Wait(3);
    }

    static float Scale(string path) { return Obj(path).transform.localScale.x; }

    static string Text(string path) { return Obj(path).GetComponent<TMP_Text>().text; }

    static void Click(string path) {
        Assert.Null(Host.Click(path));
        Host.Wait(1);
    }

    [Fact]
    public void TitleScreenShowsProgressReloadsTheBannerAndStartsTheNextLevel() {
        Start(completed: 17);
        Assert.Equal("第 17 关", Obj("progressCanvas/progresstext").GetComponent<Text>().text);
        // 17 completed levels of 90 give a fill of 17 / 90; the Start button below opens the next
        // level, 18, which is theme 2 stage 3 as 15 + 3 = 18.
        Assert.Equal(17 / 90f, Obj("progressCanvas/progressfull").GetComponent<Image>().fillAmount, 3);
        Assert.Single(Activity.calls, "showAdsBanner main");
        Host.Wait(15.5f);
        Assert.Equal(2, Activity.calls.Count(c => c == "showAdsBanner main"));
        Click("openCtrl/btnStart");
        Assert.True(Called("hideAdsBanner"));
        Assert.Equal("GameScene", SceneManager.GetActiveScene().name);
        Assert.Equal((2, 3), (InGameData.currentTheme, InGameData.currentStage));
    }

    [Fact]
    public void AfterAllLevelsTheTitleSaysClearedAndStartOpensThemes() {
        Start(completed: 90);
        Assert.Equal("已通关", Obj("progressCanvas/progresstext").GetComponent<Text>().text);
        Assert.Equal(1, Obj("progressCanvas/progressfull").GetComponent<Image>().fillAmount);
        Click("openCtrl/btnStart");
        Assert.Equal("ThemeScene", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void SettingsOpenShareRateShowTheProtocolAndCloseAgain() {
        Start();
        Click("openUI/btnSetting");
        Assert.Equal(1, Scale("openUI/settingPopUp"));
        Click("openUI/settingPopUp/btnSoundOn");
        Assert.Equal(0, AudioListener.volume);
        // GameObject.Find skips inactive objects, so a null here shows the sound-on button was
        // switched off.
        Assert.Null(GameObject.Find("openUI/settingPopUp/btnSoundOn"));
        Click("openUI/settingPopUp/btnSoundOff");
        Assert.Equal(1, AudioListener.volume);
        Click("openUI/settingPopUp/sharebtn");
        Click("openUI/settingPopUp/sharebtn");
        Assert.Equal(2, Activity.calls.Count(c => c == "shareAndroidText"));
        // The two shares together add 2 hints to the stored 10, the two rates 2 more for 14, and
        // each reward icon is then hidden.
        Assert.Equal(12, InGameData.hintCnt);
        Assert.Equal(0, Scale("openUI/settingPopUp/sharebtn/shareIcon"));
        Click("openUI/settingPopUp/ratebtn");
        Click("openUI/settingPopUp/ratebtn");
        Assert.Equal(2, Activity.calls.Count(c => c == "gotoStore"));
        Assert.Equal(14, InGameData.hintCnt);
        Assert.Equal(0, Scale("openUI/settingPopUp/ratebtn/rateIcon"));
        Click("openUI/settingPopUp/btnTerms");
        // Opening the terms closes the settings popup; the link in the protocol popup is opened
        // through the host, which the log shows.
        Assert.Equal(0, Scale("openUI/settingPopUp"));
        Assert.Equal("https://protocol.example/terms.html", Obj("openUI/protocolPopup/url").GetComponent<Text>().text);
        Click("openUI/protocolPopup/url");
        Assert.Contains("host: open https://protocol.example/terms.html", Engine.log);
        Click("openUI/protocolPopup/btnClose");
        Click("openUI/settingPopUp/kefubtn");
        Assert.Equal(1, Scale("openUI/aboutPopUp"));
        Click("openUI/aboutPopUp/btnClose");
        Click("openUI/settingPopUp/btnMoreGame");
        Assert.True(Called("openMoregame"));
        Click("openUI/settingPopUp/btnNoads");
        Assert.Equal(1, Scale("sdkCanvas/shopContent"));
        Click("sdkCanvas/shopContent/btnCloseShop");
        Click("openUI/settingPopUp/btnClose");
        Assert.Equal(0, Scale("openUI/settingPopUp"));
        Assert.Equal(0, Scale("openUI/popPanel"));
    }

    [Fact]
    public void SettingsButtonsFollowTheSwitches() {
        Start(off: new[] { "share", "showMarket", "kefu", "pay_estimate", "mutualpush" });
        // With these five switches off, four of the buttons are hidden, while the rate button
        // stays with its reward icon hidden.
        Assert.Equal(0, Scale("openUI/settingPopUp/sharebtn"));
        Assert.Equal(0, Scale("openUI/settingPopUp/ratebtn/rateIcon"));
        Assert.Equal(1, Scale("openUI/settingPopUp/ratebtn"));
        Assert.Equal(0, Scale("openUI/settingPopUp/kefubtn"));
        Assert.Equal(0, Scale("openUI/settingPopUp/btnNoads"));
        Assert.Equal(0, Scale("openUI/settingPopUp/btnMoreGame"));
    }

    [Fact]
    public void TheBoardOpensWhenTodayIsUnsignedAndAClaimSignsTheDay() {
        // Last signed yesterday at level 1, so the board opens by itself and hides the start
        // controls; day 1 shows a check, day 2 can be signed and day 3 is locked.
        Start(signLevel: 1, lastSignDay: Today(-1));
        Host.Wait(1);
        Assert.Equal(1, Scale("dailyTask/dailyView"));
        Assert.Equal(0, Scale("openCtrl"));
        Assert.Equal(1, Scale("day1/check"));
        Assert.Equal(1, Scale("day2/cansign"));
        Assert.Equal(1, Scale("day3/lock"));
        Click("dailyTask/dailyView/btnLq");
        Host.Wait(1);
        Assert.Equal(12, InGameData.hintCnt);
        // Claiming day 2 adds 2 hints, raises the level to 2 and marks today as signed; a second
        // click then fails, as the claim button is hidden.
        Assert.Equal((2, Today()), (InGameData.signLevel, InGameData.lastSignDay));
        Assert.Equal(1, Scale("day2/check"));
        Assert.Equal(0, Scale("dailyView/btnLq"));
        Assert.NotNull(Host.Click("dailyTask/dailyView/btnLq"));
        Click("dailyTask/btnDailyBack");
        Assert.Equal(0, Scale("dailyTask/dailyView"));
        Assert.Equal(1, Scale("openCtrl"));
    }

    [Theory]
    [InlineData(0, 1)]
    [InlineData(4, 3)]
    [InlineData(5, 1)]
    public void TheClaimGivesTheGiftOfTheDayAndTheCycleStartsAgainAfterDayFive(int signLevel, int gift) {
        // The day claimed is signLevel % 5 + 1: level 4 claims day 5 for 3 hints, and level 5
        // wraps to day 1 for 1 hint.
        Start(signLevel: signLevel, lastSignDay: Today(-1));
        Host.Wait(1);
        Click("dailyView/btnLq");
        Assert.Equal(10 + gift, InGameData.hintCnt);
        Assert.Equal(signLevel % 5 + 1, InGameData.signLevel);
    }

    [Fact]
    public void DoubleClaimPlaysAnAdForTwiceTheGift() {
        Start(signLevel: 4, lastSignDay: Today(-1));
        Host.Wait(1);
        // The double claim of day 5 plays a rewarded ad and gives 2 * 3 = 6 hints, so 10 + 6 = 16.
        Click("hintGroup/btnDoubleLq");
        Host.Wait(1);
        Assert.True(Called("showAdsJili signin"));
        Assert.Equal(16, InGameData.hintCnt);
        Assert.Equal((5, Today()), (InGameData.signLevel, InGameData.lastSignDay));
        Assert.Equal(1, Scale("day5/check"));
    }

    [Fact]
    public void ASignedDayKeepsTheBoardClosedAndItsDaysChecked() {
        // Today signed at level 2: the board stays closed, and opened by hand it shows day 2
        // checked, day 3 locked and no claim button.
        Start(signLevel: 2);
        Host.Wait(1);
        Assert.Equal(0, Scale("dailyTask/dailyView"));
        Click("dailyTask/btnDaily");
        Assert.Equal(1, Scale("dailyTask/dailyView"));
        Assert.Equal(0, Scale("dailyView/btnLq"));
        Assert.Equal(1, Scale("day2/check"));
        Assert.Equal(1, Scale("day3/lock"));
    }

    [Fact]
    public void ShopGivesAHintForAnAdNothingUnpaidAndPaidProductsTheirHints() {
        Start();
        Click("openUI/btnSetting");
        Click("openUI/settingPopUp/btnNoads");
        Assert.Equal("12", Text("shopContent/noAdsPrice"));
        Assert.Equal(1, Scale("shopContent/noAdsPrice"));
        // Product 1 plays a rewarded ad for one hint; product 2 only asks for a purchase, which
        // adds nothing while unpaid.
        Click("shopContent/product1");
        Assert.True(Called("showAdsJili task"));
        Assert.Equal(11, InGameData.hintCnt);
        Click("shopContent/product2");
        Assert.True(Called("purchase 2"));
        Assert.Equal(11, InGameData.hintCnt);
        // Once product 4 is marked paid, its click adds 20 hints (11 + 20 = 31), shows 20 in the
        // fahuoContent panel at scale 1.3, and the hint button label follows.
        Activity.MarkPaid(4);
        Assert.Null(Host.Click("shopContent/product4"));
        Host.Wait(0.5f);
        Assert.Equal(31, InGameData.hintCnt);
        Assert.Equal("20", Text("fahuoContent/fahuocnt"));
        Assert.Equal(1.3f, Scale("sdkCanvas/fahuoContent"), 2);
        Assert.Equal("31", Text("GameUI/btnHint/lbNum"));
        // A code typed into the field is sent with useGiftCode and, in this run, changes no hint
        // count.
        Host.Run("type shopContent/iptCode GIFT2024");
        Click("shopContent/btnCode");
        Assert.True(Called("useGiftCode GIFT2024"));
        Assert.Equal(31, InGameData.hintCnt);
    }

    [Theory]
    [InlineData("no_ads_amount", "0.1")]
    [InlineData("pay_estimate", "false")]
    public void TheShopHidesTheNoAdsOffer(string setting, string value) {
        Start();
        Activity.settings[setting] = value;
        Click("openUI/btnSetting");
        Click("openUI/settingPopUp/btnNoads");
        Assert.Equal(0, Scale("shopContent/noAdsPrice"));
        Assert.Equal(0, Scale("shopContent/noadsHint"));
    }

    [Fact]
    public void ARestoreAtStartGivesAPaidProductOnce() {
        Start();
        // A second start with product 3 marked paid delivers it during the wait: 10 stored + 10 =
        // 20 hints, shown in both counters.
        Host.Start();
        Activity.MarkPaid(3);
        Host.Wait(3.5f);
        Assert.Equal(20, InGameData.hintCnt);
        Assert.Equal("10", Text("fahuoContent/fahuocnt"));
        Assert.Equal("20", Text("GameUI/btnHint/lbNum"));
    }

    [Fact]
    public void TheRatingPopupOpensAtLevelNineUnlessRated() {
        Start();
        // Level 1-9 opens the rating popup; rating adds 2 hints and closes it, and a second visit
        // to level 1-9 keeps it closed.
        Play(1, 9);
        Assert.Equal(1, Scale("sdkCanvas/rateContent"));
        Click("rateContent/btnRate");
        Assert.Equal(12, InGameData.hintCnt);
        Assert.Equal(0, Scale("sdkCanvas/rateContent"));
        Play(1, 9);
        Assert.Equal(0, Scale("sdkCanvas/rateContent"));
    }

    [Fact]
    public void TheStartButtonWigglesEveryFewSecondsAndComesBackStraight() {
        Start();
        Transform button = Obj("openCtrl/btnStart").transform;
        // Times count from the end of Start's three-second wait: turned at 2.6 s, straight again
        // 0.7 s later, turned again 3 s after that.
        Host.Wait(2.6f);
        Assert.NotEqual(0, button.rotation.eulerAngles.z);
        Host.Wait(0.7f);
        Assert.Equal(0, button.rotation.eulerAngles.z, 2);
        Host.Wait(3);
        Assert.NotEqual(0, button.rotation.eulerAngles.z);
    }

    [Fact]
    public void TheHintButtonShowsTheVideoBadgeAndAClickGivesAHint() {
        Start(hints: 0);
        // With no hints the count label is hidden and the video badge shown; a rewarded ad gives
        // one hint and swaps them back.
        Assert.Equal(0, Scale("btnHint/lbNum"));
        Assert.Equal(1, Scale("btnHint/cornerPlay"));
        Click("GameUI/btnHint");
        Assert.True(Called("showAdsJili free"));
        Assert.Equal(1, InGameData.hintCnt);
        Assert.Equal("1", Text("btnHint/lbNum"));
        Assert.Equal(0, Scale("btnHint/cornerPlay"));
    }

    [Fact]
    public void WithoutRewardedAdsTheHintButtonHasNoBadge() {
        Start(hints: 0, off: new[] { "incentive_ad_2" });
        Assert.Equal(0, Scale("btnHint/cornerPlay"));
    }
}
