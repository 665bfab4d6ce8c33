/*
 * Each frame eases speed, camera distance and height, and dust particles toward either throttled
 * or idle targets. It then writes the scaled speed into the spline controller. Throttled means
 * input is held, the track collider reports Center, and throttle is not locked. ForceThrottle
 * overrides all three and targets ForceSpeedMax instead of the plane's max. The four small
 * handlers toggle the lock and force flags.
 */
using UnityEngine;

[RequireComponent(typeof(PlayerInput))]
public class ThrottleInput : MonoBehaviour 
{
    [HideInInspector]
    public PlaneConfig planeConfig;

    PlayerInput playerInput;
    FluffyUnderware.Curvy.Controllers.SplineController spline;

    ParticleSystem dust;
    TrackCollider trackCollider;

    Follow cam;

    public float CurrentSpeed;
    public float RelativeSpeed;

    /// <summary>
    /// LockThrottle blocks the player's throttle. ForceThrottle drives the plane toward
    /// ForceSpeedMax whatever the input.
    /// </summary>
    public bool LockThrottle = false;
    public bool ForceThrottle = false;

    /// <summary>
    /// Scale from plane speed to spline speed. For example, 100 at 0.25 moves the controller at 25.
    /// </summary>
    public float Ratio = 0.25f;
    public float ForceSpeedMax = 30.0f;

    /// <summary>
    /// Camera targets: the Max values are approached while throttled, the plain ones while idle,
    /// each at 0.1 per frame.
    /// </summary>
    public float CamHeight = 4.0f;
    public float CamHeightMax = 5f;
    public float MaxCamTrottleDistance = 17f;
    public float MinCamTrottleDistance = 10f;

    void Start()
    {
        planeConfig = GameObject.FindGameObjectWithTag("Player").GetComponent<PlaneConfig>();
        playerInput = GetComponent<PlayerInput>();
        spline = GameObject.FindGameObjectWithTag("SplineFollow").GetComponent<FluffyUnderware.Curvy.Controllers.SplineController>();
        trackCollider = GetComponent<TrackCollider>();
        cam = Camera.main.GetComponent<Follow>();
    }

    void OnThrottleUnLock(){ LockThrottle = false; }
    void OnThrottleLock() { LockThrottle = true; }

    void OnSpeedLock(){ ForceThrottle = true; }
    void OnSpeedUnLock(){ ForceThrottle = false; }

    void Update()
    {
        // && binds before ||, so ForceThrottle alone is enough, even when locked or off-centre.
        if (playerInput.throttle && trackCollider.Center && !LockThrottle || ForceThrottle)
        {
            // Cam
            cam.distance = Mathf.MoveTowards(cam.distance, MaxCamTrottleDistance, 0.1f);
            cam.height = Mathf.MoveTowards(cam.height, CamHeightMax, 0.1f);

            // Speed
            CurrentSpeed = Mathf.MoveTowards(CurrentSpeed, ForceThrottle? ForceSpeedMax : planeConfig.MaxSpeed, planeConfig.Acceleration);

            // Ratioed values
            RelativeSpeed = CurrentSpeed * Ratio;
            spline.Speed = RelativeSpeed;

            if(dust)
            {
                dust.startSpeed = Mathf.MoveTowards(dust.startSpeed, spline.Speed * 3, 1);
                dust.enableEmission = true;
            }
        }
        else
        {
            // Cam
            cam.distance = Mathf.MoveTowards(cam.distance, MinCamTrottleDistance, 0.1f);
            cam.height = Mathf.MoveTowards(cam.height, CamHeight, 0.1f);

            // Speed
            CurrentSpeed = Mathf.MoveTowards(CurrentSpeed, planeConfig.MinSpeed, planeConfig.Deacceleration);

            // Ratioed values
            RelativeSpeed = CurrentSpeed * Ratio;
            spline.Speed = RelativeSpeed;

            // Trails
            if (dust)
            {
                dust.startSpeed = Mathf.MoveTowards(dust.startSpeed, spline.Speed, 1);
                // Emission switches off once speed has fallen to MinSpeed.
                if (CurrentSpeed / planeConfig.MaxSpeed <= planeConfig.MinSpeed / planeConfig.MaxSpeed)
                {
                    dust.enableEmission = false;
                }
            }
        }
    }
	
}
