// Stand-in for the Unity engine's 2D parts (Sprite, Texture2D, SpriteRenderer, SpriteMask, SortingLayer,
// Collider2D, BoxCollider2D, Camera) and the plain records for audio, particles and animation.
using System;

namespace UnityEngine {
    public class Texture2D : Object {
        public int width, height;

        public Texture2D(int width, int height) {
            this.width = width;
            this.height = height;
        }
    }

    public class Sprite : Object {
        public Texture2D texture;
        public Rect rect;
        public float pixelsPerUnit = 100;

        // Size in world units at 100 pixels per unit.
        public Vector2 size { get { return new Vector2(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit); } }

        /// <summary>
        /// The pivot argument is ignored, so the sprite's box stays centred on its transform;
        /// Unity's Sprite.Create places the sprite around the given pivot.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) {
            Sprite s = new Sprite();
            s.texture = texture;
            s.rect = rect;
            s.name = texture.name;
            return s;
        }
    }

    public static class SortingLayer {
        static readonly string[] layers = { "Default", "b1", "popup" };

        public static int NameToID(string name) { return Array.IndexOf(layers, name); }
    }

    public class Renderer : Component {
        public Color color = Color.white;
        public int sortingOrder;
        public string sortingLayerName = "Default";

        public Bounds bounds { get { return WorldBox(transform, Size()); } }

        internal virtual Vector2 Size() { return new Vector2(0, 0); }

        // The world box around a centred rectangle of the given local size.
        internal static Bounds WorldBox(Transform t, Vector2 size) {
            Vector3 s = t.lossyScale;
            float hx = size.x * s.x / 2, hy = size.y * s.y / 2;
            Vector3 a = t.rotation * new Vector3(hx, hy, 0), b = t.rotation * new Vector3(hx, -hy, 0);
            float w = Math.Max(Math.Abs(a.x), Math.Abs(b.x)), h = Math.Max(Math.Abs(a.y), Math.Abs(b.y));
            return new Bounds(t.position, new Vector3(w * 2, h * 2, 0));
        }
    }

    public class SpriteRenderer : Renderer {
        public Sprite sprite;

        internal override Vector2 Size() { return sprite == null ? new Vector2(0, 0) : sprite.size; }
    }

    public class SpriteMask : Behaviour {
        public Sprite sprite;
        public bool isCustomRangeActive;
        public int frontSortingLayerID, frontSortingOrder, backSortingLayerID, backSortingOrder;
    }

    public class Collider2D : Behaviour {
        public Vector2 size;

        public Bounds bounds { get { return Renderer.WorldBox(transform, size); } }
    }

    public class BoxCollider2D : Collider2D {
        internal void FitToSprite() {
            SpriteRenderer r = gameObject.GetComponent<SpriteRenderer>();
            if (r != null) size = r.Size();
        }
    }

    public class Camera : Behaviour {
        public float orthographicSize = 5;

        public static Camera main {
            // Gives the first enabled camera on an active object, while Unity's Camera.main looks
            // for an enabled camera tagged MainCamera.
            get {
                foreach (GameObject go in Engine.objects) {
                    Camera c = go.GetComponent<Camera>();
                    if (c != null && c.enabled && go.activeInHierarchy) return c;
                }
                return null;
            }
        }

        float UnitsPerPixel { get { return orthographicSize * 2 / Screen.height; } }

        public Vector3 ScreenToWorldPoint(Vector3 p) {
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x - Screen.width / 2f) * UnitsPerPixel, c.y + (p.y - Screen.height / 2f) * UnitsPerPixel, c.z + p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p) {
            Vector3 c = transform.position;
            return new Vector3((p.x - c.x) / UnitsPerPixel + Screen.width / 2f, (p.y - c.y) / UnitsPerPixel + Screen.height / 2f, p.z - c.z);
        }
    }

    public class AudioSource : Behaviour {
        public bool isPlaying;
        public int playCount;

        public void Play() {
            isPlaying = true;
            playCount++;
        }
    }

    public static class AudioListener {
        public static float volume = 1;
    }

    public class ParticleSystem : Component {
        public bool isPlaying;

        public void Play() { isPlaying = true; }
    }

    public class Animator : Behaviour {
        public string state;

        public void Play(string stateName) { state = stateName; }
    }
}
