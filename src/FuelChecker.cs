/*
 * Sets a group of buttons to interactable from fuel, repair and vehicle-lock events.
 */
using UnityEngine;

using UnityEngine.UI;

public class FuelChecker : MonoBehaviour {
    public Button[] buttons;
    public bool NeedSrepairs;
    public bool VehicleIsLocked;

    void OnVehicleLockFree() {
        VehicleIsLocked = false;
    }

    void OnVehicleLock() {
        VehicleIsLocked = true;
    }

    void OnRepairStatus(CEvent e) {
        NeedSrepairs = (bool)e.data;
    }

    void OnNextEnabled() {
        // Buttons turn on only when all of these hold: the profile has fuel, no repairs are needed
        // and the vehicle is unlocked. The profile's fuel is read here, not the event value.
        if (buttons != null && GlobalGameManager.Profile.Fuel > 0 && !NeedSrepairs && !VehicleIsLocked) {
            for (int i = 0; i < buttons.Length; i++) {
                buttons[i].interactable = true;
            }
        }
    }

    void OnNextDisabled() {
        if (buttons != null) {
            for (int i = 0; i < buttons.Length; i++) {
                buttons[i].interactable = false;
            }
        }
    }

    void OnChange(CEvent e) {
        // A positive count tries to enable the buttons, subject to the checks above; zero or less
        // always disables them.
        int f = (int)e.data;
        if(f > 0) {
            OnNextEnabled();
        } else {
            OnNextDisabled();
        }
    }

    void UseFuel() {
        // The profile is saved straight after the decrement so the spent fuel persists.
        GlobalGameManager.Profile.Fuel--;
        Data.SaveProgress(GlobalGameManager.Profile);
    }
}
