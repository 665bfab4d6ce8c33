/*
 * Switches between the title, hangar and level-select screens behind a fade. SwitchScreen stores
 * the target id and fades out, and OnFadeOut activates the target, hides the previous screen and
 * fades back in. Start opens GlobalGameManager.ReturnScreen.
 */
using UnityEngine;

using DG.Tweening;

public class MainScreenController : MonoBehaviour {
    public const int ID_TitleScreen = 0;
    public const int ID_Hangar = 1;
    public const int ID_LevelSelect = 2;

    public GameObject TitleScreen;
    public GameObject VehicleSelectScreen;
    public GameObject LevelSelectScreen;

    private GameObject currentScreen;
    private int selected = 0;

    void Start() {
        currentScreen = TitleScreen;
        // OnFadeOut is called directly, so the opening screen appears without a fade-out first.
        selected = GlobalGameManager.ReturnScreen;
        OnFadeOut();
    }

    public void SwitchScreen(int s) {
        selected = s;
        // All three ids fade the same way; an unknown id stores selected but starts no fade.
        switch (s) {
            case ID_TitleScreen:
                FaderPanel.Instance.FadeOut(OnFadeOut);
                break;

            case ID_Hangar:
                FaderPanel.Instance.FadeOut(OnFadeOut);
                break;

            case ID_LevelSelect:
                FaderPanel.Instance.FadeOut(OnFadeOut);
                break;
        }
    }

    void OnFadeOut() {
        switch (selected) {
            case ID_TitleScreen:
                TitleScreen.SetActive(true);
                // The target is turned on first, and the previous screen stays on only if it is
                // the target; going from hangar to hangar leaves it visible.
                currentScreen.SetActive(currentScreen == TitleScreen ? true : false);
                currentScreen = TitleScreen;
                break;

            case ID_Hangar:
                VehicleSelectScreen.SetActive(true);
                currentScreen.SetActive(currentScreen == VehicleSelectScreen ? true : false);

                currentScreen = VehicleSelectScreen;
                break;

            case ID_LevelSelect:
                LevelSelectScreen.SetActive(true);

                currentScreen.SetActive(currentScreen == LevelSelectScreen ? true : false);

                currentScreen = LevelSelectScreen;
                break;
        }
        FaderPanel.Instance.FadeIn(null);
    }
}
