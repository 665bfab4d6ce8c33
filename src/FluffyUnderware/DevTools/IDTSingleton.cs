using UnityEngine;
using FluffyUnderware.DevTools.Extensions;

namespace FluffyUnderware.DevTools
{
    /// <summary>
    /// Interface for DevTools' Singletons
    /// </summary>
    public interface IDTSingleton
    {
        /// <summary>
        /// Takes in a second loaded instance so that only one singleton remains.
        /// </summary>
        void MergeDoubleLoaded(IDTSingleton newInstance);
    }
}
