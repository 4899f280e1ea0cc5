// Stand-in for the DOTween library, which no registry here serves: only what the scripts call.
// Tweens are advanced once a frame by Engine.Step, in the order they were made.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate T DOGetter<T>();
    public delegate void DOSetter<T>(T value);

    public enum Ease
    {
        Linear,
        InSine,
        InOutSine,
        InQuad,
        OutQuad
    }

    public class Tweener
    {
        internal Action<float> Apply;
        internal float Duration;
        internal float Elapsed;
        /// <summary>
        /// The field starts at Linear, so a tween eases linearly unless SetEase is called;
        /// DOTween's own default ease is OutQuad.
        /// </summary>
        internal Ease Ease;
        internal object Target;

        public Tweener SetEase(Ease ease)
        {
            Ease = ease;
            return this;
        }

        // Applies the eased progress; true once the end value is reached
        internal bool Step(float seconds)
        {
            Elapsed += seconds;
            float t = Duration <= 0 ? 1 : Math.Min(Elapsed / Duration, 1);
            Apply(t >= 1 ? 1 : Ease switch
            {
                Ease.InSine => 1 - MathF.Cos(t * MathF.PI / 2),
                Ease.InOutSine => (1 - MathF.Cos(t * MathF.PI)) / 2,
                Ease.InQuad => t * t,
                Ease.OutQuad => t * (2 - t),
                _ => t
            });
            return t >= 1;
        }
    }

    public static class DOTween
    {
        static List<Tweener> Tweens = new();

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration) => Add(getter, setter, endValue, duration, (a, b, t) => a + (b - a) * t);

        public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration) => Add(getter, setter, endValue, duration, Vector3.Lerp);

        public static Tweener To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration) => Add(getter, setter, endValue, duration, Color.Lerp);

        public static void Clear(bool destroy = false) => Tweens.Clear();

        // The start value is read when the tween is made
        static Tweener Add<T>(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, Func<T, T, float, T> lerp)
        {
            T from = getter();
            var tween = new Tweener { Duration = duration, Apply = t => setter(t >= 1 ? endValue : lerp(from, endValue, t)) };
            Tweens.Add(tween);
            return tween;
        }

        // Ends the target's tweens at their end values
        internal static void Complete(object target) => Tweens.RemoveAll(tween => tween.Target == target && tween.Step(tween.Duration));

        internal static void Step(float seconds) => Tweens.RemoveAll(tween => tween.Step(seconds));
    }

    public static class ShortcutExtensions
    {
        static Tweener On(Transform transform, Tweener tween)
        {
            tween.Target = transform;
            return tween;
        }

        public static void DOComplete(this Transform transform) => DOTween.Complete(transform);

        public static Tweener DOMove(this Transform transform, Vector3 endValue, float duration) => On(transform, DOTween.To(() => transform.position, v => transform.position = v, endValue, duration));

        public static Tweener DOMoveY(this Transform transform, float endValue, float duration) => On(transform, DOTween.To(() => transform.position.y, y => transform.position.y = y, endValue, duration));
    }
}
