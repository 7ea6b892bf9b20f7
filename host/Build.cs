using System;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Helpers the scene builders share: objects, blank placeholder sprites, scripts with their fields bound,
/// wired buttons and blocking layers.
/// </summary>
public static class Build {
    /// <summary>A blank placeholder sprite of the given size in world units.</summary>
    public static UnityEngine.Sprite Blank(float width, float height, string name = "blank") {
        Texture2D tex = new Texture2D((int)(width * 100), (int)(height * 100));
        tex.name = name;
        return UnityEngine.Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
    }

    public static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, params Type[] types) {
        GameObject go = new GameObject(name, types);
        if (parent != null) go.transform.SetParent(parent.transform);
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    /// <summary>An object with a blank sprite of the given size.</summary>
    public static GameObject Sprite(string name, GameObject parent, float x, float y, float width = 1, float height = 1, int order = 0) {
        GameObject go = Obj(name, parent, x, y);
        SpriteRenderer r = go.AddComponent<SpriteRenderer>();
        r.sprite = Blank(width, height, name);
        r.sortingOrder = order;
        return go;
    }

    /// <summary>
    /// Adds a script and gives each of its unset public fields a child named after the field, carrying the
    /// component that the field's type needs (a blank sprite for a plain GameObject).
    /// </summary>
    public static T Script<T>(GameObject go) where T : MonoBehaviour {
        T script = go.AddComponent<T>();
        Fill(script);
        return script;
    }

    public static void Fill(Component script) {
        foreach (FieldInfo f in script.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public)) {
            if (f.GetValue(script) != null) continue;
            Type type = f.FieldType == typeof(TMP_Text) ? typeof(TextMeshProUGUI) : f.FieldType;
            if (type == typeof(GameObject)) {
                f.SetValue(script, Sprite(f.Name, script.gameObject, 0, 0));
            } else if (typeof(Component).IsAssignableFrom(type)) {
                GameObject child = Obj(f.Name, script.gameObject, 0, 0, typeof(RectTransform));
                f.SetValue(script, child.AddComponent(type));
            }
        }
    }

    public static GameObject Field(Component script, string field) {
        object value = script.GetType().GetField(field).GetValue(script);
        return value is Component ? ((Component)value).gameObject : (GameObject)value;
    }

    /// <summary>A Button on the object, wired to the script's method (with an optional argument).</summary>
    public static Button Button(GameObject go, Component target, string method, object argument = null) {
        Button b = go.GetComponent<Button>() ?? go.AddComponent<Button>();
        b.onClick.AddListener(target, method, argument);
        return b;
    }

    /// <summary>A Button on the object in one of the script's fields.</summary>
    public static Button Button(Component script, string field, string method, object argument = null) {
        return Button(Field(script, field), script, method, argument);
    }

    /// <summary>A pop-up's blocking layer: a full-screen sprite whose EmptyTouch takes the touches under it.</summary>
    public static void Blocking(GameObject go, int order = 100) {
        SpriteRenderer r = go.GetComponent<SpriteRenderer>() ?? go.AddComponent<SpriteRenderer>();
        r.sprite = Blank(40, 40, go.name);
        r.sortingOrder = order;
        r.color = new Color(0, 0, 0, 0);
        go.AddComponent<BoxCollider2D>();
        go.AddComponent<EmptyTouch>();
    }

    public static void Move(GameObject go, float x, float y) { go.transform.localPosition = new Vector3(x, y, 0); }

    public static GameObject Camera() {
        GameObject cam = Obj("Main Camera", null, 0, 0, typeof(Camera));
        cam.AddComponent<CameraSetting>();
        return cam;
    }

    /// <summary>The shop, reward and rating pop-ups; the same build serves every scene.</summary>
    public static void SdkCanvas() {
        GameObject canvas = Obj("sdkCanvas", null, 0, 0, typeof(RectTransform));
        sdkCanvasBehavior sdk = canvas.AddComponent<sdkCanvasBehavior>();
        sdk.shopPanel = Obj("shopPanel", canvas);
        Blocking(sdk.shopPanel, 200);
        sdk.shopContent = Sprite("shopContent", canvas, 0, 0, 14, 20, 201);
        sdk.productFree = Sprite("product1", sdk.shopContent, 0, 6, 10, 2, 202);
        Button(sdk.productFree, sdk, "buyClick", 1);
        for (int id = 2; id <= 4; id++) Button(Sprite("product" + id, sdk.shopContent, 0, 8 - 3 * id, 10, 2, 202), sdk, "buyClick", id);
        Button(Sprite("btnCloseShop", sdk.shopContent, 6, 9, 1, 1, 202), sdk, "hideShop");
        sdk.noadsHint = Sprite("noadsHint", sdk.shopContent, -3, -7);
        sdk.iptCode = Obj("iptCode", sdk.shopContent, 0, -9, typeof(RectTransform)).AddComponent<InputField>();
        Button(Sprite("btnCode", sdk.shopContent, 5, -9, 2, 1, 202), sdk, "btnCodeClick");
        sdk.rateContent = Sprite("rateContent", canvas, 0, 0, 12, 8, 201);
        sdk.rateIcon = Sprite("rateIcon", sdk.rateContent, 0, 2);
        Button(Sprite("btnRate", sdk.rateContent, 0, -2, 4, 1.5f, 202), sdk, "btnRateClick");
        Button(Sprite("btnCloseRate", sdk.rateContent, 5, 3, 1, 1, 202), sdk, "hideRate");
        sdk.fahuoContent = Sprite("fahuoContent", canvas, 0, 0, 8, 6, 203);
        Fill(sdk);
        sdk.noAdsPrice.transform.SetParent(sdk.shopContent.transform);
        sdk.fahuocnt.transform.SetParent(sdk.fahuoContent.transform);
    }
}
