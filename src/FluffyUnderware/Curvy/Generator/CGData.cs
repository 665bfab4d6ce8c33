/*
 * Base generator data carries a name, a Count of 0 and a Clone that yields plain CGData. It also
 * maps a normalized F value to a segment of an ascending F array. CGVSubMesh holds a material and
 * a triangle index array. Add appends another submesh's indices and can offset them to match
 * merged vertex data.
 */
using System;
using System.Linq;
using UnityEngine;
using FluffyUnderware.DevTools;
using FluffyUnderware.Curvy;
using FluffyUnderware.Curvy.Utils;

namespace FluffyUnderware.Curvy.Generator
{
    public class CGData
    {
        public string Name;

        public CGData() {}

        public virtual int Count { get { return 0; } }
       
        /// <summary>
        /// Subclasses override this; here a T more derived than CGData makes the as-cast return
        /// null.
        /// </summary>
        public virtual T Clone<T>() where T : CGData { return new CGData() as T; }

        protected int getGenericFIndex(ref float[] FMapArray, float fValue, out float frag)
        {
            // An exact 1 is caught before wrapping, because Repeat would turn it into 0. It maps
            // to the last segment, ending at its far end.
            if (fValue == 1f)
            {
                frag = 1f;
                return FMapArray.Length - 2;
            }
            else
            {
                fValue = Mathf.Repeat(fValue, 1);
                // Example: map {0, 0.5, 1} and fValue 0.75 find i = 2, so frag = (0.75 - 0.5) /
                // 0.5 = 0.5 and index 1 is returned.
                for (int i = 1; i < FMapArray.Length; i++)
                    if (FMapArray[i] > fValue)
                    {
                        frag = ((fValue - FMapArray[i - 1]) / (FMapArray[i] - FMapArray[i - 1]));
                        return (i - 1);
                    }
            }
            // Reached when no entry is greater than fValue, or the array has fewer than two
            // entries.
            frag = 0f;
            return 0;

        }

        public static implicit operator bool(CGData a)
        {
            // ReferenceEquals avoids calling this operator recursively; `if (data)` therefore just
            // tests for a non-null reference.
            return !System.Object.ReferenceEquals(a, null);
        }
    }

    /// <summary>
    /// A Portion of a Mesh (ie. vertex indices using the same material)
    /// </summary>
    public class CGVSubMesh : CGData
    {
        /// <summary>
        /// Material
        /// </summary>
        public Material Material;
        /// <summary>
        /// Triangle (vertex index) array
        /// </summary>
        public int[] Triangles = new int[0];
        
        public CGVSubMesh(Material material=null) {
            Material = material;
        }
        public CGVSubMesh(int[] triangles, Material material=null) : this(material) 
        {
            Triangles = triangles;
        }

        public CGVSubMesh(CGVSubMesh source) {
            // The array is copied, so shifting the clone's indices leaves the source untouched.
            Triangles = (int[])source.Triangles.Clone();
            Material = source.Material; ;
        }


        public override T Clone<T>()
        {
            return new CGVSubMesh(this) as T;    
        }
        /// <summary>
        /// Adds a value to all triangles
        /// </summary>
        /// <param name="offset">Offset to add</param>
        public void ShiftIndices(int offset, int startIndex=0)
        {
            for (int i = startIndex; i < Triangles.Length; i++)
                Triangles[i] += offset;
        }

        /// <summary>
        /// Adds data from another instance
        /// </summary>
        /// <param name="other">Source sub mesh</param>
        /// <param name="shiftIndexOffset">Offset added to the appended indices</param>
        public void Add(CGVSubMesh other, int shiftIndexOffset = 0)
        {
            // idx is the old length, so only the appended part gets shifted. Example: 3 existing
            // indices plus {0, 1, 2} with offset 4 appends {4, 5, 6}.
            int idx = Triangles.Length;
            Array.Resize(ref Triangles, Triangles.Length + other.Triangles.Length);
            Array.Copy(other.Triangles, 0, Triangles, idx, other.Triangles.Length);

            if (shiftIndexOffset != 0)
                ShiftIndices(shiftIndexOffset, idx);
        }
    }
}
