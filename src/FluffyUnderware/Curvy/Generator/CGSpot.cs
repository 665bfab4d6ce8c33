using System;
using System.Linq;
using UnityEngine;
using FluffyUnderware.DevTools;

namespace FluffyUnderware.Curvy.Generator
{
    /// <summary>
    /// Transformation on a single position on a shape
    /// </summary>
    /// <remarks>
    /// A CGSpot represents a single position and alignment on a shape. It contains Transformation data (offsets from the base shape), Spot (ie. position and rotation in world space) and length (distance from first control point)
    /// </remarks>
    [Serializable]
    public struct CGSpot
    {
        /// <summary>
        /// Index (spot number)
        /// </summary>
        [Label("Idx", "")]
        public int Index;
        /// <summary>
        /// Offset position
        /// </summary>
        [VectorEx("Pos", "", Options = AttributeOptionsFlags.Compact, Precision = 4)]
        public Vector3 Position;
        /// <summary>
        /// Offset rotation
        /// </summary>
        [VectorEx("Rot", "", Options = AttributeOptionsFlags.Compact, Precision = 4)]
        public Quaternion Rotation;
        /// <summary>
        /// Offset scale
        /// </summary>
        [VectorEx("Scl", "", Options = AttributeOptionsFlags.Compact, Precision = 4)]
        public Vector3 Scale;

        /// <summary>
        /// Creates a new instance
        /// </summary>
        /// <param name="index">Spot index</param>
        public CGSpot(int index)
            : this(index, Vector3.zero, Quaternion.identity, Vector3.one)
        { }

        /// <summary>
        /// Creates a new instance
        /// </summary>
        /// <param name="index">Spot index</param>
        /// <param name="position">Position</param>
        /// <param name="rotation">Rotation</param>
        /// <param name="scale">Scale</param>
        public CGSpot(int index, Vector3 position, Quaternion rotation, Vector3 scale)
        {
            // Every field must be set before a struct constructor returns; the index-only overload
            // relies on this to give zero offset, no rotation and unit scale.
            Index = index;
            Position = position;
            Rotation = rotation;
            Scale = scale;
        }
        /// <summary>
        /// Matrix for this spot
        /// </summary>
        public Matrix4x4 Matrix { get { return Matrix4x4.TRS(Position, Rotation, Scale); } }

        /// <summary>
        /// Copies the data to a GameObject's Transform component
        /// </summary>
        /// <param name="transform">Target transform</param>
        public void ToTransform(Transform transform)
        {
            // The values are written as local values, so the parent transform still applies on top
            // of them.
            transform.localPosition = Position;
            transform.localRotation = Rotation;
            transform.localScale = Scale;            
        }

    }
}
