/*
 * Runs a sliding carousel of level cards. All cards but the first start 2000 units to the right.
 * Next and Previous slide the current card out, change the index, slide the new card to the
 * centre, then refresh arrows, background and lock state. Start replays OnNext to return to the
 * last level chosen. The start buttons record the choice in GlobalGameManager and load the card's
 * scene.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

using ElnoNix;

public class LevelSelect : MonoBehaviour {
    public GameObject Next;
    public GameObject Previous;

    /// <summary>
    /// Cards in display order; current indexes into this array.
    /// </summary>
    public LevelSelectContainer[] levels;

    public RawImage BG1;
    public RawImage BG2;

    private int current;
    private LevelSelectContainer currentContainer;

    public float BGFadeSpeed = 0.1f;
    void Start() {
        currentContainer = levels[current];
        SetupLayout();
        CheckLock();
        UpdateControls();
        SetupBG();
        UpdatePosition();
    }

    void UpdatePosition() {
        // OnNext is replayed once per step, so a stored value of 2 gives two slides and leaves
        // current at 2.
        for (int i = 0; i < GlobalGameManager.LastSelectedLevel; i++) {
            OnNext();
        }
    }

    void SetupBG() {
        // Even indexes load BG1 and odd indexes load BG2.
        if (current % 2 == 0) {
            BG1.texture = levels[current].BG;
        } else {
            BG2.texture = levels[current].BG;
        }
    }

    /// <summary>
    /// Only BG1's alpha changes: it fades to 1 on even indexes and to 0 on odd ones, linearly over
    /// BGFadeSpeed seconds.
    /// </summary>
    void SwapBG() {
        if (current % 2 == 0) {
            DOTween.ToAlpha(() => BG1.color, (x) => BG1.color = x, 1, BGFadeSpeed).SetEase(Ease.Linear);
        } else {
            DOTween.ToAlpha(() => BG1.color, (x) => BG1.color = x, 0, BGFadeSpeed).SetEase(Ease.Linear);
        }
    }

    void SetupLayout() {
        if (levels != null) {
            // Starts at 1 so the first card stays where it was placed.
            for (int i = 1; i < levels.Length; i++) {
                RectTransform rect = levels[i].GetComponent<RectTransform>();
                rect.localPosition = rect.localPosition + new Vector3(2000f, 0f, 0f);
            }
        }
    }
    void UpdateControls() {
        if (current == levels.Length - 1) {
            Next.SetActive(false);
        } else {
            Next.SetActive(true);
        }

        if (current == 0) {
            Previous.SetActive(false);
        } else {
            Previous.SetActive(true);
        }
    }

    void MoveOutLeft() {
        RectTransform rect = currentContainer.GetComponent<RectTransform>();
        // The outgoing card goes to an absolute x of -1500, while MoveOutRight shifts relative to
        // where the card already is.
        DOTween.To(() => rect.localPosition, (x) => rect.localPosition = x, new Vector3(-1500f, 0f, 0f), 0.5f)
            .SetEase(Ease.OutQuint);
    }

    void MoveOutRight() {
        RectTransform rect = currentContainer.GetComponent<RectTransform>();
        DOTween.To(() => rect.localPosition, (x) => rect.localPosition = x, rect.localPosition + new Vector3(1500f, 0f, 0f), 0.5f)
            .SetEase(Ease.OutQuint);
    }

    void CheckLock() {
        currentContainer.CheckLock();
    }

    void MoveInRight() {
        RectTransform rect = currentContainer.GetComponent<RectTransform>();
        DOTween.To(() => rect.localPosition, (x) => rect.localPosition = x, Vector3.zero, 0.5f)
            .SetEase(Ease.OutQuint);
    }

    void MoveInLeft() {
        RectTransform rect = currentContainer.GetComponent<RectTransform>();
        DOTween.To(() => rect.localPosition, (x) => rect.localPosition = x, Vector3.zero, 0.5f)
            .SetEase(Ease.OutQuint);
    }

    public void OnNext() {
        // The outgoing animation must start before current changes, because the move methods
        // animate currentContainer.
        MoveOutLeft();
        if (current != levels.Length) {
            current++;
        }

        SetCurrentLevel();

        MoveInRight();

        UpdateControls();
        SetupBG();
        SwapBG();
        CheckLock();
    }

    void SetCurrentLevel() {
        currentContainer = levels[current];
    }

    public void OnPrevious() {
        MoveOutRight();
        if (current != 0) {
            current--;
        }

        SetCurrentLevel();

        MoveInLeft();

        UpdateControls();
        SetupBG();
        SwapBG();
        CheckLock();
    }

    public void StartSingleRace() {
        GlobalGameManager.mode = RaceModes.SingleLap;
        LoadLevel();
    }

    public void StartThreeLapRace() {
        GlobalGameManager.mode = RaceModes.ThreeLap;
        LoadLevel();
    }

    void LoadLevel() {
        // Stored so UpdatePosition returns the carousel to this card next time.
        GlobalGameManager.LastSelectedLevel = current;
        GlobalGameManager.SelectedLevel = levels[current].Name;
        Dispatcher.The.dispatch("before_race_start");
        if(LoadingScreen.Instance) {
            LoadingScreen.Instance.Load(currentContainer.Name);
        } else {
            Application.LoadLevel(currentContainer.Name);
        }
        
    }
}
