// Stand-in for DOTween (Demigiant): the tween types and the frame driver.
// Written from the game's calls, not from DOTween's source.
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening.Core;

namespace DG.Tweening.Core
{
    /// <summary>Anything that can sit in a Sequence: a tween or a callback.</summary>
    public abstract class SequenceItem
    {
        internal float startTime; // inside the owning sequence
    }

    internal sealed class SequenceCallback : SequenceItem
    {
        internal TweenCallback callback;
    }

    /// <summary>Holds the top-level tweens and advances them once per engine frame by scaled time.</summary>
    internal static class TweenDriver
    {
        internal static readonly List<Tween> Active = new List<Tween>();

        static TweenDriver() { Engine.AfterUpdate += Update; }

        internal static void Add(Tween t) { Active.Add(t); }
        internal static void Remove(Tween t) { Active.Remove(t); }

        static void Update()
        {
            float dt = Time.deltaTime;
            // A snapshot: callbacks may create, append or kill tweens; new ones start next frame.
            foreach (Tween t in Active.ToArray())
            {
                if (t.killed || t.sequence != null) continue;
                if (t.TargetGone) { t.Kill(); continue; }
                if (t.isPlaying) t.Advance(dt);
            }
        }
    }
}

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease { Linear, OutQuad, InBack, OutBack, OutBounce }

    public abstract class Tween : SequenceItem
    {
        internal float duration, position;
        internal bool isPlaying = true, isBackwards, isComplete, autoKill = true, killed;
        internal Ease ease = Ease.OutQuad; // DOTween's default ease for tweeners
        internal Sequence sequence;        // owner, once appended
        internal Component target;         // what DOPlayForward/DOPlayBackwards look for
        internal TweenCallback onComplete;

        internal Tween() { TweenDriver.Add(this); }

        internal virtual bool TargetGone => false;
        internal abstract void Goto(float to); // move the playhead to `to` and apply the values there
        internal abstract void Rewind();       // back to the captured start values, position 0

        internal void Advance(float dt)
        {
            const float eps = 1e-5f; // summed float frame times land a hair short of the ends
            if (isBackwards)
            {
                float back = position - dt;
                Goto(back < eps ? 0f : back);
                isComplete = false;
                if (position <= 0f) isPlaying = false; // rewound: stays, paused
                return;
            }
            float to = position + dt;
            Goto(to > duration - eps ? duration : to);
            if (!killed && isPlaying && position >= duration) Complete();
        }

        void Complete()
        {
            isComplete = true;
            isPlaying = false;
            onComplete?.Invoke();
            if (autoKill && !isPlaying) Kill();
        }

        internal void Kill()
        {
            killed = true;
            TweenDriver.Remove(this);
        }

        internal bool Play()
        {
            if (isPlaying || killed || (isBackwards ? position <= 0f : isComplete)) return false;
            isPlaying = true;
            return true;
        }

        internal static float Evaluate(Ease ease, float t)
        {
            const float s = 1.70158f; // back overshoot
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InBack: return t * t * ((s + 1f) * t - s);
                case Ease.OutBack: t -= 1f; return t * t * ((s + 1f) * t + s) + 1f;
                case Ease.OutBounce:
                    if (t < 1f / 2.75f) return 7.5625f * t * t;
                    if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
                    if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
                    t -= 2.625f / 2.75f; return 7.5625f * t * t + 0.984375f;
                default: return -t * (t - 2f); // OutQuad
            }
        }
    }

    /// <summary>Tweens one Vector3 property of a transform from the value it has when the tween starts.</summary>
    public class Tweener : Tween
    {
        readonly Transform transform;
        readonly Func<Vector3> getter;
        readonly Action<Vector3> setter;
        readonly Func<Vector3, float, Vector3> valueAt; // (start value, eased fraction) -> value
        bool started;
        Vector3 startValue;

        internal Tweener(Transform target, float duration, Func<Vector3> getter, Action<Vector3> setter,
            Func<Vector3, float, Vector3> valueAt)
        {
            transform = target;
            this.target = target;
            this.duration = duration;
            this.getter = getter;
            this.setter = setter;
            this.valueAt = valueAt;
        }

        internal override bool TargetGone => transform == null;

        internal override void Goto(float to)
        {
            if (!started) { started = true; startValue = getter(); }
            position = to;
            setter(valueAt(startValue, Evaluate(ease, duration > 0f ? to / duration : 1f)));
        }

        internal override void Rewind()
        {
            if (started && !TargetGone) Goto(0f);
            position = 0f;
            isComplete = false;
        }
    }

    /// <summary>Tweens and callbacks laid out on one timeline, driven by the sequence's own time.</summary>
    public sealed class Sequence : Tween
    {
        internal readonly List<SequenceItem> items = new List<SequenceItem>();
        int generation; // bumped on rewind, so a callback that restarts the sequence ends the current step

        internal Sequence() { ease = Ease.Linear; }

        // Dropped once every tween in it has lost its target (e.g. its scene was unloaded).
        internal override bool TargetGone
        {
            get
            {
                bool any = false;
                foreach (SequenceItem item in items)
                    if (item is Tween t) { if (!t.TargetGone) return false; any = true; }
                return any;
            }
        }

        internal override void Goto(float to)
        {
            float from = position;
            position = to;
            if (to <= from) return; // nothing plays a sequence backwards; it only ever runs forward
            int gen = generation;
            foreach (SequenceItem item in items.ToArray())
            {
                float s = item.startTime;
                if (item is SequenceCallback cb)
                {
                    if (s <= to && (from < s || (from == 0f && s == 0f)))
                    {
                        cb.callback?.Invoke();
                        if (gen != generation || killed) return;
                    }
                }
                else if (item is Tween t && to >= s && (from < s + t.duration || from == s) && !t.TargetGone)
                {
                    t.Goto(Math.Min(to - s, t.duration));
                    if (t.position >= t.duration && !t.isComplete)
                    {
                        t.isComplete = true;
                        t.onComplete?.Invoke();
                    }
                }
            }
        }

        internal override void Rewind()
        {
            generation++;
            for (int i = items.Count - 1; i >= 0; i--)
                if (items[i] is Tween t) t.Rewind();
            position = 0f;
            isComplete = false;
        }

        internal void Add(SequenceItem item, float length, bool prepend)
        {
            if (prepend)
            {
                foreach (SequenceItem other in items) other.startTime += length;
                item.startTime = 0f;
                items.Insert(0, item);
            }
            else
            {
                item.startTime = duration;
                items.Add(item);
            }
            duration += length;
        }
    }
}
