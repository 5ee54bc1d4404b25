// Replacement for DOTween: the shortcut tweens the game uses on transforms and UI graphics, and DOKill.
// Each takes its start value when it starts (after its delay) and interpolates to the end value.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening.Core;

namespace DG.Tweening
{
    /// <summary>
    /// DOTween's RotateMode also has WorldAxisAdd and LocalAxisAdd; this stub offers only Fast and
    /// FastBeyond360.
    /// </summary>
    public enum RotateMode
    {
        Fast, FastBeyond360
    }

    public enum PathType
    {
        Linear, CatmullRom
    }

    public static class ShortcutExtensions
    {
        private static readonly System.Random s_Random = new System.Random();

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            Vector3 from = Vector3.zero;
            return Make(target, duration, () => from = target.position, t => target.position = Lerp(from, endValue, t, snapping));
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            float from = 0;
            return Make(target, duration, () => from = target.position.y, t =>
            {
                Vector3 p = target.position;
                p.y = from + (endValue - from) * t;
                p.y = snapping ? (float)Math.Round(p.y) : p.y;
                target.position = p;
            });
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            Vector3 from = Vector3.zero;
            return Make(target, duration, () => from = target.localPosition, t => target.localPosition = Lerp(from, endValue, t, snapping));
        }

        // Blendable: adds this frame's share of byValue, so other moves can run at the same time.
        public static Tweener DOBlendableLocalMoveBy(this Transform target, Vector3 byValue, float duration, bool snapping = false)
        {
            Vector3 moved = Vector3.zero;
            return Make(target, duration, () => { }, t =>
            {
                Vector3 now = Lerp(Vector3.zero, byValue, t, snapping);
                target.localPosition += now - moved;
                moved = now;
            });
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = Vector3.zero;
            return Make(target, duration, () => from = target.localScale, t => target.localScale = Lerp(from, endValue, t, false));
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        // Fast: the shortest way on each axis; FastBeyond360: straight to the given angles (full turns kept).
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            Vector3 from = Vector3.zero, to = endValue;
            return Make(target, duration, () => { from = target.eulerAngles; to = RotateEnd(from, endValue, mode); }, t => target.eulerAngles = Lerp(from, to, t, false));
        }

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            Vector3 from = Vector3.zero, to = endValue;
            return Make(target, duration, () => { from = target.localEulerAngles; to = RotateEnd(from, endValue, mode); }, t => target.localEulerAngles = Lerp(from, to, t, false));
        }

        // A damped swing of the local rotation by up to punch degrees, back to where it started.
        public static Tweener DOPunchRotation(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1)
        {
            Vector3 from = Vector3.zero;
            return Make(target, duration, () => from = target.localEulerAngles, t =>
            {
                float swing = (float)Math.Sin(t * Math.PI * vibrato) * (1 - t);
                target.localEulerAngles = from + punch * (swing < 0 ? swing * elasticity : swing);
            });
        }

        // A fading wobble of the local scale by up to strength, back to where it started.
        public static Tweener DOShakeScale(this Transform target, float duration, float strength = 1, int vibrato = 10, float randomness = 90, bool fadeOut = true)
        {
            Vector3 from = Vector3.zero, dir = Vector3.one;
            return Make(target, duration, () =>
            {
                from = target.localScale;
                float spread = randomness / 180f;
                // This stub wobbles along one direction chosen when the tween starts, with vibrato
                // half-waves of a sine over the duration; DOTween instead shakes towards a new
                // random direction at each step.
                dir = new Vector3(1 - spread * (float)s_Random.NextDouble(), 1 - spread * (float)s_Random.NextDouble(), 1 - spread * (float)s_Random.NextDouble());
            }, t =>
            {
                float swing = (float)Math.Sin(t * Math.PI * vibrato) * (fadeOut ? 1 - t : 1) * strength;
                target.localScale = t >= 1 ? from : from + dir * swing;
            });
        }

        // Moves through the path points from the current position; time is shared out by chord length.
        public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear)
        {
            List<Vector3> points = new List<Vector3>();
            List<float> lengths = new List<float>();
            return Make(target, duration, () =>
            {
                points.Add(target.position);
                foreach (Vector3 p in path)
                {
                    if (Vector3.Distance(points[points.Count - 1], p) > 1e-4f)
                    {
                        lengths.Add(Vector3.Distance(points[points.Count - 1], p));
                        points.Add(p);
                    }
                }
            }, t =>
            {
                float total = 0, at;
                lengths.ForEach(l => total += l);
                at = Math.Min(Math.Max(t, 0), 1) * total;
                int i = 0;
                while (i < lengths.Count - 1 && at > lengths[i])
                {
                    at -= lengths[i++];
                }
                if (lengths.Count == 0)
                {
                    return;
                }
                float u = Math.Min(at / lengths[i], 1);
                Vector3 p0 = points[Math.Max(i - 1, 0)], p1 = points[i], p2 = points[i + 1], p3 = points[Math.Min(i + 2, points.Count - 1)];
                target.position = pathType == PathType.Linear ? Lerp(p1, p2, u, false)
                    : 0.5f * (2 * p1 + (p2 - p0) * u + (2 * p0 - 5 * p1 + 4 * p2 - p3) * (u * u) + (3 * p1 - p0 - 3 * p2 + p3) * (u * u * u));
            });
        }

        public static Tweener DOColor(this Graphic target, Color endValue, float duration)
        {
            Color from = Color.white;
            return Make(target, duration, () => from = target.color, t => target.color = Color.LerpUnclamped(from, endValue, t));
        }

        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            float from = 0;
            return Make(target, duration, () => from = target.color.a, t =>
            {
                Color c = target.color;
                c.a = from + (endValue - from) * t;
                target.color = c;
            });
        }

        // Kills the tweens started on this component (shortcuts target the component they are called on).
        public static int DOKill(this Component target, bool complete = false)
        {
            return TweenManager.KillTarget(target, complete);
        }

        private static Tweener Make(object target, float duration, Action startup, Action<float> apply)
        {
            return TweenManager.Add(new Tweener(target, duration, startup, apply));
        }

        private static Vector3 Lerp(Vector3 a, Vector3 b, float t, bool snapping)
        {
            Vector3 v = a + (b - a) * t;
            return snapping ? new Vector3((float)Math.Round(v.x), (float)Math.Round(v.y), (float)Math.Round(v.z)) : v;
        }

        private static Vector3 RotateEnd(Vector3 from, Vector3 end, RotateMode mode)
        {
            if (mode == RotateMode.FastBeyond360)
            {
                return end;
            }
            return new Vector3(from.x + DeltaAngle(from.x, end.x), from.y + DeltaAngle(from.y, end.y), from.z + DeltaAngle(from.z, end.z));
        }

        private static float DeltaAngle(float from, float to)
        {
            float d = (to - from) % 360f;
            return d > 180 ? d - 360 : (d < -180 ? d + 360 : d);
        }
    }
}
