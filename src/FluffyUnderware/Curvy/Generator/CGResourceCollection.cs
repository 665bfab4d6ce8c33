/*
 * Base collection with Count 0 and no items. The mesh subclass keeps two parallel lists, mesh
 * filters and the renderer on each filter's GameObject, at matching indices. Every add, set and
 * remove updates both lists together, so an index into one list is valid for the other.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using FluffyUnderware.Curvy.Generator;
using FluffyUnderware.DevTools;

namespace FluffyUnderware.Curvy.Generator
{
    #region Resource Collections (used by ResourcesModule)
    /// <summary>
    /// Collection of generic components
    /// </summary>
    [Serializable]
    public class CGResourceCollection
    {
        public virtual int Count { get { return 0; } }
        public virtual Component[] Items { get { return null; } }
    }
    /// <summary>
    /// Collection of Mesh Filter and Renderer components
    /// </summary>
    [Serializable]
    public class CGMeshResourceCollection : CGResourceCollection
    {
        [SerializeField]
        List<MeshFilter> m_Items = new List<MeshFilter>();
        [SerializeField]
        List<MeshRenderer> m_Renderer = new List<MeshRenderer>();

        /// <summary>
        /// Items in this collection
        /// </summary>
        public MeshFilter this[int index]
        {
            get { return m_Items[index]; }
            set
            {
                m_Items[index] = value;
                // Setting null clears the filter but leaves the previous renderer at that index.
                if (value != null)
                    m_Renderer[index] = value.GetComponent<MeshRenderer>();
            }
        }
        /// <summary>
        /// Returns the Renderer for the given item by index
        /// </summary>
        public MeshRenderer Renderer(int index)
        {
            return m_Renderer[index];
        }

        public void Add(MeshFilter item)
        {
            m_Items.Add(item);
            // GetComponent returns null when the object has no MeshRenderer, so Renderer(index)
            // can be null.
            m_Renderer.Add(item.GetComponent<MeshRenderer>());
        }

        public void Remove(MeshFilter item)
        {
            // IndexOf gives -1 for an item not in the collection, and List.RemoveAt then throws
            // ArgumentOutOfRangeException.
            RemoveAt(m_Items.IndexOf(item));
        }

        public void RemoveAt(int index)
        {
            m_Items.RemoveAt(index);
            m_Renderer.RemoveAt(index);
        }
        public void RemoveRange(int index, int count)
        {
            m_Items.RemoveRange(index, count);
            m_Renderer.RemoveRange(index, count);            
        }
        public void Clear()
        {
            m_Items.Clear();
            m_Renderer.Clear();
        }
        public override int Count { get { return m_Items.Count; } }
        /// <summary>
        /// ToArray returns a copy, so changing the array doesn't change the collection.
        /// </summary>
        public override Component[] Items { get { return m_Items.ToArray(); } }
    }
    #endregion

}
