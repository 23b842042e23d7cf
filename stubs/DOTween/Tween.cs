// Stand-in for DOTween's tweens and sequences (host for the game's scripts; not DOTween's code).
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate void TweenCallback<in T>(T value);

    public enum Ease
    {
        Unset, Linear, InOutSine = 4, InQuad, OutQuad, InCubic = 8
    }

    public enum LoopType { Restart, Yoyo }

    public abstract class Tween
    {
        internal float delay, duration, elapsed;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease;
        internal bool unscaled, active = true, started, done;
        internal object target;
        internal Sequence parent;
        internal TweenCallback onComplete;

        internal Tween() { DOTween.Add(this); }

        // Safe mode: a tween whose Unity target was destroyed is dropped.
        internal bool Dead => target is UnityEngine.Object o && o == null;

        internal abstract void Begin();
        internal abstract void Render(float eased, int loop);

        public void Kill(bool complete = false)
        {
            if (complete) Complete();
            if (!active) return;
            active = false;
            Killed();
        }

        internal virtual void Killed() { }

        // Tweens auto-play and nothing here pauses them, so there is nothing to resume.
        public void Play() { }

        public void Complete()
        {
            if (!active || done || loops < 0 || parent != null) return;
            Goto(duration * loops);
            if (active) Finish();
        }

        // Advances a top-level tween: delay first, then the body.
        internal void Update(float dt)
        {
            if (Dead) { Kill(); return; }
            if (done) return;
            elapsed += dt;
            if (elapsed < delay) return;
            bool end = Goto(elapsed - delay);
            if (!active) return;
            if (end && active) Finish();
        }

        internal void Finish()
        {
            done = true;
            onComplete?.Invoke();
            if (parent == null) Kill();
        }

        // Renders the body at time p (over all loops); true once p reaches the end.
        internal bool Goto(float p)
        {
            if (!started) { started = true; Begin(); }
            bool end = loops >= 0 && p >= duration * loops;
            int loop = end ? loops - 1 : duration > 0 ? (int)(p / duration) : 0;
            float t = end ? duration : p - loop * duration;
            if (loopType == LoopType.Yoyo && loop % 2 == 1) t = duration - t;
            Render(Evaluate(ease, duration > 0 ? t / duration : 1), loop);
            return end;
        }

        internal static float Evaluate(Ease e, float x)
        {
            if (x <= 0 || x >= 1) return x;
            if (e == Ease.Unset) e = Ease.OutQuad;
            if (e == Ease.Linear) return x;
            int family = ((int)e - 2) / 3, kind = ((int)e - 2) % 3; // kind: 0 In, 1 Out, 2 InOut
            if (kind == 0) return In(family, x);
            if (kind == 1) return 1 - In(family, 1 - x);
            return x < 0.5f ? In(family, 2 * x) / 2 : 1 - In(family, 2 - 2 * x) / 2;
        }

        // The "In" curve of each family (sine, quad, cubic); Out and InOut mirror it.
        static float In(int family, float x) => family switch
        {
            0 => 1 - MathF.Cos(x * MathF.PI / 2),
            _ => MathF.Pow(x, family + 1)
        };
    }

    public class Tweener : Tween
    {
        readonly Func<Action<float>> begin;
        Action<float> apply;

        // begin reads the start value and returns the setter for an (unclamped) progress p.
        internal Tweener(object target, float duration, Func<Action<float>> begin)
        {
            this.target = target;
            this.duration = duration;
            this.begin = begin;
        }

        internal override void Begin() => apply = begin();

        internal override void Render(float eased, int loop) => apply(eased);
    }

    // A tween with no body: DelayedCall and sequence callbacks (their action is the OnComplete).
    sealed class Interval : Tween
    {
        internal override void Begin() { }
        internal override void Render(float eased, int loop) { }
    }

    public sealed class Sequence : Tween
    {
        readonly List<(float at, Tween t)> items = new List<(float, Tween)>();
        float lastStart;
        int lastLoop;

        internal Sequence() { ease = Ease.Linear; }

        public Sequence Append(Tween t) => Insert(duration, t);
        public Sequence Join(Tween t) => Insert(lastStart, t);

        public Sequence Insert(float atPosition, Tween t)
        {
            t.parent = this;
            lastStart = atPosition;
            atPosition += t.delay;
            items.Add((atPosition, t));
            duration = Math.Max(duration, atPosition + t.duration * t.loops);
            return this;
        }

        public Sequence AppendInterval(float interval)
        {
            lastStart = duration;
            duration += interval;
            return this;
        }

        public Sequence AppendCallback(TweenCallback callback) => Insert(duration, new Interval { onComplete = callback });

        internal override void Begin() { }

        internal override void Render(float eased, int loop)
        {
            if (loop != lastLoop)
            {
                lastLoop = loop;
                foreach (var (_, t) in items) t.done = false;
            }
            float time = eased >= 1 ? float.PositiveInfinity : eased * duration; // the end completes every child
            foreach (var (at, t) in items)
            {
                if (!active) return;
                if (t.done || !t.active || time < at) continue;
                if (t.Dead) { t.Kill(); continue; }
                bool end = t.Goto(time - at);
                if (end) t.Finish();
            }
        }

        internal override void Killed()
        {
            foreach (var (_, t) in items) t.Kill();
        }
    }
}
