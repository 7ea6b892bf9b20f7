// Stand-in for the Unity engine's player loop, driven by the host: frames, scene loading, Awake/Start/Update,
// coroutines, messages, copies and destruction; with Time, SceneManager, Resources, Screen, Application,
// PlayerPrefs and Debug.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine {
    public static class Engine {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Object> destroyQueue = new List<Object>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static Dictionary<string, Object> assets = new Dictionary<string, Object>();
        internal static long serialCount;
        internal static bool building;
        internal static string pendingScene;
        internal static string activeScene = "";
        static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static List<Action> nextFrame = new List<Action>();

        /// <summary>Every line the engine printed, for tests to read.</summary>
        public static List<string> log = new List<string>();
        public static List<string> errors = new List<string>();

        public static void Print(string line) {
            log.Add(line);
            Console.WriteLine(line);
        }

        public static void Reset() {
            foreach (GameObject go in objects.ToArray()) {
                if (go.transform.parent == null) DestroyNow(go);
            }
            objects.Clear();
            destroyQueue.Clear();
            coroutines.Clear();
            assets.Clear();
            scenes.Clear();
            nextFrame.Clear();
            log.Clear();
            errors.Clear();
            pendingScene = null;
            activeScene = "";
            Time.time = 0;
            PlayerPrefs.values = null;
            DG.Tweening.DOTween.Clear();
        }

        /// <summary>Finds an object by name or path like GameObject.Find, inactive ones too.</summary>
        public static GameObject FindAny(string path) { return GameObject.Find(path, false); }

        public static void AddScene(string name, Action builder) { scenes[name] = builder; }

        /// <summary>Builds the assets: as in Unity, their scripts do not wake.</summary>
        public static void BuildAssets(Action build) {
            building = true;
            try {
                build();
            } finally {
                building = false;
            }
        }

        public static void AddAsset(string path, Object asset) {
            if (asset is GameObject) MakeAsset(((GameObject)asset).transform);
            assets[path] = asset;
        }

        static void MakeAsset(Transform t) {
            t.gameObject.asset = true;
            objects.Remove(t.gameObject);
            foreach (Transform c in t.children) MakeAsset(c);
        }

        /// <summary>Runs an action at the start of the next frame (the activity's answers).</summary>
        public static void OnNextFrame(Action action) { nextFrame.Add(action); }

        public static void Load(string scene) {
            pendingScene = scene;
            LoadPendingScene();
        }

        public static void Step() {
            // Every frame advances the clock by a fixed 1/60 second however much real time passed,
            // whereas in Unity deltaTime is the measured length of the last frame.
            float dt = 1 / 60f;
            Time.deltaTime = dt;
            Time.time += dt;
            Action[] actions = nextFrame.ToArray();
            nextFrame.Clear();
            foreach (Action a in actions) Guard(a, "message");
            foreach (MonoBehaviour mb in Behaviours()) {
                if (mb.awoken && !mb.started && mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy) {
                    mb.started = true;
                    Call(mb, "Start");
                }
            }
            foreach (MonoBehaviour mb in Behaviours()) {
                if (mb.started && mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy) Call(mb, "Update");
            }
            WaitForRequests();
            foreach (Coroutine c in coroutines.ToArray()) {
                object current = c.routine.Current;
                if (current is AsyncOperation && !((AsyncOperation)current).isDone) continue;
                coroutines.Remove(c);
                Resume(c);
            }
            Guard(() => DG.Tweening.DOTween.Step(dt), "tween");
            Object[] dead = destroyQueue.ToArray();
            destroyQueue.Clear();
            foreach (Object o in dead) DestroyNow(o);
            if (pendingScene != null) LoadPendingScene();
        }

        // While a web request is out, frames keep pace with the clock so it can finish.
        static void WaitForRequests() {
            foreach (Coroutine c in coroutines) {
                AsyncOperation op = c.routine.Current as AsyncOperation;
                if (op != null && !op.isDone) {
                    System.Threading.Thread.Sleep(16);
                    return;
                }
            }
        }

        static void LoadPendingScene() {
            string scene = pendingScene;
            pendingScene = null;
            foreach (GameObject go in objects.ToArray()) {
                if (go.transform.parent == null && !go.keep) DestroyNow(go);
            }
            activeScene = scene;
            long before = serialCount;
            building = true;
            try {
                Action builder;
                // A name with no registered builder still destroys the old scene's roots and
                // becomes the active scene name, leaving the scene empty; Unity instead logs an
                // error for a scene it cannot load and keeps the current one.
                if (scenes.TryGetValue(scene, out builder)) builder();
            } finally {
                building = false;
            }
            foreach (GameObject go in objects.ToArray()) {
                if (go.serial > before && go.transform.parent == null) AwakeTree(go);
            }
        }

        static List<MonoBehaviour> Behaviours() {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject go in objects.ToArray()) {
                foreach (Component c in go.components.ToArray()) {
                    if (c is MonoBehaviour) list.Add((MonoBehaviour)c);
                }
            }
            return list;
        }

        static MethodInfo FindMethod(Type type, string name, int maxParams) {
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType) {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
                    if (m.Name == name && m.GetParameters().Length <= maxParams) return m;
                }
            }
            return null;
        }

        static void Call(MonoBehaviour mb, string method) {
            MethodInfo m = FindMethod(mb.GetType(), method, 0);
            // The return value is dropped, so a Start declared as returning IEnumerator never runs
            // its body, because an iterator only runs when enumerated; Unity runs such a Start as
            // a coroutine.
            if (m != null) Guard(() => Invoke(m, mb, new object[0]), mb.GetType().Name + "." + method);
        }

        // A Button's wired call: the method by name on that script, with its argument if it takes one.
        internal static void Call(Component c, string method, object argument) {
            Call(c, FindMethod(c.GetType(), method, 1), argument);
        }

        static void Call(Component c, MethodInfo m, object argument) {
            ParameterInfo[] ps = m.GetParameters();
            Invoke(m, c, ps.Length == 0 ? new object[0] : new object[] { argument == null ? null : Convert.ChangeType(argument, ps[0].ParameterType) });
        }

        static void Invoke(MethodInfo m, object target, object[] args) {
            try {
                m.Invoke(target, args);
            } catch (TargetInvocationException e) {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }

        // Like Unity, an exception in one script is logged and the frame goes on.
        internal static void Guard(Action action, string where) {
            try {
                action();
            } catch (Exception e) {
                errors.Add(where + ": " + e);
                Print("error in " + where + ": " + e.GetType().Name + ": " + e.Message);
            }
        }

        internal static void Awake(Component c) {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null || mb.awoken) return;
            mb.awoken = true;
            Call(mb, "Awake");
        }

        internal static void AwakeTree(GameObject go) {
            if (!go.activeSelf || go.destroyed) return;
            foreach (Component c in go.components.ToArray()) Awake(c);
            foreach (Transform t in go.transform.children.ToArray()) AwakeTree(t.gameObject);
        }

        internal static void Send(GameObject go, string method, object value) {
            bool found = false;
            foreach (Component c in go.components.ToArray()) {
                if (!(c is MonoBehaviour) || c.destroyed) continue;
                MethodInfo m = FindMethod(c.GetType(), method, 1);
                if (m == null) continue;
                found = true;
                Call(c, m, value);
            }
            // A missing receiver is only printed to the log and not added to errors, whereas
            // Unity's SendMessage with its default options reports it as an error.
            if (!found) Print("SendMessage " + method + " has no receiver on " + go.name);
        }

        internal static void Resume(Coroutine c) {
            if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) return;
            bool more = false;
            Guard(() => more = c.routine.MoveNext(), "coroutine of " + c.owner.GetType().Name);
            if (more) coroutines.Add(c);
        }

        internal static void DestroyNow(Object o) {
            if (o.destroyed) return;
            GameObject go = o as GameObject;
            if (go != null) {
                foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                foreach (Component c in go.components.ToArray()) {
                    if (!(c is Transform)) DestroyNow(c);
                }
                go.destroyed = true;
                go.transform.destroyed = true;
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                objects.Remove(go);
                return;
            }
            Component comp = (Component)o;
            comp.destroyed = true;
            comp.gameObject.components.Remove(comp);
            if (comp is MonoBehaviour) {
                MethodInfo m = FindMethod(comp.GetType(), "OnDestroy", 0);
                if (m != null && ((MonoBehaviour)comp).awoken) Guard(() => Invoke(m, comp, new object[0]), comp.GetType().Name + ".OnDestroy");
            }
        }

        // Instantiate: a deep copy of the tree; public fields of scripts and every field of the engine's
        // components are copied, and references inside the tree point at the copies.
        internal static Object Clone(Object original) {
            GameObject src = original is Component ? ((Component)original).gameObject : (GameObject)original;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            bool wasBuilding = building;
            building = true;
            GameObject copy;
            try {
                copy = CopyTree(src, null, map);
                foreach (KeyValuePair<Object, Object> pair in map) {
                    if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
                }
            } finally {
                building = wasBuilding;
            }
            copy.name = src.name + "(Clone)";
            if (!building) AwakeTree(copy);
            return map[original];
        }

        static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map) {
            GameObject copy = src.transform is RectTransform ? new GameObject(src.name, typeof(RectTransform)) : new GameObject(src.name);
            copy.activeSelf_ = src.activeSelf_;
            map[src] = copy;
            map[src.transform] = copy.transform;
            if (src.transform is RectTransform) ((RectTransform)copy.transform).sizeDelta = ((RectTransform)src.transform).sizeDelta;
            copy.transform.localPosition = src.transform.localPosition;
            copy.transform.localRotation = src.transform.localRotation;
            copy.transform.localScale = src.transform.localScale;
            if (parent != null) copy.transform.Attach(parent);
            foreach (Component c in src.components) {
                if (!(c is Transform)) map[c] = copy.AddComponent(c.GetType());
            }
            foreach (Transform child in src.transform.children) CopyTree(child.gameObject, copy.transform, map);
            return copy;
        }

        static void CopyFields(Object src, Object dst, Dictionary<Object, Object> map) {
            for (Type t = src.GetType(); t != typeof(Component); t = t.BaseType) {
                if (t == typeof(MonoBehaviour)) continue;
                bool engine = t.Assembly == typeof(Engine).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
                    // Every public field is copied whatever its type, and private fields marked
                    // SerializeField are not; Unity copies the fields it serializes, including
                    // those private ones, and leaves fields of types it cannot serialize, such as
                    // dictionaries, at their initial values.
                    if (engine || f.IsPublic) f.SetValue(dst, Remap(f.GetValue(src), map));
                }
            }
        }

        static object Remap(object value, Dictionary<Object, Object> map) {
            Object o = value as Object;
            if (o != null) return map.ContainsKey(o) ? map[o] : o;
            UI.Button.ButtonClickedEvent click = value as UI.Button.ButtonClickedEvent;
            if (click != null) return click.CopyFor((Component)Remap(click.target, map));
            IList list = value as IList;
            // Any other reference, such as an instance of a serializable class, is handed over as
            // is, so original and copy share it; Unity gives the copy its own deep copy of such
            // serialized fields.
            if (list == null) return value;
            IList copy = value is Array ? (IList)((Array)value).Clone() : (IList)Activator.CreateInstance(value.GetType());
            for (int i = 0; i < list.Count; i++) {
                if (value is Array) copy[i] = Remap(list[i], map);
                else copy.Add(Remap(list[i], map));
            }
            return copy;
        }
    }

    public enum SystemLanguage {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian,
        Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean,
        Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian,
        Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown
    }

    public static class Time {
        public static float deltaTime;
        public static float time;
    }

    public static class Screen {
        /// <summary>
        /// Fixed size here, whereas Unity reports the actual screen or window size in pixels.
        /// </summary>
        public static int width = 1080;
        public static int height = 2340;
    }

    public static class Debug {
        /// <summary>
        /// A null message prints as an empty line here; Unity prints it as Null.
        /// </summary>
        public static void Log(object message) { Engine.Print("" + message); }
    }

    public class AsyncOperation {
        public virtual bool isDone { get { return true; } }
    }

    public static class Resources {
        public static Object Load(string path) {
            Object o;
            Engine.assets.TryGetValue(path, out o);
            return o;
        }

        public static T Load<T>(string path) where T : Object { return Load(path) as T; }

        // A sprite comes with the texture it was imported from, under the same name.
        public static Object[] LoadAll(string path) {
            // Only assets below path as a folder are found, so an asset stored at exactly path is
            // left out, whereas Unity's LoadAll given a file path returns that asset and its
            // sub-assets.
            return Engine.assets.Where(a => a.Key.StartsWith(path + "/"))
                .SelectMany(a => a.Value is Sprite ? new Object[] { ((Sprite)a.Value).texture, a.Value } : new[] { a.Value }).ToArray();
        }

        public static T[] LoadAll<T>(string path) where T : Object { return LoadAll(path).OfType<T>().ToArray(); }
    }

    public static class Application {
        public static string persistentDataPath {
            get {
                string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                if (string.IsNullOrEmpty(dir)) dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".puzzle-game");
                Directory.CreateDirectory(dir);
                return dir;
            }
        }

        public static SystemLanguage systemLanguage {
            get {
                CultureInfo culture = CultureInfo.CurrentUICulture;
                if (culture.TwoLetterISOLanguageName == "zh") return SystemLanguage.Chinese;
                SystemLanguage lang;
                string word = culture.EnglishName.Split(' ')[0];
                return Enum.TryParse(word, out lang) && !char.IsDigit(word[0]) ? lang : SystemLanguage.Unknown;
            }
        }

        /// <summary>
        /// Only printed to the log; Unity hands the URL to the system to open.
        /// </summary>
        public static void OpenURL(string url) { Engine.Print("host: open " + url); }
    }

    public static class PlayerPrefs {
        internal static Dictionary<string, string> values;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.txt"); } }

        static string loadedFrom;

        static Dictionary<string, string> Values {
            get {
                string path = FilePath;
                if (values == null || loadedFrom != path) {
                    loadedFrom = path;
                    values = new Dictionary<string, string>();
                    if (File.Exists(path)) {
                        foreach (string line in File.ReadAllLines(path)) {
                            int tab = line.IndexOf('\t');
                            if (tab > 0) values[line.Substring(0, tab)] = line.Substring(tab + 1);
                        }
                    }
                }
                return values;
            }
        }

        public static int GetInt(string key, int defaultValue = 0) {
            string v;
            return Values.TryGetValue("i:" + key, out v) ? int.Parse(v) : defaultValue;
        }

        public static void SetInt(string key, int value) { Values["i:" + key] = value.ToString(); }

        public static string GetString(string key, string defaultValue = "") {
            string v;
            return Values.TryGetValue("s:" + key, out v) ? v : defaultValue;
        }

        public static void SetString(string key, string value) { Values["s:" + key] = value; }

        /// <summary>
        /// Values reach the file only through this call; Unity also writes PlayerPrefs to disk when
        /// the application quits.
        /// </summary>
        public static void Save() {
            File.WriteAllLines(FilePath, Values.Select(p => p.Key + "\t" + p.Value));
        }
    }
}

namespace UnityEngine.SceneManagement {
    public struct Scene {
        public string name;
    }

    public static class SceneManager {
        public static void LoadScene(string sceneName) { Engine.pendingScene = sceneName; }

        public static Scene GetActiveScene() {
            Scene s = new Scene();
            s.name = Engine.activeScene;
            return s;
        }
    }
}
