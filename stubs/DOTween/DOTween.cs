// Stand-in for DOTween's engine, DOVirtual and tween settings (host for the game's scripts; not DOTween's code).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();
        static DOTweenComponent host;

        internal static void Add(Tween t)
        {
            if (host == null)
            {
                var go = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(go);
                host = go.AddComponent<DOTweenComponent>();
            }
            tweens.Add(t);
        }

        // One frame for every top-level tween; callbacks may add or kill tweens, so walk a snapshot.
        internal static void Step()
        {
            // Each tween advances by Time.deltaTime, or by unscaled time after SetUpdate(true);
            // this stub has no global DOTween.timeScale factor, which the real DOTween applies to
            // every tween.
            foreach (var t in tweens.ToArray())
                if (t.active && t.parent == null) t.Update(t.unscaled ? Time.unscaledDeltaTime : Time.deltaTime);
            tweens.RemoveAll(t => !t.active || t.parent != null);
        }

        public static Sequence Sequence() => new Sequence();

        public static void SetTweensCapacity(int tweenersCapacity, int sequencesCapacity) =>
            tweens.Capacity = Math.Max(tweens.Count, tweenersCapacity + sequencesCapacity);
    }

    // The hidden "[DOTween]" object that drives all tweens.
    class DOTweenComponent : MonoBehaviour
    {
        void Update() => DOTween.Step();
    }

    public static class DOVirtual
    {
        public static Tweener Float(float from, float to, float duration, TweenCallback<float> onVirtualUpdate) =>
            new Tweener(null, duration, () => p => onVirtualUpdate(ShortcutExtensions.Lerp(from, to, p)));

        public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true) =>
            new Interval { delay = delay, unscaled = ignoreTimeScale, onComplete = callback };
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.unscaled = isIndependentUpdate; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
        {
            t.loops = loops;
            t.loopType = loopType;
            return t;
        }
    }
}
