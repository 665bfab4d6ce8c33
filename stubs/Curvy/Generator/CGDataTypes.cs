// Stand-in of the Curvy spline asset's generator data: CGPath (a path sampled as points),
// CGVolume, CGBounds (an item's bounds, Depth along the path) and CGSpots (placed spots).
using System.Collections.Generic;
using UnityEngine;
using FluffyUnderware.DevTools.Extensions;

namespace FluffyUnderware.Curvy.Generator
{
    /// <summary>
    /// A path as samples: Position, unit Direction, unit Up and F (0..1 by arc length along the
    /// samples), and its Length. Between samples everything is linear.
    /// </summary>
    public class CGPath : CGData
    {
        public float[] F = new float[0];
        public Vector3[] Position = new Vector3[0];
        public Vector3[] Direction = new Vector3[0];
        public Vector3[] Up = new Vector3[0];
        public float Length;

        public CGPath()
        {
        }

        /// <summary>
        /// A path through the given points (at least two). Directions follow the polyline; each
        /// up is the given one made perpendicular to its direction. F and Length come from the
        /// polyline's arc length.
        /// </summary>
        public CGPath(Vector3[] position, Vector3[] up)
        {
            int n = position.Length;
            Position = position;
            F = new float[n];
            Direction = new Vector3[n];
            Up = new Vector3[n];
            for (int i = 1; i < n; i++)
                F[i] = F[i - 1] + (position[i] - position[i - 1]).magnitude;
            Length = F[n - 1];
            for (int i = 0; i < n; i++)
            {
                F[i] = (Length > 0f) ? F[i] / Length : i / (float)(n - 1);
                Direction[i] = (position[Mathf.Min(i + 1, n - 1)] - position[Mathf.Max(i - 1, 0)]).normalized;
                Up[i] = Direction[i].PerpendicularUp(up[i]);
            }
        }

        public override int Count
        {
            get { return Position.Length; }
        }

        /// <summary>
        /// Distance along the path at f (clamped to 0..1).
        /// </summary>
        public float FToDistance(float f)
        {
            return Mathf.Clamp01(f) * Length;
        }

        /// <summary>
        /// F at a distance along the path (clamped to 0..Length).
        /// </summary>
        public float DistanceToF(float distance)
        {
            return (Length > 0f) ? Mathf.Clamp01(distance / Length) : 0f;
        }

        /// <summary>
        /// Position, direction and up at f, linear between the samples around f.
        /// </summary>
        public void Interpolate(float f, out Vector3 position, out Vector3 direction, out Vector3 up)
        {
            float frag;
            int i = getGenericFIndex(ref F, f, out frag);
            position = Vector3.Lerp(Position[i], Position[i + 1], frag);
            direction = Vector3.Lerp(Direction[i], Direction[i + 1], frag).normalized;
            up = Vector3.Lerp(Up[i], Up[i + 1], frag).normalized;
        }
    }

    /// <summary>
    /// A path with a cross section (only its type is used).
    /// </summary>
    public class CGVolume : CGPath
    {
    }

    /// <summary>
    /// Bounds of an item; Depth is its size along the path (Bounds.size.z).
    /// </summary>
    public class CGBounds : CGData
    {
        public Bounds Bounds;

        public CGBounds()
        {
        }

        public CGBounds(Bounds bounds)
        {
            Bounds = bounds;
        }

        public float Depth
        {
            get { return Bounds.size.z; }
        }
    }

    /// <summary>
    /// Placed spots.
    /// </summary>
    public class CGSpots : CGData
    {
        public CGSpot[] Points;

        public CGSpots(List<CGSpot> spots)
        {
            Points = spots.ToArray();
        }

        public override int Count
        {
            get { return Points.Length; }
        }
    }
}
