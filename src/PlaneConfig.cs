/*
 * Flight tuning values for a plane; the Range attributes only bound the inspector sliders, and
 * MaxSpeed and MinSpeed have no bounds. PlaneMeta reads some of them as stats.
 */
using UnityEngine;

public class PlaneConfig : MonoBehaviour {
    [Range(0, 10)]
    public float ClimbAcceleration = 1f;
    [Range(0, 10)]
    public float BankingAcceleration = 0.1f;
    [Range(0, 1)]
    public float BankingDeacceleration = 0.1f;
    [Range(0, 50)]
    public float MaxBankingSpeed = 15f;
    [Range(0, 1000)]
    public float BankingRotationSpeed = 0.5f;
    public float MaxSpeed = 230f;
    public float MinSpeed = 30f;

    [Range(0, 10)]
    public float Acceleration = 0.9f;
    [Range(0, 10)]
    public float Deacceleration = 0.9f;
}
