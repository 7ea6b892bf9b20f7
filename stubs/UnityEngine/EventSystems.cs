// Stand-in for the Unity engine's event system (namespace UnityEngine.EventSystems): EventTrigger and its
// handlers, and the pointer that the host presses, drags and releases at screen points.
namespace UnityEngine.EventSystems {
    public class BaseEventData {
    }

    public class AxisEventData : BaseEventData {
    }

    public class PointerEventData : BaseEventData {
        public Vector2 position;
    }

    /// <summary>
    /// The handlers here have empty bodies and there is no triggers list, unlike Unity's
    /// EventTrigger, whose handlers run the callbacks registered for each event type.
    /// </summary>
    public class EventTrigger : MonoBehaviour {
        public virtual void OnBeginDrag(PointerEventData eventData) { }
        public virtual void OnCancel(BaseEventData eventData) { }
        public virtual void OnDeselect(BaseEventData eventData) { }
        public virtual void OnDrag(PointerEventData eventData) { }
        public virtual void OnDrop(PointerEventData eventData) { }
        public virtual void OnEndDrag(PointerEventData eventData) { }
        public virtual void OnInitializePotentialDrag(PointerEventData eventData) { }
        public virtual void OnMove(AxisEventData eventData) { }
        public virtual void OnPointerClick(PointerEventData eventData) { }
        public virtual void OnPointerDown(PointerEventData eventData) { }
        public virtual void OnPointerEnter(PointerEventData eventData) { }
        public virtual void OnPointerExit(PointerEventData eventData) { }
        public virtual void OnPointerUp(PointerEventData eventData) { }
        public virtual void OnScroll(PointerEventData eventData) { }
        public virtual void OnSelect(BaseEventData eventData) { }
        public virtual void OnSubmit(BaseEventData eventData) { }
        public virtual void OnUpdateSelected(BaseEventData eventData) { }
    }

    /// <summary>
    /// One pointer: a press goes to the top object (highest sortingOrder, then the latest made) whose
    /// Collider2D holds the point and that has an EventTrigger; that object gets the whole gesture.
    /// </summary>
    public static class Pointer {
        static GameObject target;
        static Vector2 pressAt;
        static bool dragging;

        public static GameObject TopAt(Vector2 screen) {
            Vector3 p = Camera.main.ScreenToWorldPoint(screen);
            p.z = 0;
            GameObject best = null;
            int bestOrder = 0;
            foreach (GameObject go in Engine.objects) {
                Collider2D col = go.GetComponent<Collider2D>();
                EventTrigger trigger = go.GetComponent<EventTrigger>();
                if (col == null || trigger == null || !col.enabled || !trigger.enabled || !go.activeInHierarchy) continue;
                Bounds b = col.bounds;
                b.center = new Vector3(b.center.x, b.center.y, 0);
                if (b.size.x <= 0 || b.size.y <= 0 || !b.Contains(p)) continue;
                SpriteRenderer r = go.GetComponent<SpriteRenderer>();
                int order = r == null ? 0 : r.sortingOrder;
                if (best == null || order >= bestOrder) {
                    best = go;
                    bestOrder = order;
                }
            }
            return best;
        }

        static void Each(System.Action<EventTrigger, PointerEventData> handler, Vector2 screen) {
            if (!target) return;
            PointerEventData data = new PointerEventData();
            data.position = screen;
            foreach (Component c in target.components.ToArray()) {
                EventTrigger t = c as EventTrigger;
                if (t && t.enabled) Engine.Guard(() => handler(t, data), "pointer on " + target.name);
            }
        }

        public static void Down(Vector2 screen) {
            target = TopAt(screen);
            pressAt = screen;
            dragging = false;
            Each((t, d) => t.OnPointerDown(d), screen);
        }

        public static void Move(Vector2 screen) {
            if (!dragging && System.Math.Abs(screen.x - pressAt.x) + System.Math.Abs(screen.y - pressAt.y) > 10) {
                dragging = true;
                Each((t, d) => t.OnBeginDrag(d), screen);
            }
            if (dragging) Each((t, d) => t.OnDrag(d), screen);
        }

        public static void Up(Vector2 screen) {
            Each((t, d) => t.OnPointerUp(d), screen);
            if (dragging) Each((t, d) => t.OnEndDrag(d), screen);
            else Each((t, d) => t.OnPointerClick(d), screen);
            target = null;
        }
    }
}
