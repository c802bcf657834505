// Stand-in for DOTween (DG.Tweening): tweens on a Transform that the engine stand-in advances every
// frame. A path starts where the transform stands and runs through its waypoints on straight
// segments; with SetSpeedBased the duration is a speed in units a second. Options, look-at and
// path types are taken and ignored.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening {
    public enum PathType { Linear, CatmullRom }
    public enum PathMode { Full3D, TopDown2D, Sidescroller2D }
    public enum AxisConstraint { None, X, Y, Z }
    public enum Ease { Linear, InOutSine }
    public enum LoopType { Restart, Yoyo }
    public enum RotateMode { Fast }
    public delegate void TweenCallback();

    public class Tween {
        internal Transform target;
        internal float duration, length, elapsed;
        internal Action<float> apply;
        bool speedBased, started;
        Ease ease;
        int loops = 1;
        LoopType loopType;
        TweenCallback onComplete;

        public Tween SetOptions(bool closePath, AxisConstraint lockPosition, AxisConstraint lockRotation) { return this; }
        public Tween SetLookAt(float lookAhead, Vector3 forwardDirection, Vector3 up) { return this; }
        public Tween SetEase(Ease e) { ease = e; return this; }
        public Tween SetSpeedBased() { speedBased = true; return this; }
        public Tween SetLoops(int count, LoopType type) { loops = count; loopType = type; return this; }
        public Tween OnComplete(TweenCallback action) { onComplete = action; return this; }

        // Moves the target on by dt; false once the tween has completed or its target is gone.
        internal bool Step(float dt) {
            if (!target) return false;
            if (!started) {
                started = true;
                if (speedBased) duration = length / duration;
            }
            elapsed += dt;
            float cycles = duration > 0 ? elapsed / duration : float.MaxValue;
            bool yoyo = loopType == LoopType.Yoyo;
            if (loops > 0 && cycles >= loops) {
                apply(yoyo && loops % 2 == 0 ? 0 : 1);
                onComplete?.Invoke();
                return false;
            }
            int n = (int)cycles;
            float t = cycles - n;
            t = yoyo && n % 2 == 1 ? 1 - t : t;
            apply(ease == Ease.InOutSine ? (1 - Mathf.Sin(Mathf.PI * (t + 0.5f))) / 2 : t);
            return true;
        }
    }

    public static class ShortcutExtensions {
        internal static readonly List<Tween> tweens = new List<Tween>();

        internal static void Tick(float dt) {
            foreach (Tween t in tweens.ToArray()) {
                bool alive = false;
                Engine.Guard(() => alive = t.Step(dt));
                if (!alive) tweens.Remove(t);
            }
        }

        static Tween Add(Transform target, float duration, float length, Action<float> apply) {
            Tween t = new Tween { target = target, duration = duration, length = length, apply = apply };
            tweens.Add(t);
            return t;
        }

        public static Tween DOPath(this Transform target, Vector3[] path, float duration, PathType pathType, PathMode pathMode, int resolution) {
            Vector3[] points = new[] { target.position }.Concat(path).ToArray();
            float[] at = new float[points.Length];
            for (int i = 1; i < points.Length; i++) at[i] = at[i - 1] + Vector3.Distance(points[i - 1], points[i]);
            float total = at[points.Length - 1];
            return Add(target, duration, total, t => {
                int i = 1;
                while (i < points.Length - 1 && at[i] < t * total) i++;
                float span = at[i] - at[i - 1];
                target.position = Vector3.Lerp(points[i - 1], points[i], span > 0 ? (t * total - at[i - 1]) / span : 1);
            });
        }

        public static Tween DOMove(this Transform target, Vector3 endValue, float duration, bool snapping) {
            Vector3 start = target.position;
            return Add(target, duration, Vector3.Distance(start, endValue), t => target.position = Vector3.Lerp(start, endValue, t));
        }

        public static Tween DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode) {
            Vector3 start = target.rotation.eulerAngles;
            return Add(target, duration, 0, t => target.rotation = Quaternion.Euler(Vector3.Lerp(start, endValue, t)));
        }

        public static Tween DOShakePosition(this Transform target, float duration, float strength, int vibrato, float randomness, bool snapping, bool fadeOut) {
            Vector3 start = target.position;
            return Add(target, duration, 0, t => target.position = t >= 1 ? start
                : start + new Vector3(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f)) * (strength * (fadeOut ? 1 - t : 1)));
        }

        public static Tween DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato, float elasticity) {
            Vector3 start = target.localScale;
            return Add(target, duration, 0, t => target.localScale = t >= 1 ? start : start + punch * Mathf.Sin(Mathf.PI * t));
        }

        public static void DOKill(this Transform target) { tweens.RemoveAll(t => t.target == target); }

        public static void DORestart(this Transform target) {
            foreach (Tween t in tweens.Where(t => t.target == target)) t.elapsed = 0;
        }
    }
}
