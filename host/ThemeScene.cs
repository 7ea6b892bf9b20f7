using UnityEngine;

/// <summary>
/// ThemeScene, the level map: ScrollTouch lays the chapters out under ScrollParent and takes the drags and taps
/// on the scroll area; themeUI leads back, GameUI shows the hint count.
/// </summary>
public static partial class Scenes {
    static void ThemeScene() {
        Build.Camera();
        Build.Obj("themeCtrl").AddComponent<themeCtrl>();
        GameObject uiObj = Build.Obj("themeUI");
        themeUI ui = uiObj.AddComponent<themeUI>();
        Build.Button(Build.Sprite("btnBack", uiObj, -7, 16.5f), ui, "backClick");

        // The map starts with its top at y 11 and scrolls in a view 22 high (ScrollTouch's limit).
        Build.Obj("ScrollParent", null, 0, 11);
        GameObject area = Build.Sprite("scrollArea", null, 0, 0, 17, 37, -10);
        area.GetComponent<SpriteRenderer>().color = new Color(0, 0, 0, 0);
        area.AddComponent<BoxCollider2D>();
        area.AddComponent<ScrollTouch>();

        GameObject gameUI = Build.Obj("GameUI");
        GameUIOut uiOut = gameUI.AddComponent<GameUIOut>();
        GameObject btnHint = Build.Sprite("btnHint", gameUI, 7, 16.5f);
        uiOut.lbNum = Build.Obj("lbNum", btnHint, 0, 0, typeof(RectTransform));
        uiOut.lbNum.AddComponent<TMPro.TextMeshProUGUI>();
        uiOut.cornerPlay = Build.Sprite("cornerPlay", btnHint, 0.4f, 0.4f);
        Build.Button(btnHint, uiOut, "hintClick");

        Build.SdkCanvas();
        Build.Obj("audioSelect").AddComponent<AudioSource>();
    }
}

/// <summary>
/// The level map's blank placeholders: the prefabs ScrollTouch copies, the digits numberKit shows and the atlas
/// sprites PicLoader finds by name (themes 1 to 4 in theme1, 5 and 6 in theme5, the rest in themepub).
/// </summary>
public static partial class Assets {
    static void ThemeAssets() {
        for (int d = 0; d <= 9; d++) Engine.AddAsset("Scenes/pub/nums/" + d, Build.Blank(0.5f, 0.7f, "" + d));
        for (int theme = 1; theme <= StaticData.maxThemeCnt; theme++) {
            for (int stage = 1; stage <= StaticData.maxStageCnt; stage++) {
                AtlasSprite(theme <= 4 ? "theme1" : "theme5", "icon_s" + theme + "_" + stage, 3, 3);
            }
        }
        for (int n = 1; n <= StaticData.sspCnt; n++) AtlasSprite("themepub", "icon_ssp_" + n, 4, 3);
        for (int n = 1; n <= StaticData.maxThemeCnt; n++) {
            AtlasSprite("themepub", "chapter" + n + "_cn", 6, 1.5f);
            AtlasSprite("themepub", "chapter" + n + "_en", 6, 1.5f);
        }

        stageItem item = Build.Obj("stageItemPref").AddComponent<stageItem>();
        item.number = Number(item.gameObject);
        Build.Fill(item);
        Engine.AddAsset("Scenes/themescene/stageItemPref", item.gameObject);
        Engine.AddAsset("Scenes/themescene/sspItemPref", Build.Script<sspItem>(Build.Obj("sspItemPref")).gameObject);
        Engine.AddAsset("Scenes/themescene/chapterRowPref", Build.Script<chapterRow>(Build.Obj("chapterRowPref")).gameObject);
        Engine.AddAsset("Scenes/themescene/tobeContinueItem", Build.Sprite("tobeContinueItem", null, 0, 0, 8, 2));
    }

    static void AtlasSprite(string atlas, string name, float width, float height) {
        Engine.AddAsset("Scenes/themescene/" + atlas + "/" + name, Build.Blank(width, height, name));
    }

    /// <summary>
    /// The level number: group1 holds one digit, group2 two (the ones first, on the right, then the tens).
    /// </summary>
    static GameObject Number(GameObject parent) {
        GameObject obj = Build.Obj("number", parent, 0, -1.8f);
        numberKit kit = obj.AddComponent<numberKit>();
        kit.sortingLayer = "Default";
        kit.sortingOrder = 3;
        kit.color = new Color32(255, 255, 255, 255);
        kit.group1 = Build.Obj("group1", obj);
        Build.Sprite("digit", kit.group1, 0, 0, 0.5f, 0.7f);
        kit.group2 = Build.Obj("group2", obj);
        Build.Sprite("ones", kit.group2, 0.25f, 0, 0.5f, 0.7f);
        Build.Sprite("tens", kit.group2, -0.25f, 0, 0.5f, 0.7f);
        return obj;
    }
}
