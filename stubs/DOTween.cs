// A small working replacement for DOTween (DG.Tweening): tweens run frame by frame from where their
// target is when they start, call their callbacks, and stop when killed or when their target is destroyed.
// Eases are linear.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate void TweenCallback<in T>(T value);

    public enum Ease { OutBounce, InFlash, OutFlash, InOutFlash }

    public class Tween
    {
        internal object target;
        internal float duration, delay, elapsed;
        internal bool independent, started, killed;
        internal Func<Action<float>> begin;
        Action<float> apply;
        internal TweenCallback onStart, onUpdate, onComplete;

        internal bool Step()
        {
            if (killed || (target is UnityEngine.Object o && o == null)) return false;
            float dt = independent ? Time.unscaledDeltaTime : Time.deltaTime;
            if (delay > 0) { delay -= dt; if (delay > 0) return true; dt = -delay; delay = 0; }
            if (!started)
            {
                started = true;
                apply = begin?.Invoke();
                onStart?.Invoke();
            }
            elapsed += dt;
            float t = duration <= 0 ? 1 : Mathf.Clamp01(elapsed / duration);
            apply?.Invoke(t);
            onUpdate?.Invoke();
            if (t < 1) return true;
            killed = true;
            onComplete?.Invoke();
            return false;
        }
    }

    public class Tweener : Tween { }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();

        internal static Tweener Add(object target, float duration, Func<Action<float>> begin)
        {
            var t = new Tweener { target = target, duration = duration, begin = begin };
            tweens.Add(t);
            return t;
        }
        internal static void Step()
        {
            foreach (Tween t in tweens.ToList())
            {
                bool alive = false;
                Engine.Run(() => alive = t.Step());
                if (!alive) tweens.Remove(t);
            }
        }
        internal static int Kill(object target)
        {
            var hit = tweens.Where(t => ReferenceEquals(t.target, target) && !t.killed).ToList();
            foreach (Tween t in hit) t.killed = true;
            return hit.Count;
        }
        internal static void Clear() { tweens.Clear(); }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { return t; }
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.independent = isIndependentUpdate; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween { t.onStart = action; return t; }
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { t.onUpdate = action; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }

    public static class TweenExtensions
    {
        public static void Kill(this Tween t) { t.killed = true; }
    }

    public static class DOVirtual
    {
        public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true)
        {
            return DOTween.Add(null, delay, null).OnComplete(callback).SetUpdate(ignoreTimeScale);
        }
        public static Tweener Float(float from, float to, float duration, TweenCallback<float> onVirtualUpdate)
        {
            return DOTween.Add(null, duration, () => t => onVirtualUpdate(Mathf.Lerp(from, to, t)));
        }
    }

    public static class ShortcutExtensions
    {
        static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return a + (b - a) * t; }
        static Tweener Move(Transform target, float duration, Func<Vector3> get, Action<Vector3> set, Func<Vector3, Vector3> end)
        {
            return DOTween.Add(target, duration, () => { Vector3 from = get(); Vector3 to = end(from); return t => set(Lerp(from, to, t)); });
        }
        public static Tweener DOScale(this Transform target, float endValue, float duration) { return DOScale(target, Vector3.one * endValue, duration); }
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return Move(target, duration, () => target.localScale, v => target.localScale = v, f => endValue);
        }
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return Move(target, duration, () => target.position, v => target.position = v, f => endValue);
        }
        public static Tweener DOMoveY(this Transform target, float endValue, float duration)
        {
            return Move(target, duration, () => target.position, v => target.position = v, f => new Vector3(f.x, endValue, f.z));
        }
        /// <summary>
        /// The snapping flag is ignored here; in DOTween, passing true rounds the position to whole
        /// values as it moves.
        /// </summary>
        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Move(target, duration, () => target.localPosition, v => target.localPosition = v, f => endValue);
        }
        /// <summary>
        /// The Euler angles are lerped one component at a time, so a turn from 350 to 10 degrees
        /// passes through 180. DOTween's default rotate mode takes the shortest way, through 0.
        /// </summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration)
        {
            return Move(target, duration, () => target.eulerAngles, v => target.eulerAngles = v, f => endValue);
        }
        /// <summary>
        /// The complete flag is ignored here, and tweens stop where they are. In DOTween, passing
        /// true first sends them to their end values.
        /// </summary>
        public static int DOKill(this Component target, bool complete = false) { return DOTween.Kill(target); }
    }

    public static class ShortcutExtensions43
    {
        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            return DOTween.Add(target, duration, () =>
            {
                Color c = target.color; float from = c.a;
                return t => { c.a = Mathf.Lerp(from, endValue, t); target.color = c; };
            });
        }
    }

    public static class ShortcutExtensions46
    {
        static Tweener Fade(Graphic target, float endValue, float duration)
        {
            return DOTween.Add(target, duration, () =>
            {
                Color c = target.color; float from = c.a;
                return t => { c.a = Mathf.Lerp(from, endValue, t); target.color = c; };
            });
        }
        public static Tweener DOFade(this Image target, float endValue, float duration) { return Fade(target, endValue, duration); }
        public static Tweener DOFade(this Text target, float endValue, float duration) { return Fade(target, endValue, duration); }
    }
}
