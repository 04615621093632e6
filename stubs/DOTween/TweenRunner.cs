// Stand-in for DOTween's driver: on first use it makes a "[DOTween]" object whose Update steps every
// live tween once per frame, on scaled or unscaled time as each tween asks.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public class TweenRunner : MonoBehaviour
    {
        static readonly List<Tween> s_Tweens = new List<Tween>();
        static TweenRunner s_Instance;

        internal static void Add(Tween tween)
        {
            if (s_Instance == null)
            {
                s_Instance = new GameObject("[DOTween]").AddComponent<TweenRunner>();
            }
            s_Tweens.Add(tween);
        }

        internal static int KillTarget(Object target)
        {
            int killed = 0;
            foreach (Tween tween in s_Tweens)
            {
                if (tween.IsActive && ReferenceEquals(tween.Target, target))
                {
                    tween.Kill();
                    killed++;
                }
            }
            return killed;
        }

        void Update()
        {
            // Tweens made by a callback during this step wait for the next frame.
            foreach (Tween tween in s_Tweens.ToArray())
            {
                if (tween.IsActive)
                {
                    tween.Step(Time.deltaTime, Time.unscaledDeltaTime);
                }
            }
            s_Tweens.RemoveAll(t => !t.IsActive);
        }
    }
}
