using System;
using UnityEngine;
using FluffyUnderware.DevTools;
using FluffyUnderware.Curvy;

namespace FluffyUnderware.Curvy.Generator
{
    /// <summary>
    /// Mesh and Material properties for cloned renderers
    /// </summary>
    [Serializable]
    public class CGMeshMaterial
    {
        [SerializeField]
        Mesh m_Mesh;
        [SerializeField]
        Material[] m_Material = new Material[0];


        /// <summary>
        /// Creates a new instance
        /// </summary>
        public CGMeshMaterial()
        {

        }

        /// <summary>
        /// Creates a new instance
        /// </summary>
        public CGMeshMaterial(Mesh mesh)
        {
            Mesh = mesh;
            // One material slot per sub-mesh; a null mesh gets an empty array.
            Material = ((mesh != null) ? new Material[mesh.subMeshCount] : new Material[0]);
        }

        /// <summary>
        /// The referenced mesh
        /// </summary>
        public Mesh Mesh { get { return m_Mesh; } 
            set {
                if (m_Mesh != value)
                    m_Mesh = value;
                // Resizing keeps existing materials for the sub-meshes that remain. New slots are
                // null, and trailing ones are dropped when the count shrinks.
                if (m_Mesh&&m_Mesh.subMeshCount!=m_Material.Length)
                {
                    Array.Resize(ref m_Material,m_Mesh.subMeshCount);
                }
            } }

        /// <summary>
        /// The referenced material
        /// </summary>
        public Material[] Material { get { return m_Material; } 
            set {
                if (m_Material != value)
                    m_Material = value;
            } }
    }
}
