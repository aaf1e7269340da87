// Stand-in for DOTween (DG.Tweening): the tweens the scripts start run over the following frames by
// Time.deltaTime, from the value at their start to the end value, and call OnComplete once at the
// end. They are updated by an object kept across scenes; a tween of a destroyed object is dropped.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
    public enum LogBehaviour { Default, Verbose, ErrorsOnly }
    public enum ScrambleMode { None, All, Uppercase, Lowercase, Numerals, Custom }

    public class Tween
    {
        internal UnityEngine.Object target;
        internal float duration, elapsed;
        internal Action<float> apply;
        internal TweenCallback onComplete;
    }

    public class Tweener : Tween { }

    public static class DOTween
    {
        private static readonly List<Tween> running = new List<Tween>();
        private static Updater updater;

        private class Updater : MonoBehaviour
        {
            private void Update() { Advance(Time.deltaTime); }
        }

        public static void Init(bool recycleAllByDefault, bool useSafeMode, LogBehaviour logBehaviour) { EnsureUpdater(); }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            float from = getter();
            return Start(null, duration, p => setter(from + (endValue - from) * p));
        }

        internal static Tweener Start(UnityEngine.Object target, float duration, Action<float> apply)
        {
            EnsureUpdater();
            Tweener t = new Tweener { target = target, duration = duration, apply = apply };
            running.Add(t);
            return t;
        }

        private static void EnsureUpdater()
        {
            if (updater != null) return;
            GameObject go = new GameObject("[DOTween]");
            updater = go.AddComponent<Updater>();
            UnityEngine.Object.DontDestroyOnLoad(go);
        }

        private static void Advance(float deltaTime)
        {
            foreach (Tween t in running.ToArray())
            {
                if (!(t.target is null) && t.target == null) { running.Remove(t); continue; }
                t.elapsed += deltaTime;
                float p = t.duration <= 0 ? 1 : Math.Min(1, t.elapsed / t.duration);
                Engine.Guard(() => t.apply(p));
                if (p < 1) continue;
                running.Remove(t);
                if (t.onComplete != null) Engine.Guard(() => t.onComplete());
            }
        }

        internal static void Clear() { running.Clear(); updater = null; }
    }

    public static class TweenSettingsExtensions
    {
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = target.position;
            return DOTween.Start(target, duration, p => target.position = Vector3.Lerp(from, endValue, p));
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration)
        {
            Vector3 from = target.position;
            return DOTween.Start(target, duration, p => target.position = new Vector3(target.position.x, from.y + (endValue - from.y) * p, target.position.z));
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = target.localScale;
            return DOTween.Start(target, duration, p => target.localScale = Vector3.Lerp(from, endValue, p));
        }

        /// <summary>Shakes the scale by punch, dying out, and comes back to where it started.</summary>
        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato)
        {
            Vector3 from = target.localScale;
            return DOTween.Start(target, duration, p => target.localScale = from + punch * ((1 - p) * (float)Math.Sin(p * Math.PI * Math.Max(1, vibrato))));
        }

        /// <summary>Writes the end text in over the duration and ends on it exactly.</summary>
        public static Tweener DOText(this Text target, string endValue, float duration, bool richTextEnabled = true, ScrambleMode scrambleMode = ScrambleMode.None, string scrambleChars = null)
        {
            return DOTween.Start(target, duration, p => target.text = endValue.Substring(0, (int)(endValue.Length * p)));
        }
    }
}
