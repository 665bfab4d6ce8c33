/*
 * Steers the plane along a Curvy spline segment. While LockCenter is set (its start value, and
 * again after OnFinish) the plane is aligned with the spline tangent and pulled to the centre
 * line; after OnRaceStart it banks and yaws from the player's curved input and is only held to the
 * spline's height. Input and throttle come from components on the object tagged Logic. LateUpdate
 * copies the input after Update has moved the plane, so each move uses the previous frame's input.
 */
using UnityEngine;
using FluffyUnderware.Curvy;

[RequireComponent(typeof(PlaneConfig))]
public class PlaneXYController : MonoBehaviour
{
    AudioSource audioSource;
    PlayerInput playerInput;
    ThrottleInput Throttle;
    PlaneConfig planeConfig;
    [HideInInspector]
    public bool  throttle;

    public bool  LockHorizontalMovement;
    public bool  LockVerticalMovement;
    bool  canTurn;
    float  pushBack;
    CurvySpline spline;
    bool LockCenter = true;

    [HideInInspector]
    public Vector3 direction = Vector3.zero;
    public Vector3 curvedDirection = Vector3.zero;
    Vector3 currentVelocity;

    float rotationZ;
    float rotationX;
    float rotationY;

    /// <summary>
    /// OnRaceStart and OnFinish switch Update between input steering and centre locking.
    /// </summary>
    void OnRaceStart()
    {
        LockCenter = false;
    }

    void OnFinish()
    {
        LockCenter = true;
    }

    /// <summary>
    /// Sets a strength of 10, which MoveByInput uses to pull the nose back toward the tangent and
    /// then lets decay.
    /// </summary>
    void CorrectAngle()
    {
        pushBack = 10f;
    }

    void Start()
    {
        planeConfig = GetComponent<PlaneConfig>();
        playerInput = GameObject.FindGameObjectWithTag("Logic").GetComponent<PlayerInput>();
        Throttle = GameObject.FindGameObjectWithTag("Logic").GetComponent<ThrottleInput>();
        audioSource = GetComponent<AudioSource>();
    }

    /// <summary>
    /// Both movement methods return early until a spline has arrived through this event.
    /// </summary>
    void OnNextSegment(CEvent e)
    {
        spline = (CurvySpline)e.data;
    }

    void LateUpdate()
    {
        GetInput();
        ApplyInput();
    }

    void FixedUpdate()
    {
        // Passes the transform's position to the Rigidbody on each physics step, because the
        // movement itself writes the transform directly.
        GetComponent<Rigidbody>().MovePosition(transform.position);
    }

    // Update is called once per frame
    void Update()
    {
        if (!LockCenter)
        {
            MoveByInput();
        }
        else
        {
            LockToCenter();
        }
    }

    /// <summary>
    /// Last forward × tangent cross product, shared by both movers and the gizmo.
    /// </summary>
    Vector3 cross;
    void LockToCenter()
    {
        if (spline == null) return;
        // Samples the spline at the point nearest the plane: its tangent, its centre point and its
        // up vector.
        float tF = spline.GetNearestPointTF(transform.position);
        Vector3 tangent = spline.GetTangentFast(tF);
        Vector3 point = spline.GetExtrusionPointFast(tF, 0, 0);
        Vector3 up = spline.GetOrientationUpFast(tF);

        cross = Vector3.Cross(transform.forward, tangent);
        // Turns toward the tangent at a rate scaled by deltaTime while flying forward, drifts
        // toward the centre point at up to 5 units per second, then closes the height gap by at
        // most 0.1 per frame.
        transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(tangent, up), Time.deltaTime * 10f);
        transform.position += transform.forward * Time.deltaTime * Throttle.RelativeSpeed;
        transform.position = Vector3.MoveTowards(transform.position, point, Time.deltaTime * 5);
        Vector3 nP = transform.position;
        nP.y = Mathf.MoveTowards(nP.y, point.y, 0.1f);
        transform.position = nP;
    }

    void MoveByInput()
    {
        if (spline == null) return;
        float tF = spline.GetNearestPointTF(transform.position);
        Vector3 tangent = spline.GetTangentFast(tF);
        Vector3 point = spline.GetExtrusionPointFast(tF, 0, 0);

        canTurn = true;
        // Speed above the minimum as a fraction of MaxSpeed: MaxSpeed 100, MinSpeed 20 and
        // CurrentSpeed 60 give 0.6 − 0.2 = 0.4, a sound pitch of 1.2 and a yaw limit of 110.
        float speedNormilized = Throttle.CurrentSpeed / planeConfig.MaxSpeed;
        speedNormilized -= planeConfig.MinSpeed / planeConfig.MaxSpeed;
        if (audioSource)
        {
            audioSource.pitch = 1f + speedNormilized / 2f;
        }
        float rotationLimitY = 100f + (speedNormilized * 25f);
        cross = Vector3.Cross(transform.forward, tangent);

        // pushBack starts at 0, so this correction does nothing until CorrectAngle sets it; a
        // value of 10 gives a 0.1 slerp factor, which shrinks as pushBack loses its own size times
        // deltaTime each frame.
        transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(tangent, cross), 0.01f * pushBack);

        if (pushBack > 0f)
        {
            pushBack -= Time.deltaTime * pushBack;
        }

        // The bank angle eases toward 90 degrees times the horizontal input at
        // BankingRotationSpeed degrees per second and is kept within ±90.
        rotationZ = Mathf.MoveTowardsAngle(rotationZ, 90f * curvedDirection.x, planeConfig.BankingRotationSpeed * Time.deltaTime);

        rotationZ = Mathf.Clamp(rotationZ, -90f, 90f);

        // rotationY is a yaw rate: it eases toward the speed-dependent limit times the input, and
        // the line below adds it to the heading in degrees per second.
        rotationY = Mathf.MoveTowards(rotationY, rotationLimitY * curvedDirection.x, planeConfig.BankingRotationSpeed * Time.deltaTime);
        rotationY = Mathf.Clamp(rotationY, -rotationLimitY, rotationLimitY);

        // Pitch comes from the spline's orientation, heading accumulates the yaw rate, and roll is
        // the negated bank.
        transform.localEulerAngles = new Vector3(spline.GetOrientationFast(tF).eulerAngles.x, transform.localEulerAngles.y + (canTurn ? rotationY * Time.deltaTime : 0), -rotationZ);

        transform.position += transform.forward * Time.deltaTime * Throttle.RelativeSpeed;

        Vector3 nP = transform.position;
        // Only the height is pulled to the spline; the sideways position is left to steering.
        nP.y = Mathf.MoveTowards(nP.y, point.y, 0.1f);
        transform.position = nP;
    }


    void ApplyInput()
    {
    }

    void GetInput()
    {
        
        // Without a PlayerInput, the previous direction values are kept.
        if (playerInput != null)
        {
            direction = playerInput.Direction;
            curvedDirection = playerInput.CurvedDirection;
        }
    }

    void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        // Shows the last cross vector as a 10-unit red line in the Scene view.
        Gizmos.DrawLine(transform.position, transform.position + cross * 10);
    }
}
