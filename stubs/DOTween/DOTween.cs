// Stand-in for DOTween (DG.Tweening): a small tween runner advanced by every frame of the engine loop.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening
{
    public delegate void TweenCallback();
    /// <summary>
    /// Only two eases exist here, unlike DOTween's Ease, which offers many more curves.
    /// </summary>
    public enum Ease { InOutSine, OutQuad }

    public abstract class Tween
    {
        internal float duration, elapsed;
        internal Ease ease = Ease.OutQuad;
        internal bool killed;
        internal UnityEngine.Object target;
        internal TweenCallback onComplete;
        internal abstract void Apply(float t);
    }

    public abstract class Tweener : Tween { }

    sealed class Tweener<T> : Tweener
    {
        readonly DOGetter<T> getter;
        readonly DOSetter<T> setter;
        readonly Func<T, T, float, T> lerp;
        readonly T end;
        T start;
        bool started;
        internal Tweener(DOGetter<T> getter, DOSetter<T> setter, T end, float duration, Func<T, T, float, T> lerp)
        {
            this.getter = getter; this.setter = setter; this.end = end; this.duration = duration; this.lerp = lerp;
        }
        internal override void Apply(float t)
        {
            if (!started) { start = getter(); started = true; }
            setter(lerp(start, end, t));
        }
    }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();
        static DOTween()
        {
            EngineHost.tweenUpdate = Update;
            EngineHost.tweenReset = () => tweens.Clear();
        }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration) =>
            Add(new Tweener<float>(getter, setter, endValue, duration, Mathf.LerpUnclamped), null);

        internal static Tweener Add(Tweener t, UnityEngine.Object target)
        {
            t.target = target;
            tweens.Add(t);
            return t;
        }

        static void Update()
        {
            foreach (var t in tweens.ToArray()) Step(t);
            tweens.RemoveAll(t => t.killed);
        }

        static void Step(Tween t)
        {
            if (t.killed) return;
            if (!ReferenceEquals(t.target, null) && t.target == null) { t.killed = true; return; }
            t.elapsed += Time.deltaTime;
            float p = t.elapsed + 1e-5f >= t.duration ? 1f : t.elapsed / t.duration;
            try
            {
                t.Apply(Eval(t.ease, p));
                if (p < 1f) return;
                t.killed = true;
                t.onComplete?.Invoke();
            }
            catch (Exception e) { t.killed = true; Debug.LogException(e); }
        }

        static float Eval(Ease ease, float t)
        {
            return ease == Ease.InOutSine ? -0.5f * ((float)Math.Cos(Mathf.PI * t) - 1f) : -t * (t - 2f);
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration) =>
            DOTween.Add(new Tweener<Vector3>(() => target.position, x => target.position = x, endValue, duration, Vector3.LerpUnclamped), target);
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration) =>
            DOTween.Add(new Tweener<Quaternion>(() => target.rotation, x => target.rotation = x, Quaternion.Euler(endValue), duration, Quaternion.Slerp), target);
    }
}
