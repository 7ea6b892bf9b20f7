// Replacement for the DOTween tween library (namespace DG.Tweening): tweens and sequences that really run on the
// engine stand-in's frames. A tween reads its start value when it starts; a tween whose target is destroyed is dropped.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening {
    public delegate void TweenCallback();

    public enum RotateMode {
        Fast,
        LocalAxisAdd
    }

    public class Tween {
        internal object target;
        internal float duration;
        internal int loops = 1;
        internal bool killed;
        internal Func<Action<float>> begin;
        TweenCallback onComplete;
        Action<float> apply;
        float elapsed;
        int loopsDone;

        public Tween SetLoops(int loops) {
            this.loops = loops;
            return this;
        }

        public Tween OnComplete(TweenCallback action) {
            onComplete = action;
            return this;
        }

        public void Kill() { killed = true; }

        internal bool TargetGone { get { return target is UnityEngine.Object && !(UnityEngine.Object)target; } }

        internal virtual void Reset() {
            apply = null;
            elapsed = 0;
            loopsDone = 0;
        }

        // Runs dt seconds; gives back the time left over once every loop is done, or -1 while it runs.
        internal float Advance(float dt) {
            float left = Run(dt);
            while (left >= 0) {
                loopsDone++;
                if (loops != -1 && loopsDone >= loops) {
                    if (onComplete != null) onComplete();
                    return left;
                }
                int done = loopsDone;
                Reset();
                loopsDone = done;
                // A loop that took no time (its targets destroyed) waits for the next frame.
                if (duration <= 0 || left >= dt) return -1;
                dt = left;
                left = Run(left);
            }
            return -1;
        }

        internal virtual float Run(float dt) {
            if (apply == null) apply = begin == null ? k => { } : begin();
            elapsed += dt;
            if (elapsed < duration) {
                // Progress is passed on linearly, as elapsed over duration, with no easing.
                // DOTween's default ease is OutQuad, so motion here keeps an even speed where the
                // library's would slow toward the end.
                apply(elapsed / duration);
                return -1;
            }
            apply(1);
            return elapsed - duration;
        }
    }

    public class Sequence : Tween {
        List<Tween> steps = new List<Tween>();
        int index;

        public Sequence Append(Tween t) {
            DOTween.tweens.Remove(t);
            steps.Add(t);
            duration += t.duration;
            return this;
        }

        public Sequence AppendInterval(float interval) {
            Tween t = new Tween();
            t.duration = interval;
            return Append(t);
        }

        public Sequence AppendCallback(TweenCallback callback) {
            Tween t = new Tween();
            t.begin = () => k => callback();
            return Append(t);
        }

        internal override void Reset() {
            base.Reset();
            index = 0;
            foreach (Tween t in steps) t.Reset();
        }

        internal override float Run(float dt) {
            while (index < steps.Count) {
                Tween step = steps[index];
                if (!step.TargetGone) {
                    dt = step.Advance(dt);
                    if (dt < 0) return -1;
                }
                index++;
            }
            return dt;
        }
    }

    public static class DOTween {
        internal static List<Tween> tweens = new List<Tween>();

        public static Sequence Sequence() {
            Sequence s = new Sequence();
            tweens.Add(s);
            return s;
        }

        internal static void Step(float dt) {
            foreach (Tween t in tweens.ToArray()) {
                if (t.killed || t.TargetGone) {
                    tweens.Remove(t);
                    continue;
                }
                Engine.Guard(() => {
                    bool running = false;
                    try {
                        running = t.Advance(dt) < 0;
                    } finally {
                        if (!running) tweens.Remove(t);
                    }
                }, "tween");
            }
        }

        internal static void Clear() { tweens.Clear(); }

        internal static Tween To(object target, float duration, Func<Action<float>> begin) {
            Tween t = new Tween();
            t.target = target;
            t.duration = duration;
            t.begin = begin;
            tweens.Add(t);
            return t;
        }
    }

    public static class ShortcutExtensions {
        public static Tween DOMove(this Transform t, Vector3 to, float duration) {
            return DOTween.To(t, duration, () => {
                Vector3 from = t.position;
                return k => t.position = Vector3.Lerp(from, to, k);
            });
        }

        public static Tween DOMoveX(this Transform t, float to, float duration) {
            return DOTween.To(t, duration, () => {
                float from = t.position.x;
                return k => t.position = new Vector3(from + (to - from) * k, t.position.y, t.position.z);
            });
        }

        public static Tween DOMoveY(this Transform t, float to, float duration) {
            return DOTween.To(t, duration, () => {
                float from = t.position.y;
                return k => t.position = new Vector3(t.position.x, from + (to - from) * k, t.position.z);
            });
        }

        public static Tween DOScale(this Transform t, float to, float duration) {
            return DOTween.To(t, duration, () => {
                Vector3 from = t.localScale;
                return k => t.localScale = Vector3.Lerp(from, new Vector3(to, to, to), k);
            });
        }

        public static Tween DORotate(this Transform t, Vector3 to, float duration, RotateMode mode = RotateMode.Fast) {
            return DOTween.To(t, duration, () => {
                if (mode == RotateMode.LocalAxisAdd) {
                    Quaternion start = t.localRotation;
                    return k => t.localRotation = start * Quaternion.Euler(to * k);
                }
                Vector3 from = t.rotation.eulerAngles;
                Vector3 turn = new Vector3(Shortest(to.x - from.x), Shortest(to.y - from.y), Shortest(to.z - from.z));
                return k => t.rotation = Quaternion.Euler(from + turn * k);
            });
        }

        static float Shortest(float angle) { return ((angle % 360) + 540) % 360 - 180; }

        public static Tween DOFade(this SpriteRenderer r, float to, float duration) {
            return DOTween.To(r, duration, () => {
                float from = r.color.a;
                return k => r.color = new Color(r.color.r, r.color.g, r.color.b, from + (to - from) * k);
            });
        }

        public static Tween DOFade(this Image image, float to, float duration) {
            return DOTween.To(image, duration, () => {
                float from = image.color.a;
                return k => image.color = new Color(image.color.r, image.color.g, image.color.b, from + (to - from) * k);
            });
        }

        /// <summary>
        /// The complete argument is ignored, and the tweens are only marked killed where they
        /// stand. DOTween with complete true first jumps each tween to its end value before killing
        /// it.
        /// </summary>
        public static int DOKill(this Component target, bool complete = false) {
            int killed = 0;
            foreach (Tween t in DOTween.tweens) {
                if (t.target == (object)target) {
                    t.Kill();
                    killed++;
                }
            }
            return killed;
        }
    }
}
