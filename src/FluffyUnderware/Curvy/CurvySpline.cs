/*
 * Defines spline interpolation kinds and the choices for deriving the initial up direction.
 */
using FluffyUnderware.DevTools;
using UnityEngine;

namespace FluffyUnderware.Curvy
{
    #region Enums

    public enum CurvyInterpolation
    {
        /// <summary>
        /// Explicit numbers fix each member's stored integer value.
        /// </summary>
        Linear = 0,
        CatmullRom = 1,
        TCB = 2,
        Bezier = 3,
    }

    public enum CurvyInitialUpDefinition
    {
        ControlPoint,
        MinAxis
    }

    #endregion

}
