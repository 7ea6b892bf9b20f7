/*
 * Host runs the game without a player. Start wipes the engine, Activity and every writable static
 * field of the game assembly, builds assets and scenes, and loads SplashScene. Run then parses
 * each command line into Wait, Tap, Drag, Click, Type or Show. Every input helper calls
 * Engine.Step after each pointer or button event, so the game sees each phase in its own frame.
 * ResetGameState keeps a snapshot from the first start and writes it back on every later start.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Does Unity's part for the game: builds the scenes and assets, runs frames of 1/60 s and turns the commands
/// `wait`, `tap`, `drag`, `click`, `type` and `show` into frames, touches and button presses.
/// </summary>
public static class Host {
    /// <summary>A fresh start of the program: engine, activity and the game's static state, then SplashScene.</summary>
    public static void Start() {
        Engine.Reset();
        Activity.Reset();
        ResetGameState();
        Engine.BuildAssets(Assets.Register);
        Scenes.Register();
        Engine.Load("SplashScene");
    }

    /// <summary>
    /// Null until the first ResetGameState; then it maps each writable static field to the value it
    /// held at that moment.
    /// </summary>
    static Dictionary<FieldInfo, object> initialState;

    // The game keeps its state in static fields: each start puts back the values they had at the first one.
    static void ResetGameState() {
        if (initialState == null) {
            initialState = new Dictionary<FieldInfo, object>();
            foreach (Type t in typeof(GameCtrl).Assembly.GetTypes()) {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)) {
                    // Constant and readonly fields are skipped, because SetValue cannot write them
                    // back. Open generic types are skipped, because their static fields have no
                    // value to read.
                    if (!f.IsLiteral && !f.IsInitOnly && !t.ContainsGenericParameters) initialState[f] = f.GetValue(null);
                }
            }
        }
        foreach (KeyValuePair<FieldInfo, object> field in initialState) {
            // Lists, dictionaries and other non-array collections get a new empty instance of the
            // same type instead of the first object, which the run may have filled. So a
            // collection that started with items comes back empty. This needs a parameterless
            // constructor. A null value is not IEnumerable, so null is written back.
            bool collection = field.Value is IEnumerable && !(field.Value is Array) && !(field.Value is string);
            field.Key.SetValue(null, collection ? Activator.CreateInstance(field.Value.GetType()) : field.Value);
        }
    }

    public static void Wait(float seconds) {
        // Frames are 1/60 s: 0.5 s runs 30 steps and 0.01 s rounds 0.6 up to 1. Anything under
        // about 0.0083 s runs none.
        for (int i = 0; i < Math.Round(seconds * 60); i++) Engine.Step();
    }

    /// <summary>
    /// Needs a Camera.main, which each scene gets from Build.Camera.
    /// </summary>
    static Vector2 ToScreen(float x, float y) { return Camera.main.WorldToScreenPoint(new Vector3(x, y, 0)); }

    public static void Tap(float x, float y) {
        UnityEngine.EventSystems.Pointer.Down(ToScreen(x, y));
        // Press and release each get a frame of their own, so the game can tell a tap from a held
        // press.
        Engine.Step();
        UnityEngine.EventSystems.Pointer.Up(ToScreen(x, y));
        Engine.Step();
    }

    /// <summary>Presses at the first world point, moves to the second in ten steps, releases there.</summary>
    public static void Drag(float x1, float y1, float x2, float y2) {
        UnityEngine.EventSystems.Pointer.Down(ToScreen(x1, y1));
        Engine.Step();
        for (int i = 1; i <= 10; i++) {
            // Each step moves a tenth of the way: from (0,0) to (5,0) the moves land on 0.5, 1.0 …
            // 5.0, so the last one is already at the release point.
            UnityEngine.EventSystems.Pointer.Move(ToScreen(x1 + (x2 - x1) * i / 10, y1 + (y2 - y1) * i / 10));
            Engine.Step();
        }
        UnityEngine.EventSystems.Pointer.Up(ToScreen(x2, y2));
        Engine.Step();
    }

    /// <summary>Presses a visible Button; gives back why not when it is missing or not visible.</summary>
    public static string Click(string path) {
        GameObject go = GameObject.Find(path);
        Button button = go == null ? null : go.GetComponent<Button>();
        // A missing object and an object without a Button give the same refusal. GameObject.Find
        // only returns active objects.
        if (button == null) return "no active button " + path;
        if (!Visible(go)) return path + " is not visible";
        // The listener is called directly, with no hit test, so an overlapping blocker does not
        // stop it; only Visible does.
        button.onClick.Invoke();
        Engine.Step();
        return null;
    }

    /// <summary>Types text into a visible InputField, as a player would; gives back why not when it can't.</summary>
    public static string Type(string path, string text) {
        GameObject go = GameObject.Find(path);
        InputField field = go == null ? null : go.GetComponent<InputField>();
        if (field == null) return "no active input field " + path;
        if (!Visible(go)) return path + " is not visible";
        field.text = text;
        Engine.Step();
        return null;
    }

    static bool Visible(GameObject go) {
        Vector3 scale = go.transform.lossyScale;
        Vector3 p = go.transform.position - Camera.main.transform.position;
        float half = Camera.main.orthographicSize;
        // Only the pivot is tested, not the sprite's extent. With orthographicSize 18.07 on a
        // 1080×1920 screen, the half width is 18.07 × 1080 / 1920 ≈ 10.16. A zero lossyScale, such
        // as under a parent scaled to zero, counts as hidden.
        return scale.x != 0 && scale.y != 0 && Math.Abs(p.y) <= half && Math.Abs(p.x) <= half * Screen.width / Screen.height;
    }

    public static string Show(string path) {
        GameObject go = Engine.FindAny(path);
        if (go == null) return path + ": no such object";
        Transform t = go.transform;
        string line = path + ": active " + go.activeInHierarchy + " position " + t.position + " scale " + t.lossyScale
            + " angle " + t.rotation.eulerAngles.z.ToString("0.0", CultureInfo.InvariantCulture);
        SpriteRenderer r = go.GetComponent<SpriteRenderer>();
        Graphic g = go.GetComponent<Graphic>();
        // A SpriteRenderer's alpha is reported in place of a Graphic's. All numbers use the
        // invariant culture, so the output is the same in every locale.
        if (r != null) line += " alpha " + r.color.a.ToString("0.00", CultureInfo.InvariantCulture);
        else if (g != null) line += " alpha " + g.color.a.ToString("0.00", CultureInfo.InvariantCulture);
        if (go.GetComponent<Text>() != null) line += " text \"" + go.GetComponent<Text>().text + "\"";
        if (go.GetComponent<TMP_Text>() != null) line += " text \"" + go.GetComponent<TMP_Text>().text + "\"";
        if (go.GetComponent<Image>() != null) line += " fill " + go.GetComponent<Image>().fillAmount.ToString("0.00", CultureInfo.InvariantCulture);
        return line;
    }

    /// <summary>Runs one command line; false for `quit`.</summary>
    public static bool Run(string line) {
        // Empty entries are dropped, so repeated spaces between words are harmless.
        string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return true;
        try {
            switch (w[0]) {
                case "quit":
                    return false;
                case "wait":
                    Wait(F(w[1]));
                    break;
                case "tap":
                    Tap(F(w[1]), F(w[2]));
                    break;
                case "drag":
                    Drag(F(w[1]), F(w[2]), F(w[3]), F(w[4]));
                    break;
                case "click":
                    string refused = Click(w[1]);
                    if (refused != null) Engine.Print("host: click refused: " + refused);
                    break;
                case "type":
                    // The text is everything after the second word: splitting into at most three
                    // parts keeps its inner spaces, so "type iptCode ab cd" types "ab cd". Without
                    // text, index 2 is out of range and falls to the missing-arguments message.
                    refused = Type(w[1], line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries)[2]);
                    if (refused != null) Engine.Print("host: type refused: " + refused);
                    break;
                case "show":
                    Engine.Print(Show(w[1]));
                    break;
                default:
                    Engine.Print("host: unknown command " + w[0] + " (wait, tap, drag, click, type, show, quit)");
                    break;
            }
        } catch (IndexOutOfRangeException) {
            Engine.Print("host: missing arguments for " + w[0]);
        } catch (FormatException) {
            Engine.Print("host: numbers expected for " + w[0]);
        }
        return true;
    }

    /// <summary>
    /// "0.5" parses in every locale; "0,5" throws FormatException.
    /// </summary>
    static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }
}
