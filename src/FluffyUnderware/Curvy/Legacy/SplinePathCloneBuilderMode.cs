/*
 * Declares two clone builder modes, CloneIndividual and CloneGroup.
 */
namespace FluffyUnderware.Curvy.Legacy
{
    public enum SplinePathCloneBuilderMode
    {
        CloneIndividual,
        CloneGroup
    }
}
