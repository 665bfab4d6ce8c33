/*
 * Asks the player to confirm restarting the current scene through a spawned ConfirmDialogue.
 * OnShow blocks input under GroupParent while the dialogue is open, OnCancel restores input and
 * removes it, and OnConfirm reports the retry and reloads the scene.
 */
using ElnoNix;
using UnityEngine;

public class ShowRetryDialogue : MonoBehaviour {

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

        instance.transform.SetParent(transform.root, false);
        confirmDialogue.TabText.text = "Retry ?";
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
            AnalyticsDispatcher.The.dispatch("retry_event");
        }
        if (LoadingScreen.Instance)
        {
            // The scene is reloaded by name through the loading screen when one exists, and
            // otherwise by build index directly, so either way the current scene restarts.
            LoadingScreen.Instance.Load(Application.loadedLevelName);
        }
        else
        {
            Application.LoadLevel(Application.loadedLevel);
        }
    }
}
