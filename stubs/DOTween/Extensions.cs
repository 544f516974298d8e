// Stand-in for DOTween (Demigiant): the static entry point and the extension methods the game calls.
// Written from the game's calls, not from DOTween's source.
using System;
using UnityEngine;
using DG.Tweening.Core;

namespace DG.Tweening
{
    public static class DOTween
    {
        /// <summary>An empty sequence; it plays at once (completing empty) unless paused or filled first.</summary>
        public static Sequence Sequence() => new Sequence();
    }

    /// <summary>Transform shortcuts. Each tween starts from the value the property has when it starts playing.</summary>
    public static class ShortcutExtensions
    {
        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration) =>
            new Tweener(target, duration, () => target.localPosition, v => target.localPosition = v,
                (s, e) => s + (endValue - s) * e);

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration) =>
            new Tweener(target, duration, () => target.localPosition,
                v => { Vector3 p = target.localPosition; p.y = v.y; target.localPosition = p; },
                (s, e) => new Vector3(s.x, s.y + (endValue - s.y) * e, s.z));

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            Vector3 end = new Vector3(endValue, endValue, endValue);
            return new Tweener(target, duration, () => target.localScale, v => target.localScale = v,
                (s, e) => s + (end - s) * e);
        }

        /// <summary>Shakes the local position through vibrato-per-second random points within `strength`,
        /// each turning about 180 degrees (give or take `randomness`) from the last, then back to the start.</summary>
        public static Tweener DOShakePosition(this Transform target, float duration, float strength = 1f, int vibrato = 10,
            float randomness = 90f, bool snapping = false, bool fadeOut = true)
        {
            int n = Math.Max(2, (int)(vibrato * duration)); // segments; points[0] and points[n] are the start
            Vector3[] points = new Vector3[n + 1];
            const float rad = (float)(Math.PI / 180.0);
            float angle = UnityEngine.Random.Range(0f, 360f);
            for (int i = 1; i < n; i++)
            {
                if (i > 1) angle += 180f + UnityEngine.Random.Range(-randomness, randomness);
                float tilt = UnityEngine.Random.Range(-randomness, randomness) * rad; // out of the XY plane
                float a = angle * rad;
                float size = fadeOut ? strength * (n - i) / (n - 1) : strength;
                points[i] = new Vector3((float)(Math.Cos(a) * Math.Cos(tilt)), (float)Math.Sin(a),
                    (float)(Math.Cos(a) * Math.Sin(tilt))) * size;
            }
            Tweener t = new Tweener(target, duration, () => target.localPosition, v => target.localPosition = v, (s, e) =>
            {
                float f = Math.Clamp(e, 0f, 1f) * n;
                int i = Math.Min((int)f, n - 1);
                Vector3 v = s + points[i] + (points[i + 1] - points[i]) * (f - i);
                return snapping ? new Vector3(MathF.Round(v.x), MathF.Round(v.y), MathF.Round(v.z)) : v;
            });
            t.ease = Ease.Linear;
            return t;
        }

        /// <summary>Plays forward every top-level tween whose target is `target`; returns how many were played.</summary>
        public static int DOPlayForward(this Component target) => ForTarget(target, TweenExtensions.PlayForward);

        /// <summary>Plays backward every top-level tween whose target is `target`; returns how many were played.</summary>
        public static int DOPlayBackwards(this Component target) => ForTarget(target, TweenExtensions.PlayBackwards);

        static int ForTarget(Component target, Func<Tween, bool> action)
        {
            int count = 0;
            foreach (Tween t in TweenDriver.Active.ToArray())
                if (ReferenceEquals(t.target, target) && !t.killed && action(t)) count++;
            return count;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion) where T : Tween
        {
            t.autoKill = autoKillOnCompletion;
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        /// <summary>Moves the tween into the sequence, after everything already there; the sequence drives it from now on.</summary>
        public static Sequence Append(this Sequence s, Tween t)
        {
            if (t == null || t.killed || t.sequence != null || t == s) return s;
            TweenDriver.Remove(t);
            t.sequence = s;
            s.Add(t, t.duration, false);
            return s;
        }

        public static Sequence AppendInterval(this Sequence s, float interval)
        {
            s.duration += interval;
            return s;
        }

        public static Sequence AppendCallback(this Sequence s, TweenCallback callback)
        {
            s.Add(new SequenceCallback { callback = callback }, 0f, false);
            return s;
        }

        public static Sequence PrependCallback(this Sequence s, TweenCallback callback)
        {
            s.Add(new SequenceCallback { callback = callback }, 0f, true);
            return s;
        }
    }

    public static class TweenExtensions
    {
        public static void Kill(this Tween t) => t.Kill();

        public static T Pause<T>(this T t) where T : Tween
        {
            if (t.sequence == null) t.isPlaying = false;
            return t;
        }

        /// <summary>Rewinds to the start values captured when the tween first played, then plays from 0.
        /// There are no delays here, so `includeDelay` changes nothing.</summary>
        public static void Restart(this Tween t, bool includeDelay = true)
        {
            if (t.killed || t.sequence != null) return;
            t.isBackwards = false;
            t.Rewind();
            t.isPlaying = true;
        }

        internal static bool PlayForward(Tween t)
        {
            if (!t.isBackwards) return t.Play();
            t.isBackwards = false;
            t.Play();
            return true;
        }

        internal static bool PlayBackwards(Tween t)
        {
            if (t.position <= 0f) { t.isPlaying = false; return false; }
            if (t.isBackwards) return t.Play();
            t.isBackwards = true;
            t.Play();
            return true;
        }
    }
}
