// Stand-in for the DOTween tween library (namespace DG.Tweening): a small tween engine advanced by
// UnityEngine.Engine.Step. Tweens interpolate from their start to their end value with an ease,
// loop, run in sequences with callbacks, use scaled or unscaled time and are killed by target.
// Only the members the game calls; written here, not the library's code.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening.Core { }

namespace DG.Tweening
{
    public enum Ease { Linear, InSine, OutSine, InQuad, OutQuad, OutCirc, InBack, OutBack, OutBounce }

    public enum LoopType { Restart, Incremental }

    public enum RotateMode { Fast, FastBeyond360 }

    public delegate void TweenCallback();

    public abstract class Tween
    {
        internal object target;
        internal float duration;
        internal float elapsed;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal bool unscaled;
        internal bool killed;
        internal bool started;
        internal int completedLoops;
        internal TweenCallback onComplete;

        internal abstract void Startup();
        internal abstract void Goto(float from, float to);
        internal virtual void NextLoop() { }

        // Advances by dt; returns true when the tween has finished all its loops.
        internal bool Advance(float dt)
        {
            if (!started) { started = true; Startup(); }
            if (duration <= 0)
            {
                Goto(0, 0);
                return true;
            }
            float from = elapsed;
            elapsed += dt;
            while (elapsed >= duration)
            {
                Goto(from, duration);
                completedLoops++;
                if (loops >= 0 && completedLoops >= loops) return true;
                elapsed -= duration;
                from = 0;
                NextLoop();
            }
            Goto(from, elapsed);
            return false;
        }

        internal void Complete()
        {
            if (!started) { started = true; Startup(); }
            Goto(elapsed, duration);
            DOTween.Call(onComplete);
        }

        /// <summary>
        /// Play does nothing in this stub: every tween runs from its registration, and none can be
        /// paused. In DOTween, Play starts or resumes a paused tween.
        /// </summary>
        public void Play() { }
    }

    public class Tweener : Tween
    {
        internal Action capture;
        internal Action<float> apply;
        internal Action increment;
        internal Action reverse;

        internal override void Startup() { capture(); }
        internal override void Goto(float before, float to) { apply(DOTween.Evaluate(ease, duration <= 0 ? 1 : to / duration)); }
        internal override void NextLoop() { if (loopType == LoopType.Incremental && increment != null) increment(); }
    }

    public sealed class Sequence : Tween
    {
        private readonly List<(float at, Tween tween, TweenCallback callback)> items = new List<(float, Tween, TweenCallback)>();

        internal Sequence() { ease = Ease.Linear; }

        internal override void Startup() { }

        internal override void Goto(float before, float to)
        {
            foreach ((float at, Tween tween, TweenCallback callback) item in items.ToList())
            {
                if (killed) return;
                if (item.callback != null)
                {
                    if ((item.at > before || (before == 0 && item.at == 0)) && item.at <= to) DOTween.Call(item.callback);
                }
                else if (item.at <= to && item.at + item.tween.duration >= before)
                {
                    if (!item.tween.started) { item.tween.started = true; item.tween.Startup(); }
                    float local = Mathf.Clamp(to - item.at, 0, item.tween.duration);
                    item.tween.Goto(0, local);
                    if (local >= item.tween.duration && item.tween.onComplete != null && item.at + item.tween.duration > before) DOTween.Call(item.tween.onComplete);
                }
            }
        }

        internal override void NextLoop()
        {
            foreach ((float at, Tween tween, TweenCallback callback) item in items)
                if (item.tween != null) item.tween.NextLoop();
        }

        internal Sequence Add(float at, Tween tween, TweenCallback callback)
        {
            if (tween != null)
            {
                DOTween.active.Remove(tween);
                // In a sequence, a nested tween counts once, and its own loops are ignored. Its
                // local time is clamped to a single duration when played. In DOTween, its loops
                // are part of its length in the sequence.
                duration = Math.Max(duration, at + tween.duration);
            }
            items.Add((at, tween, callback));
            duration = Math.Max(duration, at);
            return this;
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> active = new List<Tween>();

        static DOTween()
        {
            Engine.Tweens += Update;
            Engine.Resetting += () => active.Clear();
        }

        public static Sequence Sequence() { return Register(new Sequence()); }

        internal static T Register<T>(T tween) where T : Tween
        {
            active.Add(tween);
            return tween;
        }

        private static bool Same(object a, object b)
        {
            return a is UnityEngine.Object ua && b is UnityEngine.Object ub ? ReferenceEquals(ua, ub) : Equals(a, b);
        }

        public static int Kill(object targetOrId, bool complete = false)
        {
            // Only a tween's target is matched here. DOTween also matches an id set on the tween,
            // and so does KillAll's exclusion list.
            List<Tween> matches = active.Where(t => t.target != null && Same(t.target, targetOrId)).ToList();
            foreach (Tween t in matches) KillTween(t, complete);
            return matches.Count;
        }

        public static int KillAll(bool complete, params object[] idsOrTargetsToExclude)
        {
            List<Tween> matches = active.Where(t => !idsOrTargetsToExclude.Any(x => t.target != null && Same(t.target, x))).ToList();
            foreach (Tween t in matches) KillTween(t, complete);
            return matches.Count;
        }

        internal static void KillTween(Tween t, bool complete)
        {
            if (t.killed) return;
            if (complete) t.Complete();
            t.killed = true;
            active.Remove(t);
        }

        private static void Update(float scaled, float unscaled)
        {
            foreach (Tween t in active.ToList())
            {
                if (t.killed) continue;
                if (t.target is UnityEngine.Object o && o == null) { KillTween(t, false); continue; }
                if (t.Advance(t.unscaled ? unscaled : scaled) && !t.killed)
                {
                    t.killed = true;
                    active.Remove(t);
                    Call(t.onComplete);
                }
            }
        }

        /// <summary>Calls a tween's callback; an exception it throws is logged and play goes on.</summary>
        internal static void Call(TweenCallback callback)
        {
            if (callback == null) return;
            try { callback(); }
            catch (Exception e) { Debug.LogException(e); }
        }

        internal static float Evaluate(Ease ease, float t)
        {
            t = Mathf.Clamp01(t);
            const float s = 1.70158f;
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InSine: return 1 - (float)Math.Cos(t * Math.PI / 2);
                case Ease.OutSine: return (float)Math.Sin(t * Math.PI / 2);
                case Ease.InQuad: return t * t;
                case Ease.OutCirc: return (float)Math.Sqrt(1 - (t - 1) * (t - 1));
                case Ease.InBack: return t * t * ((s + 1) * t - s);
                case Ease.OutBack: t -= 1; return t * t * ((s + 1) * t + s) + 1;
                case Ease.OutBounce:
                    if (t < 1 / 2.75f) return 7.5625f * t * t;
                    if (t < 2 / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
                    if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
                    t -= 2.625f / 2.75f;
                    return 7.5625f * t * t + 0.984375f;
                default: return t * (2 - t); // OutQuad, the library's default ease
            }
        }

        // A tweener from the getter's value at startup to end, written through setter.
        // extend gives the next loop's end for LoopType.Incremental (from start and end).
        internal static Tweener To<T>(object target, Func<T> getter, Action<T> setter, T end, float duration, Func<T, T, float, T> lerp, Func<T, T, T> extend)
        {
            T start = default(T), to = end;
            Tweener tween = new Tweener { target = target, duration = duration };
            tween.capture = () => start = getter();
            tween.apply = e => setter(lerp(start, to, e));
            tween.reverse = () => { T swap = start; start = to; to = swap; };
            // Tweens made without extend (colors, Fast rotations and plain floats) replay from the
            // same start under LoopType.Incremental. DOTween moves those on by one step each loop
            // as well.
            if (extend != null) tween.increment = () => { T next = extend(start, to); start = to; to = next; };
            return Register(tween);
        }

        internal static Tweener Float(object target, Func<float> getter, Action<float> setter, float end, float duration)
        {
            return To(target, getter, setter, end, duration, (a, b, e) => a + (b - a) * e, null);
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetTarget<T>(this T t, object target) where T : Tween { t.target = target; return t; }
        public static T SetLoops<T>(this T t, int loops) where T : Tween { t.loops = loops; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween { t.loops = loops; t.loopType = loopType; return t; }
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }

        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
        {
            t.unscaled = isIndependentUpdate;
            return t;
        }

        // The given value becomes the start and the current value the end; the start shows at once.
        public static Tweener From(this Tweener t)
        {
            t.capture();
            t.reverse();
            t.started = true;
            t.apply(0f);
            return t;
        }

        public static Sequence Append(this Sequence s, Tween t) { return s.Add(s.duration, t, null); }
        public static Sequence Insert(this Sequence s, float atPosition, Tween t) { return s.Add(atPosition, t, null); }
        public static Sequence AppendCallback(this Sequence s, TweenCallback callback) { return s.Add(s.duration, null, callback); }

        public static Sequence AppendInterval(this Sequence s, float interval)
        {
            s.duration += interval;
            return s;
        }
    }

    public static class ShortcutExtensions
    {
        private static Vector3 LerpV(Vector3 a, Vector3 b, float e) { return Vector3.LerpUnclamped(a, b, e); }
        private static Vector3 Extend(Vector3 start, Vector3 end) { return end + (end - start); }

        public static Tweener DOScale(this Transform t, float endValue, float duration) { return t.DOScale(Vector3.one * endValue, duration); }

        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration)
        {
            return DOTween.To(t, () => t.localScale, v => t.localScale = v, endValue, duration, LerpV, Extend);
        }

        public static Tweener DOMove(this Transform t, Vector3 endValue, float duration)
        {
            return DOTween.To(t, () => t.position, v => t.position = v, endValue, duration, LerpV, Extend);
        }

        public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration)
        {
            return DOTween.To(t, () => t.localPosition, v => t.localPosition = v, endValue, duration, LerpV, Extend);
        }

        public static Tweener DOAnchorPos(this RectTransform t, Vector2 endValue, float duration)
        {
            return DOTween.To<Vector3>(t, () => t.anchoredPosition, v => t.anchoredPosition = v, (Vector3)endValue, duration, LerpV, Extend);
        }

        private static Tweener Rotate(Transform t, Func<Quaternion> get, Action<Quaternion> set, Vector3 endValue, float duration, RotateMode mode)
        {
            if (mode == RotateMode.FastBeyond360)
            {
                // The angles themselves are tweened, so a turn of 360 or more is kept.
                return DOTween.To(t, () => get().eulerAngles, v => set(Quaternion.Euler(v)), endValue, duration, LerpV, Extend);
            }
            return DOTween.To(t, get, set, Quaternion.Euler(endValue), duration, Quaternion.Slerp, null);
        }

        public static Tweener DORotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Rotate(t, () => t.rotation, q => t.rotation = q, endValue, duration, mode);
        }

        public static Tweener DOLocalRotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Rotate(t, () => t.localRotation, q => t.localRotation = q, endValue, duration, mode);
        }

        // Shakes around the start rotation with a strength that fades out, ending where it began.
        public static Tweener DOShakeRotation(this Transform t, float duration, Vector3 strength, int vibrato = 10, float randomness = 90, bool fadeOut = true)
        {
            // The randomness argument is ignored: the shake is a sine of vibrato cycles along
            // strength, fading linearly. DOTween instead picks a random direction for each shake.
            Quaternion start = Quaternion.identity;
            Tweener tween = DOTween.Float(t, () => 0f, (float e) =>
            {
                float fade = fadeOut ? 1f - e : 1f;
                float wave = (float)Math.Sin(e * vibrato * Math.PI * 2);
                t.localRotation = e >= 1f ? start : start * Quaternion.Euler(strength * wave * fade);
            }, 1f, duration);
            Action capture = tween.capture;
            tween.capture = () => { start = t.localRotation; capture(); };
            tween.ease = Ease.Linear;
            return tween;
        }

        public static Tweener DOColor(this Material m, Color endValue, float duration)
        {
            return DOTween.To(m, () => m.color, c => m.color = c, endValue, duration, Color.LerpUnclamped, null);
        }

        public static Tweener DOColor(this Graphic g, Color endValue, float duration)
        {
            return DOTween.To(g, () => g.color, c => g.color = c, endValue, duration, Color.LerpUnclamped, null);
        }

        public static int DOKill(this Component c, bool complete = false) { return DOTween.Kill(c, complete); }
    }
}
