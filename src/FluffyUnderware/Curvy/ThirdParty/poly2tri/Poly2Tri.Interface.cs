/*
 * Declares triangulation modes and an algorithm enum whose only member is DTSweep.
 */
namespace FluffyUnderware.Curvy.ThirdParty.poly2tri
{
    public enum TriangulationMode
    {
        Unconstrained,
        Constrained,
        Polygon
    }

    public enum TriangulationAlgorithm
    {
        DTSweep
    }

}
