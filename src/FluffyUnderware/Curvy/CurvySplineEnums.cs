namespace FluffyUnderware.Curvy
{
    #region Enums

    /// <summary>
    /// Clamping Modes for Clone Builders
    /// </summary>
    public enum CurvyClamping
    {
        /// <summary>
        /// Clamp stops at the ends, Loop wraps to the start and PingPong reverses direction.
        /// </summary>
        Clamp,
        Loop,
        PingPong
    }


    /// <summary>
    /// Spline Orientation "Mode"
    /// </summary>
    public enum CurvyOrientation
    {
        /// <summary>
        /// No Orientation
        /// </summary>
        None,
        /// <summary>
        /// Orient along tangent, "Up" is defined by cross rule.
        /// </summary>
        Tangent,
        /// <summary>
        /// Interpolate between ControlPoints "Up" Vectors
        /// </summary>
        ControlPoints,
    }

    /// <summary>
    /// Axis plane used for PathCreation
    /// </summary>
    public enum CurvyPlane
    {
        /// <summary>
        /// Path creation works in the two axes named, leaving the third one fixed.
        /// </summary>
        XY,XZ,YZ
    }

    public enum CurvyPositionMode
    {
        /// <summary>
        /// Relative uses a normalized position along the spline, WorldUnits a distance.
        /// </summary>
        Relative,
        WorldUnits
    }

    public enum CurvyUpdateMethod
    {
        /// <summary>
        /// Picks the Unity callback in which the update runs.
        /// </summary>
        Update,
        LateUpdate,
        FixedUpdate
    }

    /// <summary>
    /// Spline Orientation "Swirl"
    /// </summary>
    public enum CurvyOrientationSwirl
    {
        /// <summary>
        /// Swirl can be off, or spread per segment or over the whole spline.
        /// </summary>
        None,
        Segment,
        Spline
    }
    #endregion

}
