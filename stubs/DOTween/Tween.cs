// Stand-in for DOTween (DG.Tweening): the tween object, its ease and its callbacks. A tween waits out
// its delay, fires OnStart, moves its value from 0 to 1 over its duration, then fires OnComplete.
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public delegate void TweenCallback<in T>(T value);

    /// <summary>
    /// DOTween has many more eases; this stub knows only these two.
    /// </summary>
    public enum Ease
    {
        Linear,
        OutQuad
    }

    public class Tween
    {
        internal Object Target;
        internal float Delay;
        internal float Duration;
        internal Ease EaseType = Ease.OutQuad;
        internal bool IsIndependentUpdate;
        internal TweenCallback StartCallback;
        internal TweenCallback CompleteCallback;

        // Begin captures the start values once the delay is over; Apply sets the eased progress (0 to 1);
        // Finish is the tween's own work at the end, before OnComplete.
        internal System.Action Begin;
        internal System.Action<float> Apply;
        internal TweenCallback Finish;

        float _delayElapsed;
        float _elapsed;
        bool _started;

        /// <summary>
        /// This is a property here, whereas in DOTween IsActive() is an extension method on Tween.
        /// </summary>
        public bool IsActive { get; private set; } = true;

        internal Tween(Object target, float duration)
        {
            Target = target;
            Duration = duration;
            TweenRunner.Add(this);
        }

        /// <summary>
        /// Kill here takes no complete flag, unlike DOTween's Kill(bool complete = false).
        /// </summary>
        public void Kill()
        {
            IsActive = false;
        }

        internal void Step(float scaledDelta, float unscaledDelta)
        {
            if (!ReferenceEquals(Target, null) && Target == null)
            {
                Kill();
                return;
            }
            float delta = IsIndependentUpdate ? unscaledDelta : scaledDelta;
            if (!_started)
            {
                _delayElapsed += delta;
                if (_delayElapsed < Delay)
                {
                    return;
                }
                delta = _delayElapsed - Delay;
                _started = true;
                if (Begin != null) Begin();
                if (StartCallback != null) StartCallback();
                if (!IsActive) return;
            }
            _elapsed += delta;
            float progress = Duration <= 0 ? 1f : Mathf.Clamp01(_elapsed / Duration);
            if (Apply != null) Apply(Evaluate(progress));
            // There are no loops here, so a tween finishes the first time progress reaches 1,
            // whereas DOTween can repeat a tween with SetLoops.
            if (IsActive && progress >= 1f)
            {
                IsActive = false;
                if (Finish != null) Finish();
                if (CompleteCallback != null) CompleteCallback();
            }
        }

        float Evaluate(float t)
        {
            return EaseType == Ease.Linear ? t : 1f - (1f - t) * (1f - t);
        }
    }

    public class Tweener : Tween
    {
        internal Tweener(Object target, float duration) : base(target, duration)
        {
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.Delay = delay;
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.EaseType = ease;
            return t;
        }

        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
        {
            t.IsIndependentUpdate = isIndependentUpdate;
            return t;
        }

        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween
        {
            t.StartCallback = action;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.CompleteCallback = action;
            return t;
        }
    }
}
