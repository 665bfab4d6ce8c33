/*
 * Prompts for a store rating after repeated starts, using PlayerPrefs to keep a start counter, a
 * cancel flag with the day it was set, and an already-rated flag across sessions. Start decides
 * whether to show the ConfirmDialogue; OnCancel snoozes the prompt, and OnConfirm stops it for
 * good after opening the store page.
 */
using UnityEngine;

public class ShowRateDialogue : MonoBehaviour {
    public GameObject Dialogue;
    private GameObject instance;

    public GameObject GroupParent;
    public string BundleId;

    void Start()
    {
        // Starting from 0, starts one to six raise the counter to 6 and destroy this object; the
        // seventh start finds 6 > 5 and shows the dialogue.
        int countDown = PlayerPrefs.GetInt("RateThisCountDown", 0);

        //the cancel flag is reset once more than one day has passed
        if (PlayerPrefs.GetInt("CancelRate", 0) == 1)
        {
            if (!PlayerPrefs.HasKey("DateTime"))
            {
                // The value is a day number counted from year one; it is stored here when the
                // cancel flag exists without a date.
                PlayerPrefs.SetInt("DateTime", (int)(System.DateTime.Now.Ticks / System.TimeSpan.TicksPerDay));
            }
            else if (((int)(System.DateTime.Now.Ticks / System.TimeSpan.TicksPerDay) - PlayerPrefs.GetInt("DateTime")) > 1)
            {
                // If the cancel happened on day N, the flag clears on day N+2 or later, because
                // day N+1 gives a difference of only 1.
                PlayerPrefs.SetInt("CancelRate", 0);
            }
        }


        if (PlayerPrefs.GetInt("AlreadyRated", 0) != 1 && PlayerPrefs.GetInt("CancelRate", 0) != 1)
        {
            if (countDown > 5)
            {
                OnShow();
                PlayerPrefs.SetInt("RateThisCountDown", 0);
            }
            else
            {
                countDown++;
                PlayerPrefs.SetInt("RateThisCountDown", countDown);
                Destroy(this.gameObject);
            }
        }
        

        
    }

    public void OnShow()
    {
        instance = Instantiate(Dialogue);
        ConfirmDialogue confirmDialogue = instance.GetComponent<ConfirmDialogue>();

        instance.transform.SetParent(transform.root, false);
        confirmDialogue.OnConfirm = OnConfirm;
        confirmDialogue.OnCancel = OnCancel;

        confirmDialogue.GetComponent<RectTransform>().localPosition = Vector3.zero;

        if (GroupParent)
        {
            GroupParent.GetComponent<CanvasGroup>().interactable = false;
        }
    }

    void OnCancel()
    {
        // The flag and today's day number together feed the reset check in Start.
        PlayerPrefs.SetInt("CancelRate", 1);
        PlayerPrefs.SetInt("DateTime", (int)(System.DateTime.Now.Ticks / System.TimeSpan.TicksPerDay));
        if (GroupParent)
        {
            GroupParent.GetComponent<CanvasGroup>().interactable = true;
        }
        Destroy(instance);
    }

    void OnConfirm()
    {
        PlayerPrefs.SetInt("AlreadyRated", 1);
        Application.OpenURL("http://market.android.com/details?id=" + BundleId + "&hl=en");
        if (GroupParent)
        {
            GroupParent.GetComponent<CanvasGroup>().interactable = true;
        }
        Destroy(instance);
    }
}
