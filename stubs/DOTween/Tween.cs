// Working replacement for DOTween's Tween, Tweener and Sequence: tweens advance every frame (EngineHost.Updating)
// in scaled time, with eases, loops (Restart, Yoyo), OnComplete and Kill; a Sequence drives its tweens on one timeline.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Advances each playing tween outside a Sequence by Time.deltaTime per frame, eases its
    /// progress into its setter, and drops it once killed, complete or its Unity target is
    /// destroyed; a Sequence takes its tweens off that list and moves them along its own timeline.
    /// Unlike DOTween, LoopType has no Incremental, RotateMode offers only Fast, and the getter and
    /// setter delegates live in DG.Tweening rather than DG.Tweening.Core.
    /// </summary>
    public delegate void TweenCallback();
    public delegate T DOGetter<T>();
    public delegate void DOSetter<T>(T pNewValue);

    public enum LoopType { Restart, Yoyo }
    public enum RotateMode { Fast }

    public abstract class Tween
    {
        internal float duration, elapsed;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onComplete;
        internal bool playing = true, killed, complete;
        internal Sequence owner;

        // Whole length over all loops (infinite loops: never ends).
        internal float FullDuration { get { return loops < 0 ? float.PositiveInfinity : duration * loops; } }

        // Moves the tween to the given time on its own timeline; fires OnComplete when it reaches the end.
        internal void Goto(float time)
        {
            if (killed || complete)
                return;
            elapsed = Math.Min(time, FullDuration);
            float t;
            if (duration <= 0f)
                t = 1f;
            else
            {
                int loop = (int)(elapsed / duration);
                float inLoop = elapsed - loop * duration;
                if (loop >= loops && loops >= 0)
                {
                    loop = loops - 1;
                    inLoop = duration;
                }
                t = inLoop / duration;
                if (loopType == LoopType.Yoyo && loop % 2 == 1)
                    t = 1f - t;
            }
            if (!Apply(Eases.Evaluate(ease, t)))
            {
                killed = true;
                return;
            }
            if (elapsed >= FullDuration)
            {
                complete = true;
                if (onComplete != null)
                    onComplete();
            }
        }

        // Sets the values for the eased progress; false when the target is gone.
        internal abstract bool Apply(float eased);
    }

    public abstract class Tweener : Tween { }

    internal sealed class Tweener<T> : Tweener
    {
        readonly DOGetter<T> getter;
        readonly DOSetter<T> setter;
        readonly Func<T, T, float, T> lerp;
        readonly T end;
        readonly UnityEngine.Object target;
        bool started;
        T start;

        internal Tweener(DOGetter<T> getter, DOSetter<T> setter, T end, float duration, Func<T, T, float, T> lerp, UnityEngine.Object target)
        {
            this.getter = getter;
            this.setter = setter;
            this.end = end;
            this.duration = duration;
            this.lerp = lerp;
            this.target = target;
            DOTween.Add(this);
        }

        internal override bool Apply(float eased)
        {
            if ((object)target != null && !target)
                return false;
            if (!started)
            {
                started = true;
                start = getter();
            }
            setter(lerp(start, end, eased));
            return true;
        }
    }

    public sealed class Sequence : Tween
    {
        readonly List<KeyValuePair<float, Tween>> items = new List<KeyValuePair<float, Tween>>();

        internal Sequence()
        {
            ease = Ease.Linear;
            DOTween.Add(this);
        }

        internal void Insert(float at, Tween t)
        {
            DOTween.Remove(t);
            t.owner = this;
            items.Add(new KeyValuePair<float, Tween>(at, t));
            duration = Math.Max(duration, at + t.FullDuration);
        }

        internal override bool Apply(float eased)
        {
            float time = eased * duration;
            foreach (KeyValuePair<float, Tween> i in items.ToArray())
                if (time >= i.Key)
                    i.Value.Goto(time - i.Key);
            return true;
        }
    }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();

        static DOTween()
        {
            EngineHost.Updating += Update;
            EngineHost.Resetting += tweens.Clear;
        }

        internal static void Add(Tween t) { tweens.Add(t); }
        internal static void Remove(Tween t) { tweens.Remove(t); }

        static void Update()
        {
            foreach (Tween t in tweens.ToArray())
            {
                if (t.playing && !t.killed)
                    t.Goto(t.elapsed + Time.deltaTime);
                if (t.killed || t.complete)
                    tweens.Remove(t);
            }
        }

        public static Sequence Sequence() { return new Sequence(); }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return new Tweener<float>(getter, setter, endValue, duration, (a, b, t) => a + (b - a) * t, null);
        }

        public static Tweener To(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration)
        {
            return new Tweener<Vector2>(getter, setter, endValue, duration, (a, b, t) => a + (b - a) * t, null);
        }

        internal static Tweener To<T>(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, Func<T, T, float, T> lerp, UnityEngine.Object target)
        {
            return new Tweener<T>(getter, setter, endValue, duration, lerp, target);
        }
    }
}
