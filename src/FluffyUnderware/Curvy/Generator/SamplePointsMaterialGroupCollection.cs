/*
 * A list of sample-point material groups tagged with a material id. TriangleCount sums the
 * triangles of all groups. CalculateLocalU passes the same cross F array to each group in list
 * order.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace FluffyUnderware.Curvy.Generator
{
    public class SamplePointsMaterialGroupCollection : List<SamplePointsMaterialGroup>
    {
        public SamplePointsMaterialGroupCollection()
            : base()
        {
        }

        public SamplePointsMaterialGroupCollection(int capacity)
            : base(capacity)
        {
        }

        public SamplePointsMaterialGroupCollection(IEnumerable<SamplePointsMaterialGroup> collection)
            : base(collection)
        {
        }

        public int MaterialID;

        /// <summary>
        /// The total is recomputed on every read by walking all groups.
        /// </summary>
        public int TriangleCount { get { int result = 0; for (int i = 0; i < Count; i++) result += this[i].TriangleCount; return result; } }

        public void CalculateLocalU(ref float[] crossF)
        {
            for (int i = 0; i < Count; i++)
            {
                this[i].CalculateLocalUINTERNAL(ref crossF);
            }
        }
    }
}
