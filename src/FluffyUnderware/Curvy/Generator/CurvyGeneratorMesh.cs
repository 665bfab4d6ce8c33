namespace FluffyUnderware.Curvy.Generator
{
    /// <summary>
    /// Selects whether repeated clones are chosen at random or taken in row order.
    /// </summary>
    public enum CGCloneRepeatingOrderEnum
    {
        Random,
        Row
    }

    /// <summary>
    /// Chooses whether references resolve against the source or the object itself.
    /// </summary>
    public enum CGReferenceMode
    {
        Source,
        Self
    }

    /// <summary>
    /// Interface used by CGSourceMesh to obrain the SourceMesh from dynamic sources
    /// </summary>
    public interface IExternalInput
    {
        /// <summary>
        /// Members implementing this must report whether they support IPE.
        /// </summary>
        bool SupportsIPE { get; }
    }

    /// <summary>
    /// State of a setting: Yes, No, Auto
    /// </summary>
    public enum CGYesNoAuto
    {
        Yes,
        No,
        Auto
    }

    /// <summary>
    /// Interface for modules that process a Path
    /// </summary>
    public interface IOnRequestPath:IOnRequestProcessing
    {
       
        /// <summary>
        /// The total Path length
        /// </summary>
        float PathLength { get; }
        /// <summary>
        /// true if the Path is closed
        /// </summary>
        bool PathIsClosed { get; }
    }

    /// <summary>
    /// Modules implementing this are asked for output data on demand rather than pushing it to
    /// connected slots.
    /// </summary>
    public interface IOnRequestProcessing
    {
        /// <summary>
        /// Delegate for requesting data from an output
        /// </summary>
        /// <param name="requestedBy">input slot requesting the data</param>
        /// <param name="requestedSlot">output slot to requesting data from</param>
        /// <param name="requests">requested data</param>
        CGData[] OnSlotDataRequest(CGModuleInputSlot requestedBy, CGModuleOutputSlot requestedSlot, params CGDataRequestParameter[] requests);

    }
}
