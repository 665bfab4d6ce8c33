// Stand-in of the Curvy spline asset's generator: SamplePointsMaterialGroup, the cross-section
// sample points that share one material, as runs (patches) of consecutive points.
using System;
using System.Collections.Generic;

namespace FluffyUnderware.Curvy.Generator
{
    /// <summary>
    /// A run of consecutive cross-section points: Count segments from point Start to point End.
    /// </summary>
    [Serializable]
    public struct SamplePointsPatch
    {
        public int Start;
        public int Count;

        public SamplePointsPatch(int start, int count)
        {
            Start = start;
            Count = count;
        }

        public int End
        {
            get { return Start + Count; }
        }

        /// <summary>
        /// Triangles of the patch between two consecutive cross sections (two per segment).
        /// </summary>
        public int TriangleCount
        {
            get { return Count * 2; }
        }
    }

    public class SamplePointsMaterialGroup
    {
        public int MaterialID;
        public List<SamplePointsPatch> Patches = new List<SamplePointsPatch>();
        /// <summary>
        /// U of the group's points, patch after patch (Count + 1 values each): 0 at the group's
        /// first point, 1 at its last, spaced by the cross F values (gaps between patches are not
        /// counted). Filled by CalculateLocalUINTERNAL.
        /// </summary>
        public float[] LocalU = new float[0];

        public SamplePointsMaterialGroup(int materialID)
        {
            MaterialID = materialID;
        }

        public int TriangleCount
        {
            get
            {
                int res = 0;
                for (int i = 0; i < Patches.Count; i++)
                    res += Patches[i].TriangleCount;
                return res;
            }
        }

        /// <summary>
        /// Computes LocalU from crossF, the F (0..1 along the cross section) of every point.
        /// </summary>
        internal void CalculateLocalUINTERNAL(ref float[] crossF)
        {
            float total = 0f;
            int points = 0;
            for (int i = 0; i < Patches.Count; i++)
            {
                total += crossF[Patches[i].End] - crossF[Patches[i].Start];
                points += Patches[i].Count + 1;
            }
            LocalU = new float[points];
            int k = 0;
            float done = 0f;
            for (int i = 0; i < Patches.Count; i++)
            {
                SamplePointsPatch p = Patches[i];
                for (int j = p.Start; j <= p.End; j++)
                    LocalU[k++] = (total > 0f) ? (done + crossF[j] - crossF[p.Start]) / total : 0f;
                done += crossF[p.End] - crossF[p.Start];
            }
        }
    }
}
