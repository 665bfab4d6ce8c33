// Stand-in of the Curvy spline asset: SplineController, which moves its transform along a
// CurvySpline at Speed world units per second and turns it to the spline's orientation.
using UnityEngine;

namespace FluffyUnderware.Curvy.Controllers
{
    public class SplineController : MonoBehaviour
    {
        /// <summary>
        /// The spline to follow.
        /// </summary>
        public CurvySpline Spline;

        /// <summary>
        /// Speed in world units (of arc length) per second.
        /// </summary>
        public float Speed;

        // Arc length travelled from the spline's start (runtime state).
        float mDistance;

        void Update()
        {
            if (Spline == null)
                return;
            float length = Spline.Length;
            if (length <= 0f)
                return;
            // Loops at the end (and at the start when Speed is negative).
            mDistance = Mathf.Repeat(mDistance + Speed * Time.deltaTime, length);
            float tf = Spline.DistanceToTF(mDistance);
            transform.position = Spline.GetExtrusionPointFast(tf, 0f, 0f);
            transform.rotation = Spline.GetOrientationFast(tf);
        }
    }
}
