/*
 * Registers the four scene builders by name and builds each scene's objects. GameScene builds the
 * GameCtrl and its GameUI, then the completion, praise and ssp pop-ups through Complete, Prise and
 * SspView. Each builder first assigns the fields it places itself and calls Build.Fill afterwards,
 * so Fill only supplies the fields still null. The pop-ups stack by sorting order: Complete from
 * 100, Prise from 110 and SspView from 120.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The scene builders: each makes just the objects the scripts look up, bind or need to run, with their
/// public fields set and a Button on each object a click handler belongs to.
/// </summary>
public static partial class Scenes {
    public static void Register() {
        Engine.AddScene("SplashScene", SplashScene);
        Engine.AddScene("OpenScene", OpenScene);
        Engine.AddScene("ThemeScene", ThemeScene);
        Engine.AddScene("GameScene", GameScene);
    }

    static void SplashScene() {
        SplashBehavior splash = Build.Obj("splash").AddComponent<SplashBehavior>();
        splash.blackMask = Build.Sprite("blackMask", splash.gameObject, 0, 0, 17, 37, 10);
        splash.blackMask.GetComponent<SpriteRenderer>().color = new Color(0, 0, 0, 1);
        splash.word8 = Build.Sprite("word8", splash.gameObject, 0, -14, 6, 1);
        // This object must stay named AdsManager, because Activity delivers its answers through
        // GameObject.Find("AdsManager"); under another name they would not arrive.
        Build.Script<AdsManager>(Build.Obj("AdsManager"));
        GameObject trans = Build.Obj("TransitionManager");
        Build.Obj("transPanel", trans, 0, 0, typeof(RectTransform)).AddComponent<Image>().color = new Color(0, 0, 0, 1);
        trans.AddComponent<TransitionManager>();
        Build.SdkCanvas();
        Build.Camera();
    }

    static void GameScene() {
        Build.Camera();
        GameObject ctrlObj = Build.Obj("GameCtrl");
        GameCtrl ctrl = ctrlObj.AddComponent<GameCtrl>();
        // bgList is created here because Fill leaves a List field alone. The six backgrounds sit
        // at order -50, behind the sprites at order 0 and up.
        ctrl.bgList = new System.Collections.Generic.List<GameObject>();
        for (int i = 1; i <= 6; i++) ctrl.bgList.Add(Build.Sprite("bg" + i, ctrlObj, 0, 0, 17, 37, -50));
        ctrl.guide1 = Build.Script<guide1>(Build.Obj("guide1")).gameObject;
        ctrl.guide5 = Build.Script<guide5>(Build.Obj("guide5")).gameObject;
        // rotateTouch is a root object at order -100 with a collider over the whole screen, so it
        // lies behind the backgrounds and every other sprite built here.
        ctrl.rotateTouch = Build.Sprite("rotateTouch", null, 0, 0, 17, 37, -100);
        ctrl.rotateTouch.AddComponent<BoxCollider2D>();
        ctrl.rotateTouch.AddComponent<RotateTouch>();
        ctrl.progressBar = Build.Obj("progressBar", ctrlObj, 0, 11, typeof(RectTransform));
        ctrl.progressBar.AddComponent<Image>();
        ctrl.progressBall = Build.Sprite("progressBall", ctrlObj, -2.33f, 11);
        ctrl.nameText = Build.Obj("nameText", ctrlObj, 0, 12.5f, typeof(RectTransform));
        ctrl.nameText.AddComponent<Text>();
        ctrl.complete = Complete();
        // Fill runs after the explicit assignments, so it only adds placeholders for GameCtrl
        // fields still null. Run earlier, it would create children that these lines then replace.
        Build.Fill(ctrl);

        GameObject uiObj = Build.Obj("GameUI");
        GameUI ui = uiObj.AddComponent<GameUI>();
        ui.gameCtrl = ctrl;
        ui.btnBack = Build.Sprite("btnBack", uiObj, -7, 16.5f);
        ui.btnHint = Build.Sprite("btnHint", uiObj, 7, 16.5f);
        ui.btnSkip = Build.Sprite("btnSkip", uiObj, 7, 14.5f);
        ui.btnReset = Build.Sprite("btnReset", uiObj, -7, 14.5f);
        ui.lbNum = Build.Obj("lbNum", ui.btnHint, 0, 0, typeof(RectTransform));
        ui.lbNum.AddComponent<TMPro.TextMeshProUGUI>();
        ui.cornerPlay = Build.Sprite("cornerPlay", ui.btnHint, 0.4f, 0.4f);
        ui.guideHint = Build.Sprite("guideHint", uiObj, 5, 13);
        ui.guideHand = Build.Sprite("guideHand", uiObj, 5.5f, 12.5f);
        ui.stageHint = Build.Sprite("stageHint", uiObj, 0, 17);
        ui.stageText = Build.Obj("stageText", ui.stageHint, 0, 0, typeof(RectTransform)).AddComponent<Text>();
        ui.sspHint = Build.Sprite("sspHint", uiObj, 0, 17);
        ui.sspText = Build.Obj("sspText", ui.sspHint, 0, 0, typeof(RectTransform)).AddComponent<Text>();
        ui.boxprogBg = Build.Sprite("boxprogBg", uiObj, 0, 15, 4, 0.5f);
        ui.boxprog = Build.Obj("boxprog", uiObj, 0, 15, typeof(RectTransform));
        ui.boxprog.AddComponent<Image>();
        Build.Fill(ui);
        // lightCircle is one of the fields Fill created just above, so the tracer can only be
        // added after Fill. The tracer is pointed at guideHand.
        tracer light = ui.lightCircle.AddComponent<tracer>();
        light.target = ui.guideHand;
        // These overloads read the field by name, so each named field must already be set, either
        // by the lines above or by Fill.
        Build.Button(ui, "btnReset", "resetClick");
        Build.Button(ui, "btnSkip", "skipClick");
        Build.Button(ui, "btnHint", "hintClick");
        Build.Button(ui, "btnBack", "backClick");
        Build.Button(ui, "guideHint", "guideHintClick");

        Build.Obj("audioPick").AddComponent<AudioSource>();
        Build.Obj("audioPut").AddComponent<AudioSource>();
        // ruller is a loose root sprite, 6 by 0.3, placed at 50,50, outside the 17 by 37
        // backgrounds.
        Build.Sprite("ruller", null, 50, 50, 6, 0.3f);
        Build.SdkCanvas();
        Prise();
        SspView();
    }

    static GameObject Complete() {
        GameObject obj = Build.Obj("complete");
        obj.AddComponent<AudioSource>();
        CompleteKit kit = obj.AddComponent<CompleteKit>();
        kit.sceneBlock = Build.Obj("sceneBlock", obj);
        // sceneBlock's blocking layer at order 100 sits under the label background and buttons
        // (101) and the labels (102).
        Build.Blocking(kit.sceneBlock);
        kit.labelBg = Build.Sprite("labelBg", obj, 0, 8.86f, 12, 3, 101);
        // The _cn and _en copies of the label and of the next button are built at the same spots;
        // only their names differ.
        kit.label_cn = Build.Sprite("label_cn", kit.labelBg, 0, 0, 8, 2, 102);
        kit.label_en = Build.Sprite("label_en", kit.labelBg, 0, 0, 8, 2, 102);
        kit.btnNext_cn = Build.Sprite("btnNext_cn", obj, 4, -3.55f, 3, 1.5f, 101);
        kit.btnNext_en = Build.Sprite("btnNext_en", obj, 4, -3.55f, 3, 1.5f, 101);
        kit.btnReset = Build.Sprite("btnReset", obj, -4, -3.55f, 3, 1.5f, 101);
        kit.btnHint = Build.Sprite("btnHint", obj, 0, -3.55f, 3, 1.5f, 101);
        kit.btnShare = Build.Sprite("btnShare", obj, 0, -6.5f, 3, 1.5f, 101);
        kit.nativeAds = Build.Obj("nativeAds", obj, 0, 2);
        kit.nativeAds.AddComponent<SpriteRenderer>().sortingOrder = 101;
        kit.rateView = Build.Obj("rateView", obj, 0, -10);
        stageRate rate = kit.rateView.AddComponent<stageRate>();
        rate.groups = Build.Obj("groups", kit.rateView);
        // Stars are 1.5 apart, from x -3 (star 1) to 3 (star 5), and each Button passes its star
        // number to stageRateClick.
        for (int star = 1; star <= 5; star++) Build.Button(Build.Sprite("star" + star, rate.groups, star * 1.5f - 4.5f, 0), rate, "stageRateClick", star);
        // Fill(rate) runs after groups is set, and Fill(kit) after every explicit field. As a
        // result, lizi, lizi21 and lizi22 used below are the sprite placeholders that Fill made.
        Build.Fill(rate);
        Build.Fill(kit);
        kit.lizi.AddComponent<ParticleSystem>();
        kit.lizi.AddComponent<AudioSource>();
        kit.lizi21.AddComponent<ParticleSystem>();
        kit.lizi22.AddComponent<ParticleSystem>();
        Build.Button(kit, "btnNext_cn", "btnNextClick");
        Build.Button(kit, "btnNext_en", "btnNextClick");
        Build.Button(kit, "btnShare", "shareClick");
        Build.Button(kit, "btnReset", "resetClick");
        Build.Button(kit, "btnHint", "hintClick");
        // nativeAds has a SpriteRenderer at order 101 but no sprite, and its Button calls
        // NativeAdClick.
        Build.Button(kit, "nativeAds", "NativeAdClick");
        return obj;
    }

    static void Prise() {
        GameObject obj = Build.Obj("Prise");
        obj.AddComponent<AudioSource>();
        PraiseKit kit = obj.AddComponent<PraiseKit>();
        kit.praiseBlock = Build.Obj("praiseBlock", obj);
        // Prise's layers, 110 to 112, draw above Complete's 100 to 102.
        Build.Blocking(kit.praiseBlock, 110);
        kit.viewBg = Build.Sprite("viewBg", obj, 0, 0, 12, 14, 111);
        kit.box = Build.Sprite("box", kit.viewBg, 0, 2, 4, 4, 112);
        kit.box.AddComponent<Animator>();
        kit.btnDouble = Build.Sprite("btnDouble", kit.viewBg, 0, -3.5f, 4, 1.5f, 112);
        kit.btnNo = Build.Sprite("btnNo", kit.viewBg, 0, -5.5f, 3, 1, 112);
        Build.Button(kit, "btnDouble", "doubleGetClick");
        Build.Button(kit, "btnNo", "hidePraise");
    }

    static void SspView() {
        GameObject obj = Build.Obj("sspView");
        obj.AddComponent<AudioSource>();
        sspView view = obj.AddComponent<sspView>();
        view.sspBlock = Build.Obj("sspBlock", obj);
        // The ssp pop-up starts at 120, above Prise. btnGo and btnNo share order 123, while
        // cornerPlay on btnGo keeps the default order 0.
        Build.Blocking(view.sspBlock, 120);
        view.viewBg = Build.Sprite("viewBg", obj, 0, 0, 12, 14, 121);
        view.light = Build.Sprite("light", view.viewBg, 0, 2, 8, 8, 122);
        view.btnGo = Build.Sprite("btnGo", view.viewBg, 0, -3.5f, 4, 1.5f, 123);
        view.cornerPlay = Build.Sprite("cornerPlay", view.btnGo, 1.5f, 0.5f);
        view.btnNo = Build.Sprite("btnNo", view.viewBg, 0, -5.5f, 3, 1, 123);
        Build.Button(view, "btnGo", "goClick");
        Build.Button(view, "btnNo", "NoClick");
    }
}
