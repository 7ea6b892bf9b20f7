using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The promotion kit's App prefab, a blank placeholder: a tile with its icon Image, title Text and a Button for AppDidClick.
/// </summary>
public static partial class Assets {
    public static void PromoteAssets() {
        GameObject app = Build.Obj("App", null, 0, 0, typeof(RectTransform));
        ((RectTransform)app.transform).sizeDelta = new Vector2(200, 260);
        PromoteAppBehaviour tile = Build.Script<PromoteAppBehaviour>(app);
        Build.Move(tile.icon.gameObject, 0, 30);
        Build.Move(tile.title.gameObject, 0, -110);
        Build.Button(app, tile, "AppDidClick");
        Engine.AddAsset("FenvitorKit/PromoteKit/App", app);
    }
}

/// <summary>
/// The `promote CODE CHANNEL` example: a manager and a canvas of the promotion kit, Init, a wait for the catalog,
/// a click on the icon, the tiles listed, a click on the first tile.
/// </summary>
public static class PromoteExample {
    /// <summary>A fresh engine with the kit's objects, and Init with the code and channel; no frame is run yet.</summary>
    public static void Start(string code, string channel) {
        Engine.Reset();
        Engine.BuildAssets(Assets.PromoteAssets);
        Engine.AddScene("PromoteExample", Scene);
        Engine.Load("PromoteExample");
        LanguageKit.readLanguage();
        PromoteAppManager.Manager.Init(code, channel);
    }

    public static void Run(string code, string channel) {
        Start(code, channel);
        WaitFor(() => PromoteAppManager.Manager.CheckRequestStatus());
        Engine.Print("promote: " + (PromoteAppManager.Manager.CheckRequestStatus() ? "catalog loaded" : "no catalog"));
        Host.Run("click icon" + LanguageKit.getResSuffix().ToUpper());
        Transform content = GameObject.Find("contentView").transform;
        WaitFor(() => {
            for (int i = 0; i < content.childCount; i++) {
                if (content.GetChild(i).GetComponent<PromoteAppBehaviour>().icon.sprite == null) return false;
            }
            return true;
        });
        Host.Wait(0.5f);
        for (int i = 0; i < content.childCount; i++) {
            PromoteAppBehaviour tile = content.GetChild(i).GetComponent<PromoteAppBehaviour>();
            Sprite icon = tile.icon.sprite;
            Engine.Print("promote: tile " + (i + 1) + " \"" + tile.title.text + "\" icon " + (icon == null ? "none" : icon.rect.width + "x" + icon.rect.height));
        }
        if (content.childCount > 0) Host.Run("click contentView/App(Clone)");
    }

    /// <summary>Runs frames until done, at most 600 (frames keep pace with the clock while a request is out).</summary>
    public static void WaitFor(Func<bool> done) {
        for (int i = 0; i < 600 && !done(); i++) Engine.Step();
    }

    static void Scene() {
        Build.Camera();
        Build.Obj("PromoteAppManager").AddComponent<PromoteAppManager>();
        GameObject obj = UI("PromoteAppCanvas", null, 0, 0, Screen.width, Screen.height);
        // A screen-space canvas: one unit is a pixel of the screen seen by the camera (half height 18.07).
        obj.transform.localScale = Vector3.one * (2 * 18.07f / Screen.height);
        PromoteAppCanvas canvas = obj.AddComponent<PromoteAppCanvas>();
        canvas.iconCN = UI("iconCN", obj, 400, -1000, 160, 160);
        canvas.iconEN = UI("iconEN", obj, 400, -1000, 160, 160);
        canvas.bg = UI("bg", obj, 0, 0, Screen.width, Screen.height);
        canvas.bg.transform.localScale = Vector3.zero;
        canvas.scrollView = UI("scrollView", canvas.bg, 0, 0, 0, 0);
        canvas.contentView = UI("contentView", canvas.scrollView, 0, 0, 0, 0);
        Build.Button(canvas, "iconCN", "IconDidClick");
        Build.Button(canvas, "iconEN", "IconDidClick");
        Build.Button(UI("btnClose", canvas.bg, 440, 1070, 100, 100), canvas, "CloseDidClick");
    }

    // SetParent keeps the world scale, so the local scale is set back to one.
    static GameObject UI(string name, GameObject parent, float x, float y, float width, float height) {
        GameObject go = Build.Obj(name, parent, x, y, typeof(RectTransform));
        go.transform.localScale = Vector3.one;
        ((RectTransform)go.transform).sizeDelta = new Vector2(width, height);
        go.AddComponent<Image>();
        return go;
    }
}
