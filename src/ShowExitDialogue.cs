/*
 * Asks the player to confirm leaving the race through a spawned ConfirmDialogue. OnShow builds it
 * and blocks input under GroupParent, OnCancel restores input and removes the dialogue, and
 * OnConfirm reports the quit and loads the MainHub scene.
 */
using ElnoNix;
using UnityEngine;

public class ShowExitDialogue : MonoBehaviour {
    public GameObject Dialogue;
    private GameObject instance;
    public GameObject GroupParent;

    void Start()
    {
    }

    public void OnShow()
    {
        instance = Instantiate(Dialogue);
        ConfirmDialogue confirmDialogue = instance.GetComponent<ConfirmDialogue>();

        // Parenting under the root with worldPositionStays false keeps the prefab's local layout,
        // and the zeroed local position then centres it.
        instance.transform.SetParent(transform.root, false);
        confirmDialogue.TabText.text = "Exit";
        confirmDialogue.Context.text = "Are you sure?";
        confirmDialogue.OnConfirm = OnConfirm;
        confirmDialogue.OnCancel = OnCancel;

        confirmDialogue.GetComponent<RectTransform>().localPosition = Vector3.zero;

        GroupParent.GetComponent<CanvasGroup>().interactable = false;

    }

    void OnCancel()
    {
        GroupParent.GetComponent<CanvasGroup>().interactable = true;
        Destroy(instance);
    }

    void OnConfirm()
    {
        if (AnalyticsDispatcher.The != null)
        {
            AnalyticsDispatcher.The.dispatch("quit_race_event");
        }

        // Records the hangar as the screen to return to before the scene changes.
        GlobalGameManager.ReturnScreen = MainScreenController.ID_Hangar;
        if (LoadingScreen.Instance)
        {
            LoadingScreen.Instance.Load("MainHub");
        }
        else
        {
            Application.LoadLevel("MainHub");
        }

    }
}
