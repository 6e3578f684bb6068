// Stand-in for DOTween (DG.Tweening; the asset is not on this machine). Tweens advance with the
// engine stand-in's frame loop, through a runner object as DOTween's own "[DOTween]" object,
// and call their OnComplete callbacks when done.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T value);
    public delegate void TweenCallback();

    /// <summary>
    /// This stub has only three eases; DOTween's Ease has many more.
    /// </summary>
    public enum Ease { Linear, OutQuad, OutBounce }

    public enum RotateMode { WorldAxisAdd }

    public class Tween
    {
        internal float duration, elapsed;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onComplete;
        internal Action<float> apply;
        internal bool killed;

        internal void Advance(float dt)
        {
            elapsed += dt;
            float t = duration <= 0f ? 1f : Mathf.Clamp01(elapsed / duration);
            apply(Eased(t));
            if (t >= 1f)
            {
                killed = true;
                if (onComplete != null) onComplete();
            }
        }

        float Eased(float t)
        {
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.OutBounce:
                    if (t < 1f / 2.75f) return 7.5625f * t * t;
                    if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
                    if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
                    t -= 2.625f / 2.75f; return 7.5625f * t * t + 0.984375f;
                default: return 1f - (1f - t) * (1f - t);
            }
        }
    }

    public class Tweener : Tween
    {
        public Tweener SetEase(Ease e) { ease = e; return this; }

        public Tweener OnComplete(TweenCallback action) { onComplete = action; return this; }
    }

    public static class DOTween
    {
        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            float from = getter();
            return Start(duration, t => setter(from + (endValue - from) * t));
        }

        internal static Tweener Start(float duration, Action<float> apply)
        {
            var tw = new Tweener { duration = duration, apply = apply };
            DOTweenComponent.Runner.tweens.Add(tw);
            return tw;
        }
    }

    /// <summary>The runner object that advances the tweens each frame.</summary>
    public class DOTweenComponent : MonoBehaviour
    {
        static DOTweenComponent runner;
        internal readonly List<Tween> tweens = new List<Tween>();

        internal static DOTweenComponent Runner
        {
            get
            {
                if (runner == null) runner = new GameObject("[DOTween]").AddComponent<DOTweenComponent>();
                return runner;
            }
        }

        void Update()
        {
            foreach (Tween t in tweens.ToArray())
                if (!t.killed) t.Advance(Time.deltaTime);
            tweens.RemoveAll(t => t.killed);
        }
    }

    public static class ShortcutExtensions
    {
        /// <summary>
        /// This stub ignores snapping; DOTween rounds the tweened values to whole numbers when
        /// snapping is true.
        /// </summary>
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            Vector3 from = target.position;
            return DOTween.Start(duration, t => { if (target) target.position = Vector3.LerpUnclamped(from, endValue, t); });
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            Vector3 from = target.localPosition;
            return DOTween.Start(duration, t => { if (target) target.localPosition = Vector3.LerpUnclamped(from, endValue, t); });
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = target.localScale;
            return DOTween.Start(duration, t => { if (target) target.localScale = Vector3.LerpUnclamped(from, endValue, t); });
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode)
        {
            Quaternion from = target.rotation;
            return DOTween.Start(duration, t => { if (target) target.rotation = Quaternion.Euler(endValue * t) * from; });
        }

        /// <summary>
        /// This stub also ignores snapping here, unlike DOTween, which snaps the values to whole
        /// numbers.
        /// </summary>
        public static Tweener DOJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
        {
            Vector3 from = target.position;
            return DOTween.Start(duration, t =>
            {
                if (!target) return;
                float phase = (t * numJumps) % 1f;
                Vector3 p = Vector3.LerpUnclamped(from, endValue, t);
                p.y += t >= 1f ? 0f : jumpPower * 4f * phase * (1f - phase);
                target.position = p;
            });
        }
    }
}
