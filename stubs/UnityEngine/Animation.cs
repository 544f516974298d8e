// A stand-in for the Unity engine's legacy Animation and AnimationCurve, written from the game's calls: clips
// carry only a length and events; playing a clip advances its time by deltaTime x speed and sends each event
// it passes as a message to the object. No poses are sampled.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum AnimationCullingType { AlwaysAnimate, BasedOnRenderers }
    public enum WrapMode { Default = 0, Once = 1, Loop = 2 }

    public class AnimationEvent
    {
        public float time;
        public string functionName;
        public float floatParameter;
    }

    public class AnimationClip : Object
    {
        public float length;
        public WrapMode wrapMode;
        public List<AnimationEvent> events = new List<AnimationEvent>();
        public void AddEvent(AnimationEvent evt) { events.Add(evt); }
    }

    public class AnimationState
    {
        public string name;
        public float speed = 1f, time;
        public float length { get { return clip.length; } }
        internal AnimationClip clip;
        internal WrapMode wrapMode;
        internal bool enabled;                     // playing
        internal bool fresh;                       // just started: an event at the current time still fires
        internal int plays;
    }

    public class Animation : Behaviour
    {
        public AnimationCullingType cullingType;

        // The states live in a holder that knows its component, so a clone made by Instantiate (which copies
        // fields) gets states of its own on first use instead of sharing the original's.
        sealed class Holder { public Animation owner; public List<AnimationState> list = new List<AnimationState>(); }
        Holder holder;

        List<AnimationState> States
        {
            get
            {
                if (holder == null || !ReferenceEquals(holder.owner, this))
                {
                    var h = new Holder { owner = this };
                    if (holder != null)
                        foreach (AnimationState s in holder.list)
                            h.list.Add(new AnimationState { name = s.name, clip = s.clip, speed = s.speed, time = s.time, enabled = s.enabled, wrapMode = s.wrapMode, fresh = s.fresh });
                    holder = h;
                }
                return holder.list;
            }
        }

        public void AddClip(AnimationClip clip, string name)
        {
            List<AnimationState> list = States;
            list.RemoveAll(s => s.name == name);
            list.Add(new AnimationState { name = name, clip = clip, wrapMode = clip.wrapMode });
        }

        public AnimationState this[string name] { get { return States.Find(s => s.name == name); } }

        // As in Unity, a clip that is already playing goes on; otherwise it starts from 0. Other clips stop.
        public bool Play(string name)
        {
            AnimationState state = this[name];
            if (state == null) return false;
            foreach (AnimationState s in States)
                if (s != state) { s.enabled = false; s.time = 0f; }
            if (!state.enabled)
            {
                state.enabled = true; state.time = 0f; state.fresh = true; state.plays++;
            }
            return true;
        }

        // No blending here: a cross-fade switches at once.
        public void CrossFade(string name) { Play(name); }

        internal static void Tick(float dt)
        {
            foreach (Animation a in SceneQuery.Components<Animation>())
                if (a != null && a.enabled && a.gameObject.activeInHierarchy) a.Advance(dt);
        }

        void Advance(float dt)
        {
            foreach (AnimationState s in States.ToArray())
            {
                if (!s.enabled) continue;
                float len = s.length, prev = s.time, now = prev + dt * s.speed;
                bool loop = s.wrapMode == WrapMode.Loop && len > 0f, fresh = s.fresh;
                int plays = s.plays;
                s.fresh = false;
                var due = new List<AnimationEvent>();
                if (!loop)
                {
                    now = MathF.Min(now, len);
                    Collect(s.clip, prev, now, fresh, due);
                }
                else if (now < len) Collect(s.clip, prev, now, fresh, due);
                else
                {
                    Collect(s.clip, prev, len, fresh, due);
                    now %= len;
                    Collect(s.clip, 0f, now, true, due);
                }
                s.time = now;
                foreach (AnimationEvent e in due)
                {
                    if (!s.enabled || s.plays != plays || !gameObject.activeInHierarchy) break;
                    gameObject.SendMessage(e.functionName, e.floatParameter);
                }
                if (!loop && s.enabled && s.plays == plays && now >= len) { s.enabled = false; s.time = 0f; }
            }
        }

        // Events whose time lies in (from, to], or [from, to] when the clip has just started.
        static void Collect(AnimationClip clip, float from, float to, bool inclusive, List<AnimationEvent> due)
        {
            var found = new List<AnimationEvent>();
            foreach (AnimationEvent e in clip.events)
                if ((inclusive ? e.time >= from : e.time > from) && e.time <= to) found.Add(e);
            found.Sort((a, b) => a.time.CompareTo(b.time));
            due.AddRange(found);
        }
    }

    public struct Keyframe
    {
        public float time, value;
        public Keyframe(float time, float value) { this.time = time; this.value = value; }
    }

    // Evaluate interpolates linearly between keys and holds the end values outside them.
    [Serializable]
    public class AnimationCurve
    {
        public Keyframe[] keys;
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys ?? new Keyframe[0]; }

        public float Evaluate(float time)
        {
            if (keys.Length == 0) return 0f;
            if (time <= keys[0].time) return keys[0].value;
            for (int i = 1; i < keys.Length; i++)
            {
                Keyframe a = keys[i - 1], b = keys[i];
                if (time <= b.time)
                    return b.time > a.time ? a.value + (b.value - a.value) * (time - a.time) / (b.time - a.time) : b.value;
            }
            return keys[keys.Length - 1].value;
        }
    }
}
