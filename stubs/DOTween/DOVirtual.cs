// Stand-in for DOTween's DOVirtual: a delayed callback and a tweened float with no target.
namespace DG.Tweening
{
    public static class DOVirtual
    {
        public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true)
        {
            var tween = new Tween(null, delay);
            tween.IsIndependentUpdate = ignoreTimeScale;
            tween.Finish = callback;
            return tween;
        }

        public static Tweener Float(float from, float to, float duration, TweenCallback<float> onVirtualUpdate)
        {
            var tween = new Tweener(null, duration);
            tween.Apply = p => onVirtualUpdate(from + (to - from) * p);
            return tween;
        }
    }
}
