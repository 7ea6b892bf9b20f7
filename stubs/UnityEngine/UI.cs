// Stand-in for the Unity engine's UI (namespace UnityEngine.UI): Image, Text, InputField and Button.
using System.Collections.Generic;

namespace UnityEngine.UI {
    public class Graphic : Behaviour {
        public Color color = Color.white;
    }

    public class Image : Graphic {
        public Sprite sprite;
        public float fillAmount = 1;

        public void SetNativeSize() {
            RectTransform rt = transform as RectTransform;
            if (rt != null && sprite != null) rt.sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
        }
    }

    public class Text : Graphic {
        public string text = "";
    }

    public class InputField : Behaviour {
        public string text = "";
    }

    public class Button : Behaviour {
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        /// <summary>The call wired in the scene: a script's method by name, with an optional argument.</summary>
        public class ButtonClickedEvent {
            internal Component target;
            internal string method;
            internal object argument;

            /// <summary>
            /// Each call replaces the one stored target, method and argument, unlike Unity's
            /// UnityEvent.AddListener, which takes a delegate and keeps every listener added
            /// before.
            /// </summary>
            public void AddListener(Component target, string method, object argument = null) {
                this.target = target;
                this.method = method;
                this.argument = argument;
            }

            internal ButtonClickedEvent CopyFor(Component copy) {
                ButtonClickedEvent e = new ButtonClickedEvent();
                e.AddListener(copy, method, argument);
                return e;
            }

            public void Invoke() {
                if (target) Engine.Guard(() => Engine.Call(target, method, argument), "click " + method);
            }
        }
    }
}
