/*
 * Reports the chosen vehicle, level and lap mode as analytics hits.
 */
using UnityEngine;

public class GASelectedSetup : MonoBehaviour {


	public GASelectedSetup()
	{
	}

	void SendData()
	{
		// The vehicle label is the Name from the selected vehicle's IVehicleMeta component.
		Analytics.gua.sendEventHit(AnalyticEvents.VEHICLE_SELECTED, (GlobalGameManager.SelectedVehicle.GetComponent(typeof(IVehicleMeta)) as IVehicleMeta).Name, null, 0);
		Analytics.gua.sendEventHit(AnalyticEvents.LEVEL_SELECTED, GlobalGameManager.SelectedLevel, null, 0);
	
		// Modes other than SingleRace and ThreeLap send no lap-mode hit.
		if (GlobalGameManager.mode == RaceModes.SingleRace)
		{
			Analytics.gua.sendEventHit(AnalyticEvents.LAP_MODE, AnalyticEvents.SINGLE_LAP, null, 0);
		}
		else if (GlobalGameManager.mode == RaceModes.ThreeLap)
		{
			Analytics.gua.sendEventHit(AnalyticEvents.LAP_MODE, AnalyticEvents.THREE_LAP, null, 0);
		}
	}
}
