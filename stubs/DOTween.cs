// Stand-in for DOTween: the tweens the game calls, advanced by the engine stand-in's frames in
// scaled time.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public class Tweener
    {
        internal Component target;
        internal float duration, elapsed;
        internal Action<float> apply;
        internal Action onComplete;
        internal int loops = 1;
        internal bool paused;

        public Tweener OnComplete(Action action)
        {
            onComplete = action;
            return this;
        }

        /// <summary>-1 repeats forever.</summary>
        public Tweener SetLoops(int count)
        {
            loops = count;
            return this;
        }
    }

    public static class DOTween
    {
        internal static List<Tweener> tweens = new List<Tweener>();

        internal static void Update(float deltaTime)
        {
            tweens.RemoveAll(t => t.target.gameObject.destroyed);
            foreach (var tween in tweens.Where(t => !t.paused).ToList())
            {
                tween.elapsed += deltaTime;
                if (tween.elapsed < tween.duration - 1e-4f)
                {
                    tween.apply(tween.elapsed / tween.duration);
                    continue;
                }
                tween.apply(1);
                tween.elapsed = 0;
                if (tween.loops < 0 || --tween.loops > 0)
                {
                    continue;
                }
                tweens.Remove(tween);
                if (tween.onComplete != null)
                {
                    Engine.Safe(tween.onComplete);
                }
            }
        }

        internal static Tweener To(Component target, float duration, Action<float> apply)
        {
            var tween = new Tweener { target = target, duration = duration, apply = apply };
            tweens.Add(tween);
            return tween;
        }

        /// <summary>An offset that shakes and dies away to nothing at the end.</summary>
        internal static Vector3 Shake(float strength, int vibrato, float t)
        {
            var offset = strength * (1 - t) * (float)Math.Sin(t * vibrato * 2 * Math.PI);
            return new Vector3(offset, offset, 0);
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform transform, Vector3 endValue, float duration)
        {
            var from = transform.position;
            return DOTween.To(transform, duration, t => transform.position = from + (endValue - from) * t);
        }

        public static Tweener DOMoveX(this Transform transform, float endValue, float duration)
        {
            var from = transform.position.x;
            return DOTween.To(transform, duration, t => transform.position.x = from + (endValue - from) * t);
        }

        public static Tweener DOScale(this Transform transform, Vector3 endValue, float duration)
        {
            var from = transform.localScale;
            return DOTween.To(transform, duration, t => transform.localScale = from + (endValue - from) * t);
        }

        public static Tweener DOShakeScale(this Transform transform, float duration, float strength, int vibrato, float randomness)
        {
            var from = transform.localScale;
            return DOTween.To(transform, duration, t => transform.localScale = from + DOTween.Shake(strength, vibrato, t));
        }

        public static Tweener DOShakePosition(this Transform transform, float duration, float strength, int vibrato, float randomness)
        {
            var from = transform.position;
            return DOTween.To(transform, duration, t => transform.position = from + DOTween.Shake(strength, vibrato, t));
        }

        /// <summary>Arcs up by jumpPower, numJumps times, on the way to endValue.</summary>
        public static Tweener DOJump(this Transform transform, Vector3 endValue, float jumpPower, int numJumps, float duration)
        {
            var from = transform.position;
            return DOTween.To(transform, duration, t => transform.position = from + (endValue - from) * t
                + new Vector3(0, jumpPower * Math.Abs((float)Math.Sin(t * numJumps * Math.PI)), 0));
        }

        public static Tweener DOFade(this Graphic graphic, float endValue, float duration)
        {
            var from = graphic.color.a;
            return DOTween.To(graphic, duration, t => graphic.color.a = from + (endValue - from) * t);
        }

        public static int DOPause(this Transform transform)
        {
            var own = DOTween.tweens.Where(t => t.target == transform).ToList();
            own.ForEach(t => t.paused = true);
            return own.Count;
        }

        /// <summary>Back to the start and paused.</summary>
        public static int DORewind(this Transform transform)
        {
            var own = DOTween.tweens.Where(t => t.target == transform).ToList();
            own.ForEach(t => t.apply(0));
            return transform.DOPause();
        }

        public static int DOKill(this Transform transform)
        {
            return DOTween.tweens.RemoveAll(t => t.target == transform);
        }
    }
}

namespace DG.Tweening.Core { }

namespace DG.Tweening.Plugins.Options { }
