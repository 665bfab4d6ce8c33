using System;
using FluffyUnderware.DevTools.Extensions;
using UnityEngine;

namespace FluffyUnderware.DevTools
{
    /// <summary>
    /// Clamping mode
    /// </summary>
    public enum DTValueClamping
    {
        /// <summary>
        /// No clamping 
        /// </summary>
        None,
        /// <summary>
        /// Minimum, aka MinValue
        /// </summary>
        Min,
        /// <summary>
        /// Maximim, aka MaxValue
        /// </summary>
        Max,
        /// <summary>
        /// Range, aka MinValue and MaxValue
        /// </summary>
        Range
    }

    /// <summary>
    /// Message Types
    /// </summary>
    public enum DTMessageType
    {
        /// <summary>
        /// No Message
        /// </summary>
        None = 0,
        /// <summary>
        /// Information
        /// </summary>
        Info = 1,
        /// <summary>
        /// Warning
        /// </summary>
        Warning = 2,
        /// <summary>
        /// Error
        /// </summary>
        Error = 3
    }

}

namespace NativeDialogModes
{
    public enum eModes
    {
        /// <summary>
        /// The explicit values fix the numbering used for each dialog mode.
        /// </summary>
        WEBVIEW_DIALOG_MODE = 0,
        FAST_APP_SWITCH_SHARE_DIALOG = 1
    }
}
