using UnityEngine;

/// <summary>
/// Manages global game parameters
/// </summary>
public class GlobalGameManager : MonoBehaviour {
    /// <summary>
    /// Controls Return Screen from shop
    /// if set it will return where it should return to and goes back to 0
    /// </summary>
    public static int ReturnScreen = 0;

    /// <summary>
    /// Last Selectedd Level for Quick Battle, the cursor will return from
    /// Results or Favourite causes another back to later the user can start at the same level
    /// That the cursor is at
    /// </summary>
    public static int LastSelectedLevel = 0;
    /// <summary>
    /// Last Selected Plane causes only not to delete it inbetween screens
    /// </summary>
    public static int LastSelectedVehicle = 0;

    public static GameObject SelectedVehicle;
    public static string SelectedLevel;
    /// <summary>
    /// Instance of the class, used as singleton
    /// </summary>
    public static GlobalGameManager Instance;
    /// <summary>
    /// Contains all the plane options
    /// </summary>
    public GameObject[] Vehicles;

    public static SkinConfigCollection CurrentVehicleConfig;

    /// <summary>
    /// Gets the profile
    /// </summary>
    public static PlayerProfile Profile {
        get;
        private set;
    }
    /// <summary>
    /// whether this is first play
    /// </summary>
    public static bool IsFirstPlay {
        get;
        private set;
    }
    public static RaceModes mode = RaceModes.NONE;
    /// <summary>
    /// Loading runs before the duplicate check, so a duplicate manager reloads the profile into the
    /// static Profile before it is destroyed.
    /// </summary>
    void Awake() {
        LoadProfile();
        if (Instance == null) {
            Debug.Log(gameObject.name);
            Instance = this;
            // The first instance survives scene loads; later ones are destroyed, leaving one for
            // the session.
            DontDestroyOnLoad(gameObject);
        }
        else {
            Destroy(gameObject);
        }
    }
    /// <summary>
    /// Loads the profile, and if it doesnt exist
    /// creates one out of thin air and saves it
    /// </summary>
    private void LoadProfile() {
         Profile = Data.LoadProgress();
        

        // No saved progress means a fresh profile is made and saved at once, and this is a first
        // play.
        if (Profile == null) {
            IsFirstPlay = true;
            
            Profile = new PlayerProfile();
            Data.SaveProgress(Profile);
        }
        else {
            // With a saved profile, first play follows the IsFirstPlay preference, which defaults
            // to first play when unset.
            if (PlayerPrefs.GetInt("IsFirstPlay", 1) == 1)
                IsFirstPlay = true;
            else
                IsFirstPlay = false;

        }
    }
}
