// Stand-in for DOTween: linear tweens of transforms and cameras on scaled time, with delays, loops,
// ids and callbacks. Eases are taken but not shaped.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public enum Ease { Unset, Linear, InOutSine, OutQuad, InOutQuint, OutBounce, OutExpo }
    public enum LoopType { Restart, Yoyo, Incremental }
    public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }

    public class Tween
    {
        internal UnityEngine.Object target;
        internal Func<Vector3> get;
        internal Action<Vector3> set;
        internal Func<Vector3, Vector3> changeFrom;
        internal Vector3 end;
        internal bool hold;
        float duration, delay, delayLeft, position;
        Vector3 origin, start, change;
        int loops = 1, done;
        LoopType loopType;
        bool relative, started, backward, paused, autoKill = true;
        internal bool killed, finished;
        TweenCallback onComplete;
        internal object id;

        internal Tween(UnityEngine.Object target, float duration, Func<Vector3> get, Action<Vector3> set, Vector3 end)
        {
            this.target = target;
            this.duration = duration;
            this.get = get;
            this.set = set;
            this.end = end;
            changeFrom = s => end - s;
            DOTween.tweens.Add(this);
        }

        public Tween SetLoops(int loops, LoopType loopType = LoopType.Restart) { this.loops = loops; this.loopType = loopType; return this; }
        /// <summary>
        /// The ease is ignored in this stub, so every tween here runs linearly, unlike DOTween,
        /// which shapes progress by the ease and uses OutQuad when none is set.
        /// </summary>
        public Tween SetEase(Ease ease) { return this; }
        public Tween SetDelay(float delay) { this.delay = delayLeft = delay; return this; }
        public Tween SetRelative(bool isRelative = true) { relative = isRelative; return this; }
        public Tween SetId(object id) { this.id = id; return this; }
        public Tween SetAutoKill(bool autoKill) { this.autoKill = autoKill; return this; }
        public Tween OnComplete(TweenCallback action) { onComplete = action; return this; }
        public void Pause() { paused = true; }
        public void Kill(bool complete = false)
        {
            if (complete && !killed && started) set(start + change);
            killed = true;
        }

        public void Restart(bool includeDelay = true)
        {
            if (started) set(origin);
            start = origin;
            position = 0;
            done = 0;
            backward = finished = paused = false;
            delayLeft = includeDelay ? delay : 0;
        }

        internal void Step(float dt)
        {
            if (!target) killed = true;
            if (killed || paused || finished) return;
            if (delayLeft > 0)
            {
                delayLeft -= dt;
                if (delayLeft > 0) return;
                dt = -delayLeft;
                delayLeft = 0;
            }
            if (!started)
            {
                started = true;
                origin = start = get();
                change = relative ? end : changeFrom(start);
            }
            position += dt;
            while (position >= duration)
            {
                done++;
                if (loops >= 0 && done >= Math.Max(loops, 1) || duration <= 0)
                {
                    Apply(1);
                    finished = true;
                    killed = autoKill;
                    if (onComplete != null) onComplete();
                    return;
                }
                position -= duration;
                if (loopType == LoopType.Yoyo) backward = !backward;
                else if (loopType == LoopType.Incremental) start += change;
            }
            Apply(position / duration);
        }

        void Apply(float f)
        {
            if (hold) { set(start); return; }
            set(start + change * (backward ? 1 - f : f));
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> tweens = new List<Tween>();

        internal static void Step(float dt)
        {
            foreach (Tween t in tweens.ToList()) t.Step(dt);
            tweens.RemoveAll(t => t.killed);
        }

        public static List<Tween> TweensById(object id) { return tweens.Where(t => !t.killed && Equals(t.id, id)).ToList(); }

        public static int KillAll(bool complete = false)
        {
            foreach (Tween t in tweens) t.Kill(complete);
            return tweens.Count;
        }
    }

    public static class ShortcutExtensions
    {
        static Tween Axis(Transform t, int axis, float to, float duration)
        {
            Vector3 end = t.localPosition;
            end[axis] = to;
            Tween tween = new Tween(t, duration, () => t.localPosition, v => { Vector3 p = t.localPosition; p[axis] = v[axis]; t.localPosition = p; }, end);
            tween.changeFrom = s => { Vector3 c = Vector3.zero; c[axis] = to - s[axis]; return c; };
            return tween;
        }

        /// <summary>
        /// Snapping is ignored in this stub, unlike DOTween, which rounds the values to whole
        /// numbers when it is true.
        /// </summary>
        public static Tween DOLocalMove(this Transform t, Vector3 to, float duration, bool snapping = false) { return new Tween(t, duration, () => t.localPosition, v => t.localPosition = v, to); }
        public static Tween DOLocalMoveX(this Transform t, float to, float duration, bool snapping = false) { return Axis(t, 0, to, duration); }
        public static Tween DOLocalMoveY(this Transform t, float to, float duration, bool snapping = false) { return Axis(t, 1, to, duration); }
        public static Tween DOLocalMoveZ(this Transform t, float to, float duration, bool snapping = false) { return Axis(t, 2, to, duration); }
        public static Tween DOScale(this Transform t, Vector3 to, float duration) { return new Tween(t, duration, () => t.localScale, v => t.localScale = v, to); }

        public static Tween DOScaleX(this Transform t, float to, float duration)
        {
            Tween tween = new Tween(t, duration, () => t.localScale, v => t.localScale = new Vector3(v.x, t.localScale.y, t.localScale.z), Vector3.zero);
            tween.changeFrom = s => new Vector3(to - s.x, 0, 0);
            return tween;
        }

        /// <summary>Fast takes the shorter way round each axis; the axis-add modes add the angles to the start.</summary>
        public static Tween DOLocalRotate(this Transform t, Vector3 to, float duration, RotateMode mode = RotateMode.Fast)
        {
            Tween tween = new Tween(t, duration, () => t.localEulerAngles, v => t.localEulerAngles = v, to);
            if (mode == RotateMode.LocalAxisAdd || mode == RotateMode.WorldAxisAdd) tween.changeFrom = s => to;
            else tween.changeFrom = s => new Vector3(Mathf.DeltaAngle(s.x, to.x), Mathf.DeltaAngle(s.y, to.y), Mathf.DeltaAngle(s.z, to.z));
            return tween;
        }

        public static Tween DOShakePosition(this Transform t, float duration, float strength = 1, int vibrato = 10, float randomness = 90, bool snapping = false)
        {
            // For its whole duration this tween only holds the position it started from. DOTween
            // shakes the position instead; strength, vibrato and randomness are ignored here.
            return new Tween(t, duration, () => t.localPosition, v => t.localPosition = v, t.localPosition) { hold = true };
        }

        public static Tween DOPunchRotation(this Transform t, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1)
        {
            // This tween only holds the starting angles, where DOTween swings the rotation by the
            // punch and springs back; punch, vibrato and elasticity are ignored here.
            return new Tween(t, duration, () => t.localEulerAngles, v => t.localEulerAngles = v, t.localEulerAngles) { hold = true };
        }

        public static Tween DOOrthoSize(this Camera c, float to, float duration)
        {
            return new Tween(c, duration, () => new Vector3(c.orthographicSize, 0, 0), v => c.orthographicSize = v.x, new Vector3(to, 0, 0));
        }

        public static int DOKill(this Transform t, bool complete = false)
        {
            List<Tween> mine = DOTween.tweens.Where(x => x.target == t && !x.killed).ToList();
            foreach (Tween x in mine) x.Kill(complete);
            return mine.Count;
        }
    }
}
