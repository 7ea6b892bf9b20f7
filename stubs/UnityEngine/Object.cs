// Stand-in for the Unity engine's objects: Object, GameObject, Component, Behaviour, MonoBehaviour, Transform, RectTransform.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
    public class Object {
        internal bool destroyed;
        string objectName;

        public virtual string name {
            get { return objectName; }
            set { objectName = value; }
        }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

        public static implicit operator bool(Object o) { return !IsNull(o); }
        public static bool operator ==(Object a, Object b) { return IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return o is Object && this == (Object)o; }
        public override int GetHashCode() { return base.GetHashCode(); }
        /// <summary>
        /// Gives the bare name, while Unity's ToString adds the type in brackets after it.
        /// </summary>
        public override string ToString() { return name; }

        public static Object Instantiate(Object original) { return Engine.Clone(original); }
        public static T Instantiate<T>(T original) where T : Object { return (T)Engine.Clone(original); }

        public static void Destroy(Object o) {
            if (!IsNull(o)) Engine.destroyQueue.Add(o);
        }

        public static void DestroyImmediate(Object o) {
            if (!IsNull(o)) Engine.DestroyNow(o);
        }

        public static void DontDestroyOnLoad(Object o) {
            GameObject go = o is Component ? ((Component)o).gameObject : o as GameObject;
            // The root of whatever object is given gets kept, while Unity applies this only to
            // root objects and for a child just logs a warning.
            go.transform.root.gameObject.keep = true;
        }
    }

    public class GameObject : Object {
        internal List<Component> components = new List<Component>();
        internal bool activeSelf_ = true;
        internal bool keep;
        internal bool asset;
        internal long serial;

        public GameObject(string name = "New Game Object", params Type[] types) {
            this.name = name;
            serial = ++Engine.serialCount;
            Transform t = Array.IndexOf(types, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform();
            t.gameObject = this;
            components.Add(t);
            Engine.objects.Add(this);
            foreach (Type type in types) {
                if (type != typeof(RectTransform)) AddComponent(type);
            }
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public bool activeSelf { get { return activeSelf_; } }
        public bool activeInHierarchy { get { return activeSelf_ && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
        public GameObject gameObject { get { return this; } }

        public void SetActive(bool value) {
            activeSelf_ = value;
            if (value && activeInHierarchy && !Engine.building) Engine.AwakeTree(this);
        }

        public Component AddComponent(Type type) {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            if (c is BoxCollider2D) ((BoxCollider2D)c).FitToSprite();
            if (!Engine.building && activeInHierarchy) Engine.Awake(c);
            return c;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component GetComponent(Type type) {
            foreach (Component c in components) {
                if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            }
            return null;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public static GameObject Find(string path) { return Find(path, true); }

        internal static GameObject Find(string path, bool activeOnly) {
            string[] parts = path.Trim('/').Split('/');
            foreach (GameObject go in Engine.objects.ToArray()) {
                if (go.destroyed || activeOnly && !go.activeInHierarchy) continue;
                Transform t = go.transform;
                int i = parts.Length - 1;
                while (i >= 0 && t != null && t.name == parts[i]) {
                    t = t.parent;
                    i--;
                }
                if (i < 0 && (t == null || !path.StartsWith("/"))) return go;
            }
            return null;
        }

        public void SendMessage(string methodName) { Engine.Send(this, methodName, null); }
        public void SendMessage(string methodName, object value) { Engine.Send(this, methodName, value); }
    }

    public class Component : Object {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }

        public override string name {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public void SendMessage(string methodName) { gameObject.SendMessage(methodName); }
        public void SendMessage(string methodName, object value) { gameObject.SendMessage(methodName, value); }
    }

    public class Behaviour : Component {
        /// <summary>
        /// A plain field here, so turning it on or off calls nothing, unlike Unity, where setting
        /// enabled calls OnEnable or OnDisable.
        /// </summary>
        public bool enabled = true;
    }

    public class Coroutine {
        internal IEnumerator routine;
        internal MonoBehaviour owner;
    }

    public class MonoBehaviour : Behaviour {
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine) {
            Coroutine c = new Coroutine();
            c.routine = routine;
            c.owner = this;
            Engine.Resume(c);
            return c;
        }

        public void StopAllCoroutines() {
            Engine.coroutines.RemoveAll(c => c.owner == this);
        }
    }

    public class Transform : Component {
        Vector3 localPos = Vector3.zero;
        Quaternion localRot = Quaternion.identity;
        Vector3 scale = Vector3.one;
        Transform parentTransform;
        internal List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
        public Quaternion localRotation { get { return localRot; } set { localRot = value; } }
        public Vector3 localScale { get { return scale; } set { scale = value; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }

        public Vector3 lossyScale {
            get { return parentTransform == null ? scale : Vector3.Scale(parentTransform.lossyScale, scale); }
        }

        public Quaternion rotation {
            get { return parentTransform == null ? localRot : parentTransform.rotation * localRot; }
            set { localRot = parentTransform == null ? value : parentTransform.rotation.inverse * value; }
        }

        public Vector3 position {
            get { return parentTransform == null ? localPos : parentTransform.TransformPoint(localPos); }
            set { localPos = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
        }

        public Vector3 TransformPoint(Vector3 p) {
            return position + rotation * Vector3.Scale(lossyScale, p);
        }

        public Vector3 InverseTransformPoint(Vector3 p) {
            Vector3 s = lossyScale;
            Vector3 q = rotation.inverse * (p - position);
            return new Vector3(s.x == 0 ? 0 : q.x / s.x, s.y == 0 ? 0 : q.y / s.y, s.z == 0 ? 0 : q.z / s.z);
        }

        public Transform parent {
            get { return parentTransform; }
            set { SetParent(value); }
        }

        // Keeps the world position, rotation and scale, as Unity does.
        public void SetParent(Transform p) {
            Vector3 pos = position;
            Quaternion rot = rotation;
            Vector3 world = lossyScale;
            if (parentTransform != null) parentTransform.children.Remove(this);
            parentTransform = p;
            if (p != null) p.children.Add(this);
            Vector3 ps = p == null ? Vector3.one : p.lossyScale;
            scale = new Vector3(ps.x == 0 ? 0 : world.x / ps.x, ps.y == 0 ? 0 : world.y / ps.y, ps.z == 0 ? 0 : world.z / ps.z);
            rotation = rot;
            position = pos;
        }

        public Transform Find(string childName) {
            // Only a direct child whose name matches in full is found, while Unity's
            // Transform.Find also takes a slash-separated path down the hierarchy.
            foreach (Transform c in children) {
                if (c.name == childName) return c;
            }
            return null;
        }

        // Joins a parent without keeping the world values, for copies and scene building.
        internal void Attach(Transform p) {
            parentTransform = p;
            p.children.Add(this);
        }
    }

    public class RectTransform : Transform {
        public Vector2 sizeDelta;

        /// <summary>
        /// The rectangle is always centred, as in Unity only with a pivot of (0.5, 0.5), and its
        /// size is sizeDelta alone, with no anchors taken into account.
        /// </summary>
        public Rect rect { get { return new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y); } }
    }
}
