/*
 * On scene load, spawns the selected vehicle at the start of the path, aims the spline follower at
 * it and restores its saved health; does nothing without a GlobalGameManager.
 */
using UnityEngine;
using System.Linq;
public class PlayerSetup : MonoBehaviour {

	// Use this for initialization
	void Awake () {
        if (GlobalGameManager.Instance!=null) {
            var playerDp = GameObject.FindGameObjectWithTag("StartingPath").transform.GetChild(0);
            var player = Instantiate(GlobalGameManager.Instance.Vehicles[GlobalGameManager.LastSelectedVehicle]);
            // Cuts the clone suffix, e.g. Jet(Clone) becomes Jet, so the name matches the prefab.
            player.name = player.name.Split('(').First();
            var follow = GameObject.Find("SplineFollow");
            var lr = follow.GetComponent<LimitRadius>();
            lr.target = player;
            player.transform.position = playerDp.position;
            player.transform.LookAt(playerDp);

            var meta = player.GetComponent(typeof(IVehicleMeta)) as IVehicleMeta;
            // Health is stored under the vehicle name plus Health; without a save, the prefab's
            // own HealthData stays.
            var h = Data.LoadObject<HealthData>(meta.Name + "Health");
            if (h != null) {
                player.GetComponent<Health>().Data = h;
            }
        }
	}

}
