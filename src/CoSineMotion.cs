/*
 * Moves the object in a separate oscillation on each axis around its starting local position: X
 * and Z follow cosine and Y follows sine, each scaled by its Radius, so equal X and Y settings
 * trace a circle. An optional AnimationCurve per axis reshapes each wave.
 */
using UnityEngine;

public class CoSineMotion : MonoBehaviour {

    public bool UseCurveX;
    public bool UseCurveY;
    public bool UseCurveZ;
    public AnimationCurve animX;
    public AnimationCurve animY;
    public AnimationCurve animZ;

    public float SpeedX = 1f;
    public float SpeedY = 1f;
    public float SpeedZ = 1f;

    public float RadiusX = 1f;
    public float RadiusY = 1f;
    public float RadiusZ = 1f;

    float timeX;
    float timeY;
    float timeZ;

    Vector3 initPos;

    void Start()
    {
        // Offsets are added to this captured position, so any other change to localPosition is
        // overwritten every frame.
        initPos = transform.localPosition;
    }

    void Update()
    {
        // Phase advances per frame, not per second: SpeedX 1 adds 1/π ≈ 0.318 radians, so one full
        // cycle takes 2π² ≈ 19.7 frames.
        timeX += SpeedX / Mathf.PI;
        timeY += SpeedY / Mathf.PI;
        timeZ += SpeedZ / Mathf.PI;

        float cX = Mathf.Cos(timeX);
        if (UseCurveX)
        {
            // The curve is sampled with the wave's magnitude in 0..1 and the sign is restored
            // afterwards, so the curve shapes one half and the wave stays symmetric.
            cX = cX < 0 ? -animX.Evaluate(Mathf.Abs(cX)) : animX.Evaluate(cX);
        }

        float cY = Mathf.Sin(timeY);
        if (UseCurveY)
        {
             cY = cY < 0 ? -animY.Evaluate(Mathf.Abs(cY)) : animY.Evaluate(cY);
        }

        float cZ = Mathf.Cos(timeZ);
        if (UseCurveZ)
        {
            cZ = cZ < 0 ? -animZ.Evaluate(Mathf.Abs(cZ)) : animZ.Evaluate(cZ);
        }

        transform.localPosition = new Vector3(initPos.x + cX * RadiusX, initPos.y + cY * RadiusY, initPos.z + cZ * RadiusZ);
    }
}
