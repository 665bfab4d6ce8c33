// Stand-in of the Curvy spline asset's DevTools extension methods: the one vector helper the
// spline stand-in uses (the src files import the namespace but call none of its methods).
using UnityEngine;

namespace FluffyUnderware.DevTools.Extensions
{
    public static class Vector3Ext
    {
        /// <summary>
        /// The unit vector nearest to up that is perpendicular to the unit direction dir: up
        /// projected off dir. When up is parallel to dir, world forward projected off dir is used.
        /// </summary>
        public static Vector3 PerpendicularUp(this Vector3 dir, Vector3 up)
        {
            Vector3 res = up - dir * Vector3.Dot(up, dir);
            if (res.sqrMagnitude < 1e-8f)
                res = Vector3.forward - dir * Vector3.Dot(Vector3.forward, dir);
            return res.normalized;
        }
    }
}
