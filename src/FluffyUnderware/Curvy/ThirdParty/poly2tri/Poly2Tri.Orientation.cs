/*
 * Declares three orientation values, CW, CCW and Collinear, numbered from zero.
 */
namespace FluffyUnderware.Curvy.ThirdParty.poly2tri
{
    public enum Orientation
    {
        CW,
        CCW,
        Collinear
    }

}
