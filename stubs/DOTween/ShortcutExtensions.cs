// Stand-in for DOTween's shortcut extensions: fade a colour's alpha, move a transform locally, shake
// its position (it returns to where it started), and kill a target's tweens.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    /// <summary>
    /// DOKill here takes no complete flag, unlike DOTween's DOKill(bool complete = false), so a
    /// killed tween never jumps to its end values.
    /// </summary>
    public static class ShortcutExtensions
    {
        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            return Fade(target, () => target.color, c => target.color = c, endValue, duration);
        }

        public static Tweener DOFade(this Image target, float endValue, float duration)
        {
            return Fade(target, () => target.color, c => target.color = c, endValue, duration);
        }

        static Tweener Fade(Object target, System.Func<Color> get, System.Action<Color> set, float endValue, float duration)
        {
            var tween = new Tweener(target, duration);
            float start = 0f;
            tween.Begin = () => start = get().a;
            tween.Apply = p =>
            {
                Color c = get();
                c.a = start + (endValue - start) * p;
                set(c);
            };
            return tween;
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            var tween = new Tweener(target, duration);
            Vector3 start = Vector3.zero;
            tween.Begin = () => start = target.localPosition;
            tween.Apply = p => target.localPosition = Snap(start + (endValue - start) * p, snapping);
            return tween;
        }

        public static Tweener DOShakePosition(this Transform target, float duration, float strength = 1f, int vibrato = 10,
            float randomness = 90f, bool snapping = false, bool fadeOut = true)
        {
            var tween = new Tweener(target, duration);
            tween.EaseType = Ease.Linear;
            Vector3 start = Vector3.zero;
            // The path runs from the start through vibrato-per-second random offsets and back to the start.
            int shakes = System.Math.Max(1, (int)(vibrato * duration));
            var points = new Vector3[shakes + 2];
            tween.Begin = () =>
            {
                start = target.localPosition;
                float angle = Random.Range(0f, 360f);
                for (int i = 1; i <= shakes; i++)
                {
                    float size = strength * (fadeOut ? 1f - (float)(i - 1) / shakes : 1f);
                    float rad = angle * Mathf.Deg2Rad;
                    points[i] = new Vector3((float)System.Math.Cos(rad), (float)System.Math.Sin(rad), 0f) * size;
                    angle += 180f + Random.Range(-randomness, randomness);
                }
            };
            tween.Apply = p =>
            {
                float f = p * (shakes + 1);
                int i = System.Math.Min((int)f, shakes);
                Vector3 offset = points[i] + (points[i + 1] - points[i]) * (f - i);
                target.localPosition = Snap(start + offset, snapping);
            };
            return tween;
        }

        public static int DOKill(this Component target)
        {
            return TweenRunner.KillTarget(target);
        }

        static Vector3 Snap(Vector3 v, bool snapping)
        {
            return snapping ? new Vector3((float)System.Math.Round(v.x), (float)System.Math.Round(v.y), (float)System.Math.Round(v.z)) : v;
        }
    }
}
