/*
 * Keeps a target (found by the Player tag if none is assigned) within Radius of this object's
 * position. The clamp runs in LateUpdate, after this frame's other movement, and puts the target
 * back on the sphere's surface.
 */
using UnityEngine;

public class LimitRadius : MonoBehaviour
{
    public float Radius = 100f;
    public GameObject target;
    public Vector3 Center;

    Vector3 diff;
    Vector3 norm;
    Vector3 radiusV;
    void Awake()
    {
        if (target == null)
            target = GameObject.FindGameObjectWithTag("Player");
    }

    void Start()
    {
        Center = target.transform.position;
    }

    void Update()
    {
        Center = transform.position;
    }

    void LateUpdate()
    {
        diff = target.transform.position - Center;
        norm = diff.normalized;
        radiusV = norm * Radius;

        // Example: with Radius 100 and the target 130 units away along x, the target is moved to
        // Center + (100, 0, 0).
        if (diff.sqrMagnitude >= Radius * Radius)
        {
            target.transform.position = Center + radiusV;
        }
    }

    void OnDrawGizmos()
    {
        if (target == null)
            return;
        Gizmos.color = Color.magenta;
        Gizmos.DrawWireSphere(Center, Radius);
    }
}
