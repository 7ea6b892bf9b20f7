/*
 * Builds the title screen. OpenScene makes the camera and an openCtrl object holding the start
 * button and progressCanvas. It then builds the settings pop-ups through OpenUI and the sign-in
 * board through DailyTask, and last a GameUIOut hint button and the sdkCanvas. DailyTask gets the
 * openCtrl object as its openElement. OpenUI stacks its pop-ups over one blocking layer by sorting
 * order.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The OpenScene builder: the title screen (start button, progress), the settings pop-ups, the daily sign-in
/// board, the hint button and the shared sdkCanvas.
/// </summary>
public static partial class Scenes {
    static void OpenScene() {
        Build.Camera();
        GameObject ctrlObj = Build.Obj("openCtrl");
        openCtrl ctrl = ctrlObj.AddComponent<openCtrl>();
        GameObject btnStart = Build.Sprite("btnStart", ctrlObj, 0, -8, 5, 2, 1);
        Build.Button(btnStart, ctrl, "startClick");
        btnStart.AddComponent<shake>();
        Build.Script<progressCanvas>(Build.Obj("progressCanvas", ctrlObj, 0, -11));
        OpenUI();
        DailyTask(ctrlObj);

        GameObject uiObj = Build.Obj("GameUI");
        GameUIOut ui = uiObj.AddComponent<GameUIOut>();
        GameObject btnHint = Build.Sprite("btnHint", uiObj, 6.5f, 16, 1.5f, 1.5f, 1);
        // lbNum holds the GameObject, a plain RectTransform object, and the TextMeshProUGUI is
        // added to it separately.
        ui.lbNum = Build.Obj("lbNum", btnHint, 0, 0, typeof(RectTransform));
        ui.lbNum.AddComponent<TextMeshProUGUI>();
        ui.cornerPlay = Build.Sprite("cornerPlay", btnHint, 0.5f, 0.5f, 0.5f, 0.5f, 2);
        Build.Button(btnHint, ui, "hintClick");
        Build.SdkCanvas();
    }

    static void OpenUI() {
        GameObject obj = Build.Obj("openUI");
        openUI ui = obj.AddComponent<openUI>();
        Build.Button(Build.Sprite("btnSetting", obj, -6.5f, 16, 1.5f, 1.5f, 1), ui, "showSetting");
        ui.popPanel = Build.Obj("popPanel", obj);
        // Build.Blocking gives popPanel a transparent full-screen layer at order 100. The settings
        // pop-up (101) and its buttons (102, 103) draw over it.
        Build.Blocking(ui.popPanel);

        ui.settingPopUp = Build.Sprite("settingPopUp", obj, 0, 0, 12, 18, 101);
        GameObject setting = ui.settingPopUp;
        Build.Button(Build.Sprite("btnClose", setting, 5, 8, 1, 1, 102), ui, "hideSetting");
        // btnSoundOff and btnSoundOn share one spot, and the on button draws above at order 103.
        // Each calls the opposite handler, so a tap on the on button calls soundOff and a tap on
        // the off button beneath calls soundOn.
        Build.Button(Build.Sprite("btnSoundOff", setting, 0, 6, 4, 1.5f, 102), ui, "soundOn");
        ui.btnSoundOn = Build.Sprite("btnSoundOn", setting, 0, 6, 4, 1.5f, 103);
        Build.Button(ui.btnSoundOn, ui, "soundOff");
        ui.sharebtn = Build.Sprite("sharebtn", setting, 0, 4, 4, 1.5f, 102);
        ui.shareIcon = Build.Sprite("shareIcon", ui.sharebtn, 2, 0.7f, 0.5f, 0.5f, 103);
        Build.Button(ui.sharebtn, ui, "shareClick");
        ui.ratebtn = Build.Sprite("ratebtn", setting, 0, 2, 4, 1.5f, 102);
        ui.rateIcon = Build.Sprite("rateIcon", ui.ratebtn, 2, 0.7f, 0.5f, 0.5f, 103);
        Build.Button(ui.ratebtn, ui, "rateClick");
        ui.btnMoreGame = Build.Sprite("btnMoreGame", setting, 0, 0, 4, 1.5f, 102);
        Build.Button(ui.btnMoreGame, ui, "moreGameClick");
        ui.btnNoads = Build.Sprite("btnNoads", setting, 0, -2, 4, 1.5f, 102);
        ui.adsPrice = Build.Obj("adsPrice", ui.btnNoads, 0, 0, typeof(RectTransform)).AddComponent<TextMeshProUGUI>();
        Build.Button(ui.btnNoads, ui, "showNoadsVew");
        ui.kefubtn = Build.Sprite("kefubtn", setting, 0, -4, 4, 1.5f, 102);
        Build.Button(ui.kefubtn, ui, "showAboutVew");
        Build.Button(Build.Sprite("btnTerms", setting, -3, -7, 3, 1, 102), ui, "termsClick");
        Build.Button(Build.Sprite("btnPrivacy", setting, 3, -7, 3, 1, 102), ui, "privateClick");

        // The no-ads, about and protocol pop-ups sit at 104 with close buttons at 105, so they
        // draw above the settings pop-up whose buttons open them.
        ui.noadsPopUp = Build.Sprite("noadsPopUp", obj, 0, 0, 12, 10, 104);
        Build.Button(Build.Sprite("btnClose", ui.noadsPopUp, 5, 4, 1, 1, 105), ui, "hideNoadsVew");
        ui.aboutPopUp = Build.Sprite("aboutPopUp", obj, 0, 0, 12, 10, 104);
        Build.Button(Build.Sprite("btnClose", ui.aboutPopUp, 5, 4, 1, 1, 105), ui, "hideAboutVew");
        ui.protocolPopup = Build.Sprite("protocolPopup", obj, 0, 0, 12, 10, 104);
        Build.Button(Build.Sprite("btnClose", ui.protocolPopup, 5, 4, 1, 1, 105), ui, "hideProtocolVew");
        ui.url = Build.Obj("url", ui.protocolPopup, 0, 0, typeof(RectTransform)).AddComponent<Text>();
        // The Text object gets a Button so that a tap on the link text reaches urlClick.
        Build.Button(ui.url.gameObject, ui, "urlClick");
    }

    static void DailyTask(GameObject openElement) {
        GameObject obj = Build.Obj("dailyTask");
        DailyTask task = obj.AddComponent<DailyTask>();
        task.openElement = openElement;
        // The board at order 50 is drawn under the day tiles (51) and under their icons and
        // buttons (52).
        task.board = Build.Sprite("board", obj, 0, 0, 17, 37, 50);
        task.btnDaily = Build.Sprite("btnDaily", obj, 5.5f, -2.18f, 2, 2, 1);
        Build.Button(task.btnDaily, task, "btnDailyClick");
        // btnDailyBack is wired to the same btnDailyClick handler as btnDaily.
        task.btnDailyBack = Build.Sprite("btnDailyBack", obj, -6.5f, 14, 1.5f, 1.5f, 52);
        Build.Button(task.btnDailyBack, task, "btnDailyClick");
        task.dailyView = Build.Obj("dailyView", obj);
        // The days are 2.8 apart and centred: day 1 at x -5.6, day 3 at 0 and day 5 at 5.6.
        // taskItem.idx carries the day number, 1 to 5.
        for (int idx = 1; idx <= 5; idx++) {
            GameObject day = Build.Sprite("day" + idx, task.dailyView, 2.8f * idx - 8.4f, 4, 2.4f, 3, 51);
            day.AddComponent<taskItem>().idx = idx;
            // Each day gets four child sprites named gift, lock, check and cansign, all at its
            // centre on order 52.
            foreach (string icon in new string[] { "gift", "lock", "check", "cansign" }) Build.Sprite(icon, day, 0, 0, 1, 1, 52);
            // DailyTask's public fields day1 to day5 are set by name through reflection, so those
            // fields must keep exactly these names.
            typeof(DailyTask).GetField("day" + idx).SetValue(task, day);
        }
        task.btnLq = Build.Sprite("btnLq", task.dailyView, -2.5f, -2, 4, 1.5f, 52);
        Build.Button(task.btnLq, task, "taskGetClick");
        task.hintGroup = Build.Obj("hintGroup", task.dailyView, 2.5f, -2);
        task.btnDoubleLq = Build.Sprite("btnDoubleLq", task.hintGroup, 0, 0, 4, 1.5f, 52);
        Build.Button(task.btnDoubleLq, task, "taskDoubleClick");
    }
}
