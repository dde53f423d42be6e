// Working replacement for FairyGUI's Transition: a timeline of a component, advanced by the frame loop
// in real time; its keyframes set a child's xy, size, scale, alpha, rotation or visible when reached
// (played backwards they put back what they changed), hooks run at their labels, and it completes
// after its duration.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace FairyGUI
{
    public class Transition
    {
        internal class Item
        {
            public float time;
            public string label, target, prop;
            public float[] value;
            public float[] previous;
        }

        private static readonly List<Transition> playing = new List<Transition>();
        public int autoPlayRepeat = 1;
        internal string name;
        internal float duration;
        internal readonly Dictionary<string, float> labels = new Dictionary<string, float>();
        internal readonly List<Item> items = new List<Item>();
        private readonly Dictionary<string, TransitionHook> hooks = new Dictionary<string, TransitionHook>();
        private readonly GComponent owner;
        private PlayCompleteCallback onComplete;
        private bool reversed;
        private int times;
        private float delay, elapsed;

        internal Transition(GComponent owner, string name, float duration)
        {
            this.owner = owner;
            this.name = name;
            this.duration = duration;
        }

        internal bool isPlaying { get { return playing.Contains(this); } }

        public bool autoPlay
        {
            set
            {
                if (value && !isPlaying)
                    Play(autoPlayRepeat, 0, null);
            }
        }

        public void Play() { Play(1, 0, null); }

        public void Play(PlayCompleteCallback onComplete) { Play(1, 0, onComplete); }

        /// <summary>
        /// Each play runs the timeline the given number of times. With times -1 it stops after the
        /// first pass, because --times gives -2, which is at most 0, so Stop(false, true) runs.
        /// FairyGUI instead treats -1 as looping until stopped.
        /// </summary>
        public void Play(int times, float delay, PlayCompleteCallback onComplete) { Start(times, delay, onComplete, false); }

        public void PlayReverse() { Start(1, 0, null, true); }

        public void PlayReverse(PlayCompleteCallback onComplete) { Start(1, 0, onComplete, true); }

        public void Stop() { Stop(true, false); }

        // setToComplete applies what is left of the timeline; processCallback calls the completion.
        public void Stop(bool setToComplete, bool processCallback)
        {
            if (!playing.Remove(this))
                return;
            if (setToComplete)
                Seek(elapsed, duration + 1, false);
            PlayCompleteCallback callback = onComplete;
            onComplete = null;
            if (processCallback && callback != null)
                callback();
        }

        public void SetHook(string label, TransitionHook callback)
        {
            hooks[label] = callback;
        }

        // Gives the keyframe with this label new values (numbers, or a bool for visible).
        public void SetValue(string label, params object[] aParams)
        {
            Item item = items.Find(i => i.label == label);
            if (item == null)
                throw new ArgumentException("Transition " + name + " has no label " + label);
            item.value = Array.ConvertAll(aParams, p => Convert.ToSingle(p));
        }

        private void Start(int times, float delay, PlayCompleteCallback onComplete, bool reverse)
        {
            Stop(true, true);
            this.times = times;
            this.delay = delay;
            this.onComplete = onComplete;
            reversed = reverse;
            elapsed = 0;
            playing.Add(this);
        }

        internal static void UpdateAll(float dt)
        {
            foreach (Transition t in playing.ToArray())
            {
                if (t.isPlaying)
                    t.Advance(dt);
            }
        }

        private void Advance(float dt)
        {
            if (delay > 0)
            {
                delay -= dt;
                if (delay > 0)
                    return;
                dt = -delay;
            }
            float from = elapsed;
            elapsed += dt;
            while (Seek(from, Mathf.Min(elapsed, duration), true) && elapsed >= duration)
            {
                if (times != int.MaxValue && --times <= 0)
                {
                    Stop(false, true);
                    return;
                }
                elapsed -= duration;
                from = 0;
                if (duration <= 0)
                    return;
            }
        }

        // Runs the keyframes (and hooks) between two play times (reversed: mirrored); true when still playing.
        private bool Seek(float from, float to, bool runHooks)
        {
            foreach (Item item in reversed ? Reversed(items) : items)
            {
                float at = reversed ? duration - item.time : item.time;
                if ((at > from || (from == 0 && at == 0)) && at <= to)
                    Apply(item);
            }
            foreach (KeyValuePair<string, float> label in labels)
            {
                float at = reversed ? duration - label.Value : label.Value;
                TransitionHook hook;
                if (runHooks && (at > from || (from == 0 && at == 0)) && at <= to && hooks.TryGetValue(label.Key, out hook))
                    hook();
            }
            return isPlaying;
        }

        private static IEnumerable<Item> Reversed(List<Item> list)
        {
            for (int i = list.Count - 1; i >= 0; i--)
                yield return list[i];
        }

        /// <summary>
        /// This stub has no tweens: when a keyframe's time is reached, its target jumps straight to
        /// the new value. In FairyGUI, a keyframe marked as a tween eases the property toward its
        /// value over time.
        /// </summary>
        private void Apply(Item item)
        {
            if (item.prop == null)
                return;
            GObject target = string.IsNullOrEmpty(item.target) ? owner : owner.GetChild(item.target);
            if (target == null)
                return;
            if (reversed)
            {
                if (item.previous != null)
                    Set(target, item.prop, item.previous);
                return;
            }
            item.previous = Get(target, item.prop);
            Set(target, item.prop, item.value);
        }

        private static float[] Get(GObject g, string prop)
        {
            switch (prop)
            {
                case "xy": return new float[] { g.x, g.y };
                case "size": return new float[] { g.width, g.height };
                case "scale": return new float[] { g.scale.x, g.scale.y };
                case "alpha": return new float[] { g.alpha };
                case "rotation": return new float[] { g.rotation };
                default: return new float[] { g.visible ? 1 : 0 };
            }
        }

        private static void Set(GObject g, string prop, float[] v)
        {
            switch (prop)
            {
                case "xy": g.SetXY(v[0], v[1]); break;
                case "size": g.SetSize(v[0], v[1]); break;
                case "scale": g.SetScale(v[0], v[1]); break;
                case "alpha": g.alpha = v[0]; break;
                case "rotation": g.rotation = v[0]; break;
                default: g.visible = v[0] != 0; break;
            }
        }

        internal static void Clear()
        {
            playing.Clear();
        }
    }
}
