// Stand-in of the Curvy spline asset: CurvySpline, an open Catmull-Rom curve through the world
// positions of its child transforms (the control points, in child order). TF runs 0..1 over the
// whole spline, each segment between two control points taking an equal share; the ends are
// clamped (the end points stand in for their missing neighbours).
using UnityEngine;
using FluffyUnderware.Curvy.Utils;
using FluffyUnderware.DevTools.Extensions;

namespace FluffyUnderware.Curvy
{
    public class CurvySpline : MonoBehaviour
    {
        /// <summary>
        /// Samples per segment for the nearest point search and the length table.
        /// </summary>
        const int SamplesPerSegment = 16;

        // Runtime caches, rebuilt whenever a control point has moved.
        Vector3[] mPoints = new Vector3[0];
        Vector3[] mSamples;
        float[] mDistances;

        /// <summary>
        /// TF of the point on the spline nearest to p (world space).
        /// </summary>
        public float GetNearestPointTF(Vector3 p)
        {
            refresh();
            if (mPoints.Length < 2)
                return 0f;
            // Coarse: the nearest sample.
            int best = 0;
            float bestDist = float.MaxValue;
            for (int i = 0; i < mSamples.Length; i++)
            {
                float d = (mSamples[i] - p).sqrMagnitude;
                if (d < bestDist)
                {
                    bestDist = d;
                    best = i;
                }
            }
            // Fine: ternary search between the neighbouring samples, then keep the best of the
            // result and the interval's ends (so a point past an end gets exactly 0 or 1).
            int last = mSamples.Length - 1;
            float lo = Mathf.Max(0, best - 1) / (float)last;
            float hi = Mathf.Min(last, best + 1) / (float)last;
            float a = lo;
            float b = hi;
            for (int i = 0; i < 30; i++)
            {
                float m1 = a + (b - a) / 3f;
                float m2 = b - (b - a) / 3f;
                if ((point(m1) - p).sqrMagnitude < (point(m2) - p).sqrMagnitude)
                    b = m2;
                else
                    a = m1;
            }
            float tf = (a + b) * 0.5f;
            float dist = (point(tf) - p).sqrMagnitude;
            float dLo = (point(lo) - p).sqrMagnitude;
            float dHi = (point(hi) - p).sqrMagnitude;
            if (dLo <= dist && dLo <= dHi)
                return lo;
            if (dHi <= dist)
                return hi;
            return tf;
        }

        /// <summary>
        /// Unit tangent (direction of travel) at tf.
        /// </summary>
        public Vector3 GetTangentFast(float tf)
        {
            refresh();
            return tangent(tf);
        }

        /// <summary>
        /// Up vector at tf: world up projected off the tangent (unit).
        /// </summary>
        public Vector3 GetOrientationUpFast(float tf)
        {
            refresh();
            return tangent(tf).PerpendicularUp(Vector3.up);
        }

        /// <summary>
        /// Rotation at tf: looking along the tangent with GetOrientationUpFast as up.
        /// </summary>
        public Quaternion GetOrientationFast(float tf)
        {
            refresh();
            Vector3 t = tangent(tf);
            return Quaternion.LookRotation(t, t.PerpendicularUp(Vector3.up));
        }

        /// <summary>
        /// The point at tf moved x along its right and y along its up.
        /// </summary>
        public Vector3 GetExtrusionPoint(float tf, float x, float y)
        {
            refresh();
            Vector3 t = tangent(tf);
            Vector3 up = t.PerpendicularUp(Vector3.up);
            Vector3 right = Vector3.Cross(up, t);
            return point(tf) + right * x + up * y;
        }

        /// <summary>
        /// Same as GetExtrusionPoint.
        /// </summary>
        public Vector3 GetExtrusionPointFast(float tf, float x, float y)
        {
            return GetExtrusionPoint(tf, x, y);
        }

        /// <summary>
        /// Arc length of the whole spline (from the sampled polyline). Used by SplineController.
        /// </summary>
        internal float Length
        {
            get
            {
                refresh();
                return mPoints.Length < 2 ? 0f : mDistances[mDistances.Length - 1];
            }
        }

        /// <summary>
        /// TF at the given arc length from the start (clamped to the spline). Used by
        /// SplineController.
        /// </summary>
        internal float DistanceToTF(float distance)
        {
            refresh();
            if (mPoints.Length < 2 || distance <= 0f)
                return 0f;
            int last = mDistances.Length - 1;
            if (distance >= mDistances[last])
                return 1f;
            for (int i = 1; i <= last; i++)
            {
                if (mDistances[i] >= distance)
                {
                    float span = mDistances[i] - mDistances[i - 1];
                    float frag = span > 0f ? (distance - mDistances[i - 1]) / span : 0f;
                    return (i - 1 + frag) / last;
                }
            }
            return 1f;
        }

        /// <summary>
        /// Reads the control points; rebuilds the samples and lengths if any has moved.
        /// </summary>
        void refresh()
        {
            int n = transform.childCount;
            bool changed = mSamples == null;
            if (mPoints.Length != n)
            {
                mPoints = new Vector3[n];
                changed = true;
            }
            for (int i = 0; i < n; i++)
            {
                Vector3 p = transform.GetChild(i).position;
                Vector3 o = mPoints[i];
                if (p.x != o.x || p.y != o.y || p.z != o.z)
                {
                    mPoints[i] = p;
                    changed = true;
                }
            }
            if (!changed)
                return;
            int count = n < 2 ? 1 : (n - 1) * SamplesPerSegment + 1;
            mSamples = new Vector3[count];
            mDistances = new float[count];
            for (int i = 0; i < count; i++)
            {
                mSamples[i] = point(count == 1 ? 0f : i / (float)(count - 1));
                if (i > 0)
                    mDistances[i] = mDistances[i - 1] + (mSamples[i] - mSamples[i - 1]).magnitude;
            }
        }

        Vector3 controlPoint(int i)
        {
            return mPoints[Mathf.Clamp(i, 0, mPoints.Length - 1)];
        }

        /// <summary>
        /// Splits tf into a segment index and the position t within it.
        /// </summary>
        int segment(float tf, out float t)
        {
            int segs = mPoints.Length - 1;
            float f = Mathf.Clamp01(tf) * segs;
            int seg = Mathf.Min((int)f, segs - 1);
            t = f - seg;
            return seg;
        }

        Vector3 point(float tf)
        {
            if (mPoints.Length == 0)
                return transform.position;
            if (mPoints.Length == 1)
                return mPoints[0];
            float t;
            int s = segment(tf, out t);
            return CurvyUtility.CatmullRom(controlPoint(s - 1), controlPoint(s), controlPoint(s + 1), controlPoint(s + 2), t);
        }

        Vector3 tangent(float tf)
        {
            if (mPoints.Length < 2)
                return transform.forward;
            float t;
            int s = segment(tf, out t);
            Vector3 d = CurvyUtility.CatmullRomDerivative(controlPoint(s - 1), controlPoint(s), controlPoint(s + 1), controlPoint(s + 2), t);
            if (d.sqrMagnitude < 1e-12f)
                return transform.forward;
            return d.normalized;
        }
    }
}
