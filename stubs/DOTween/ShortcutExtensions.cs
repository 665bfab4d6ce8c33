// Stand-in of the DOTween tweening package: the shortcut tweens on Transform, RectTransform and the UI
// graphics (DOMove, DOScale, DORotate, DOPath, DOShakeScale, DOSizeDelta, DOFade, DOColor, DOText...).
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return DOTween.Add(target, duration, () =>
            {
                Vector3 a = target.position;
                return p => target.position = Snap(a + (endValue - a) * p, snapping);
            });
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return DOTween.Add(target, duration, () =>
            {
                Vector3 a = target.localPosition;
                return p => target.localPosition = Snap(a + (endValue - a) * p, snapping);
            });
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            return DOTween.Add(target, duration, () =>
            {
                float a = target.localPosition.y;
                return p =>
                {
                    Vector3 v = target.localPosition;
                    v.y = a + (endValue - a) * p;
                    target.localPosition = v;
                };
            });
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.Add(target, duration, () =>
            {
                Vector3 a = target.localScale;
                return p => target.localScale = a + (endValue - a) * p;
            });
        }

        public static Tweener DOScaleY(this Transform target, float endValue, float duration)
        {
            return DOTween.Add(target, duration, () =>
            {
                float a = target.localScale.y;
                return p =>
                {
                    Vector3 v = target.localScale;
                    v.y = a + (endValue - a) * p;
                    target.localScale = v;
                };
            });
        }

        // Turns the world rotation to the euler angles endValue.
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return DOTween.Add(target, duration, () =>
            {
                if (mode == RotateMode.FastBeyond360)
                {
                    Vector3 e = target.rotation.eulerAngles;
                    return p => target.rotation = Quaternion.Euler(e + (endValue - e) * p);
                }
                // Every mode other than FastBeyond360 takes the shortest turn to the absolute
                // angles endValue in this stub, unlike DOTween, where RotateMode.WorldAxisAdd and
                // LocalAxisAdd add endValue to the current rotation instead.
                Quaternion a = target.rotation;
                Quaternion b = Quaternion.Euler(endValue);
                return p => target.rotation = Quaternion.SlerpUnclamped(a, b, p);
            });
        }

        // Moves the world position from where it is through the waypoints at an even speed.
        public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear,
            PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null)
        {
            // The pathMode and gizmoColor arguments are ignored in this stub, so no path is drawn,
            // unlike DOTween, which draws the path in gizmoColor while gizmos are on and the tween
            // runs.
            return DOTween.Add(target, duration, () =>
            {
                System.Func<float, Vector3> at = PathOf(target.position, path, pathType, resolution);
                return p => target.position = at(p);
            });
        }

        public static Tweener DOLocalPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear,
            PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null)
        {
            // As in DOPath, pathMode and gizmoColor are ignored here.
            return DOTween.Add(target, duration, () =>
            {
                System.Func<float, Vector3> at = PathOf(target.localPosition, path, pathType, resolution);
                return p => target.localPosition = at(p);
            });
        }

        // Shakes the local scale around its start value, vibrato shakes a second, each one weaker and
        // turned by up to randomness degrees from the opposite of the last; it ends on the start value.
        public static Tweener DOShakeScale(this Transform target, float duration, float strength, int vibrato, float randomness)
        {
            return DOTween.Add(target, duration, () =>
            {
                Vector3 a = target.localScale;
                int n = System.Math.Max(1, (int)System.Math.Round(vibrato * duration));
                Vector3[] keys = new Vector3[n + 1];
                Vector3 dir = new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), Random.Range(-1f, 1f)).normalized;
                for (int k = 1; k < n; k++)
                {
                    keys[k] = dir * (strength * (n - k) / n);
                    Quaternion turn = Quaternion.Euler(Random.Range(-randomness, randomness), Random.Range(-randomness, randomness),
                        Random.Range(-randomness, randomness));
                    dir = turn * (dir * -1f);
                }
                return p =>
                {
                    float x = Mathf.Clamp01(p) * n;
                    int k = System.Math.Min((int)x, n - 1);
                    target.localScale = a + keys[k] + (keys[k + 1] - keys[k]) * (x - k);
                };
            });
        }

        public static Tweener DOSizeDelta(this RectTransform target, Vector2 endValue, float duration)
        {
            return DOTween.Add(target, duration, () =>
            {
                Vector2 a = target.sizeDelta;
                return p => target.sizeDelta = a + (endValue - a) * p;
            });
        }

        public static Tweener DOColor(this Graphic target, Color endValue, float duration)
        {
            return DOTween.Add(target, duration, () =>
            {
                Color a = target.color;
                return p => target.color = a + (endValue - a) * p;
            });
        }

        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return DOTween.Add(target, duration, () =>
            {
                float a = target.color.a;
                return p =>
                {
                    Color c = target.color;
                    c.a = a + (endValue - a) * p;
                    target.color = c;
                };
            });
        }

        // Writes endValue over the starting text character by character.
        public static Tweener DOText(this Text target, string endValue, float duration)
        {
            return DOTween.Add(target, duration, () =>
            {
                string a = target.text ?? string.Empty;
                string b = endValue ?? string.Empty;
                return p =>
                {
                    int n = System.Math.Max(0, System.Math.Min(b.Length, (int)System.Math.Round(b.Length * (double)p)));
                    target.text = b.Substring(0, n) + (a.Length > n ? a.Substring(n) : string.Empty);
                };
            });
        }

        static Vector3 Snap(Vector3 v, bool snapping)
        {
            return snapping ? new Vector3((float)System.Math.Round(v.x), (float)System.Math.Round(v.y), (float)System.Math.Round(v.z)) : v;
        }

        // The point at a fraction (0..1) of the length of the path from start through the waypoints,
        // a Catmull-Rom curve (ends doubled) or straight lines, measured with resolution samples a segment.
        static System.Func<float, Vector3> PathOf(Vector3 start, Vector3[] path, PathType type, int resolution)
        {
            // A point repeated in a row would make the curve loop back, so repeats are dropped.
            System.Collections.Generic.List<Vector3> list = new System.Collections.Generic.List<Vector3> { start };
            foreach (Vector3 w in path)
            {
                if (w != list[list.Count - 1])
                {
                    list.Add(w);
                }
            }
            Vector3[] pts = list.ToArray();
            int segs = pts.Length - 1;
            int res = System.Math.Max(1, resolution);
            System.Func<int, float, Vector3> point = (i, u) =>
            {
                Vector3 p1 = pts[i], p2 = pts[i + 1];
                if (type == PathType.Linear)
                {
                    return p1 + (p2 - p1) * u;
                }
                Vector3 p0 = pts[System.Math.Max(i - 1, 0)], p3 = pts[System.Math.Min(i + 2, segs)];
                return (p1 * 2f + (p2 - p0) * u + (p0 * 2f - p1 * 5f + p2 * 4f - p3) * (u * u)
                    + (p1 * 3f - p0 - p2 * 3f + p3) * (u * u * u)) * 0.5f;
            };
            float[] lengths = new float[segs * res + 1];
            Vector3 last = start;
            for (int s = 1; s < lengths.Length; s++)
            {
                Vector3 here = point((s - 1) / res, (float)((s - 1) % res + 1) / res);
                lengths[s] = lengths[s - 1] + Vector3.Distance(last, here);
                last = here;
            }
            return f =>
            {
                if (segs == 0)
                {
                    return start;
                }
                float want = Mathf.Clamp01(f) * lengths[lengths.Length - 1];
                int s = 1;
                while (s < lengths.Length - 1 && lengths[s] < want)
                {
                    s++;
                }
                float span = lengths[s] - lengths[s - 1];
                float part = span > 0f ? (want - lengths[s - 1]) / span : 1f;
                return point((s - 1) / res, ((s - 1) % res + part) / res);
            };
        }
    }
}
