/*
 * Gives a plane's shop name, price and purchase state through IVehicleMeta, and reports speed,
 * control and acceleration by reading the PlaneConfig on the same object.
 */
using UnityEngine;

[RequireComponent(typeof(PlaneConfig))]
public class PlaneMeta : MonoBehaviour,IVehicleMeta {
	private PlaneConfig pc;
	public string VehicleName;
	public int Price;
	public bool Unlocked;

	void Awake(){
			// Set in Awake, so the stat getters work only after Awake has run.
			pc = GetComponent<PlaneConfig>();
	}


	public string Name{ get {
			return VehicleName;
		}
	}
	public int PriceTag { get {
			return Price;
		}
	}
	
	public bool IsPurchased { get
	{
		return Unlocked;
	}
	 set
	{
		Unlocked = value;
	}}

	public float Speed { get
	{
		return pc.MaxSpeed;
	} }
	
	/// <summary>
	/// Control is reported as BankingDeacceleration.
	/// </summary>
	public float Control { get
	{
		return pc.BankingDeacceleration;
	} }
	
	public float Acceleration { get
	{
		return pc.Acceleration;
	} }
}
