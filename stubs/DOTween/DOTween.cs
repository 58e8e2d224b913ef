// Stand-in for the DOTween tweening library (DG.Tweening): tweens stepped by game time, with the calls the scripts make.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening
{
    using DG.Tweening.Core;

    public delegate void TweenCallback();

    /// <summary>
    /// Only Linear and the quad, cubic and quart eases exist here, while the library also offers
    /// sine, expo, elastic, bounce and others.
    /// </summary>
    public enum Ease { Linear, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic, InQuart, OutQuart, InOutQuart }

    public enum LoopType { Restart, Yoyo }

    public class Tween
    {
        public object target;
        internal float duration, delay, elapsed;
        internal int loops = 1, loopsDone;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal bool started, paused, killed;
        internal Action startup;            // reads the start value once the delay is over
        internal Action<float> apply;       // writes the value for an eased 0..1 position
        internal TweenCallback onStart, onUpdate, onComplete;

        const float Epsilon = 1e-4f;  // frame steps of 0.02 summed in floats fall just short of round durations

        internal bool TargetGone { get { return target is UnityEngine.Object o && o == null; } }

        internal void Advance(float dt)
        {
            if (!started)
            {
                delay -= dt;
                if (delay > Epsilon) return;
                dt = Math.Max(0f, -delay);
                started = true;
                startup();
                DOTween.Call(onStart);
                if (killed) return;
            }
            elapsed += dt;
            bool done = duration <= 0f;
            while (!done && elapsed >= duration - Epsilon)
            {
                if (loops >= 0 && loopsDone + 1 >= loops) { done = true; break; }
                elapsed = Math.Max(0f, elapsed - duration);
                loopsDone++;
            }
            float t = done ? 1f : Math.Min(1f, elapsed / duration);
            if (loopType == LoopType.Yoyo && loopsDone % 2 == 1) t = 1f - t;
            apply(DOTween.Evaluate(ease, t));
            DOTween.Call(onUpdate);
            if (done && !killed)
            {
                killed = true;
                DOTween.Call(onComplete);
            }
        }
    }

    public class Tweener : Tween
    {
    }

    public static class TweenSettingsExtensions
    {
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetLoops<T>(this T t, int loops) where T : Tween { t.loops = loops; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween { t.loops = loops; t.loopType = loopType; return t; }
        public static T SetTarget<T>(this T t, object target) where T : Tween { t.target = target; return t; }
        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween { t.onStart = action; return t; }
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { t.onUpdate = action; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return Make(null, () => getter(), v => setter(v), endValue, duration, (a, b, t) => a + (b - a) * t);
        }

        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            return Make(null, () => getter(), v => setter(v), endValue, duration, (a, b, t) => (int)Math.Round(a + (b - a) * (double)t));
        }

        internal static Tweener Make<T>(object target, Func<T> get, Action<T> set, T end, float duration, Func<T, T, float, T> lerp)
        {
            var tw = new Tweener { target = target, duration = duration };
            T from = default(T);
            tw.startup = () => from = get();
            tw.apply = t => set(lerp(from, end, t));
            tweens.Add(tw);
            return tw;
        }

        /// <summary>
        /// Tweens move only when Step is called with a time step, where the library advances them
        /// itself every frame.
        /// </summary>
        public static void Step(float deltaTime)
        {
            foreach (Tween tw in tweens.ToArray())
            {
                if (tw.killed || tw.paused) continue;
                if (tw.TargetGone) { tw.killed = true; continue; }
                try
                {
                    tw.Advance(deltaTime);
                }
                catch (Exception e)
                {
                    tw.killed = true;
                    Report(e);
                }
            }
            tweens.RemoveAll(tw => tw.killed);
        }

        public static void KillAll()
        {
            foreach (Tween tw in tweens) tw.killed = true;
            tweens.Clear();
        }

        public static int Kill(object target) { return ForTarget(target, tw => tw.killed = true); }
        public static int Pause(object target) { return ForTarget(target, tw => tw.paused = true); }
        public static int Play(object target) { return ForTarget(target, tw => tw.paused = false); }

        static int ForTarget(object target, Action<Tween> action)
        {
            int n = 0;
            foreach (Tween tw in tweens)
            {
                if (!tw.killed && tw.target != null && ReferenceEquals(tw.target, target)) { action(tw); n++; }
            }
            return n;
        }

        internal static void Call(TweenCallback callback)
        {
            if (callback == null) return;
            try
            {
                callback();
            }
            catch (Exception e)
            {
                // The exception is caught and also recorded in EngineHost.Exceptions, where
                // DOTween in safe mode only logs a warning and goes on.
                Report(e);
            }
        }

        static void Report(Exception e)
        {
            Console.WriteLine(e.ToString());
            lock (EngineHost.Exceptions)
                EngineHost.Exceptions.Add(e);
        }

        // Penner's power curves: t^n in, mirrored out, halves joined for in-out.
        internal static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.InQuad: return In(t, 2);
                case Ease.OutQuad: return Out(t, 2);
                case Ease.InOutQuad: return InOut(t, 2);
                case Ease.InCubic: return In(t, 3);
                case Ease.OutCubic: return Out(t, 3);
                case Ease.InOutCubic: return InOut(t, 3);
                case Ease.InQuart: return In(t, 4);
                case Ease.OutQuart: return Out(t, 4);
                case Ease.InOutQuart: return InOut(t, 4);
                default: return t;
            }
        }

        static float In(float t, int n) { return (float)Math.Pow(t, n); }
        static float Out(float t, int n) { return 1f - (float)Math.Pow(1f - t, n); }
        static float InOut(float t, int n) { return t < 0.5f ? In(t * 2f, n) * 0.5f : 1f - In(2f - t * 2f, n) * 0.5f; }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform transform, Vector3 endValue, float duration)
        {
            return DOTween.Make(transform, () => transform.position, v => transform.position = v, endValue, duration, (a, b, t) => a + (b - a) * t);
        }

        public static Tweener DOMoveX(this Transform transform, float endValue, float duration)
        {
            return DOTween.Make(transform, () => transform.position.x, v => { Vector3 p = transform.position; p.x = v; transform.position = p; }, endValue, duration, (a, b, t) => a + (b - a) * t);
        }

        public static Tweener DOMoveY(this Transform transform, float endValue, float duration)
        {
            return DOTween.Make(transform, () => transform.position.y, v => { Vector3 p = transform.position; p.y = v; transform.position = p; }, endValue, duration, (a, b, t) => a + (b - a) * t);
        }

        public static Tweener DOScale(this Transform transform, Vector3 endValue, float duration)
        {
            return DOTween.Make(transform, () => transform.localScale, v => transform.localScale = v, endValue, duration, (a, b, t) => a + (b - a) * t);
        }

        public static Tweener DOScale(this Transform transform, float endValue, float duration)
        {
            return transform.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static int DOKill(this Transform transform) { return DOTween.Kill(transform); }
        public static int DOPause(this Transform transform) { return DOTween.Pause(transform); }
        public static int DOPlay(this Transform transform) { return DOTween.Play(transform); }
    }
}
