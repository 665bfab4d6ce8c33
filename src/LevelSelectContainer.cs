/*
 * Holds one level card in the selection carousel; CheckLock copies IsUnlocked onto its lock icon,
 * buttons, time tables and two object lists.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelSelectContainer : MonoBehaviour {
    public bool IsUnlocked;
    public string Name;
    public Text Title;
    public Texture BG;
    public GameObject Lock;
    public Button[] Buttons;
    public Text[] TimeTables;
    public GameObject[] HideObjectsOnLock;
    public GameObject[] ShowObjectsOnlock;

    void Start() {
        SetTitle();
    }

    /// <summary>
    /// When locked, Lock and ShowObjectsOnlock are shown, buttons are disabled, and time tables and
    /// HideObjectsOnLock are hidden; unlocking reverses each of these. Every array must be
    /// assigned, since each loop reads Length.
    /// </summary>
    public void CheckLock() {
        Lock.SetActive(!IsUnlocked);
        for (int i = 0; i < Buttons.Length; i++) {
            Buttons[i].interactable = IsUnlocked;
        }

        for (int i = 0; i < TimeTables.Length; i++) {
            TimeTables[i].gameObject.SetActive(IsUnlocked);
        }

        for (int i = 0; i < HideObjectsOnLock.Length; i++) {
            HideObjectsOnLock[i].SetActive(IsUnlocked);
        }
        for (int i = 0; i < ShowObjectsOnlock.Length; i++) {
            ShowObjectsOnlock[i].SetActive(!IsUnlocked);
        }
    }

    public void SetTitle() {
        Title.text = Name;
    }
}
