/*
 * Builds the end-of-race results panel and settles the race's rewards. Start finds the Timer,
 * score and goal-counter components on the object tagged "Logic", shows the race time, and turns
 * the score into a list of text lines that a tween reveals one per loop. It also adds the score to
 * the profile's cash, takes a penalty-based amount off the player vehicle's saved health, and
 * saves both. Retry and Continue are disabled when the vehicle is wrecked or out of fuel. The
 * public methods then pick which scene to load next.
 */
using UnityEngine;
using System.Collections.Generic;

using DG.Tweening;
using UnityEngine.UI;
using ElnoNix;

public class FinishStats : MonoBehaviour {
    public GameObject FinishBanner;
    public GameObject FinishStatsContainer;
    public GameObject NewRecord;
    public GameObject PerfectBonus;
    public Text CurrentTime;
    public Text PreviousBest;
    public Text Bonus;
    public Button ExitButton;
    public Button ContinueButton;
    public Button RetryButton;

    private Timer timer;
    private IScoreProcessor score;
    private IGoalCounter counter;
    /// <summary>
    /// Bonus lines waiting to be shown; OnComplete appends them in order, using index as the
    /// cursor.
    /// </summary>
    private List<string> textList;
    private int index;
    private bool newRecord;
    private HealthData h;

    void Start() {
        textList = new List<string>();
        // newRecord is only set by the OnNewRecord message, and ShowBonus reads
        // NewRecord.activeSelf, so this must run before ShowBonus.
        NewRecord.SetActive(newRecord);
        PerfectBonus.SetActive(false);
        if (GameObject.FindGameObjectWithTag("Logic")) {
            timer = GameObject.FindGameObjectWithTag("Logic").GetComponent<Timer>();
        }
        if(timer) {
            CurrentTime.text = timer.GetTimeStamp();
        }
        score = GameObject.FindGameObjectWithTag("Logic").GetComponent(typeof(IScoreProcessor)) as IScoreProcessor;
        counter = GameObject.FindGameObjectWithTag("Logic").GetComponent(typeof(IGoalCounter)) as IGoalCounter;
        // The text is cleared here because the tween steps add to it line by line.
        Bonus.text = string.Empty;
        ShowBonus();
        
        //Handle Health Data
        HandleHealthData();

        // h is filled by HandleHealthData, so that call must come before this line; wrecked means
        // health at or near zero, or no fuel left.
        bool isBroken = (h.Current == 0f || Mathf.Approximately(h.Current, 0f)) || GlobalGameManager.Profile.Fuel == 0;
        RetryButton.interactable = !isBroken;
        ContinueButton.interactable = !isBroken;
    }

    void HandleHealthData() {
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        IVehicleMeta meta = player.GetComponent(typeof(IVehicleMeta)) as IVehicleMeta;
        h = player.GetComponent<Health>().Data; 
        
        // Each penalty costs 15 health, clamped at zero: for example, 40 health with 3 penalties
        // gives 40 - 45 = -5, which is stored as 0.
        h.Current -= score.GetPenalty() * 15;
        h.Current = h.Current < 0f ? 0f : h.Current;
        // The health is saved under the vehicle's Name plus "Health", so each vehicle keeps its
        // own value.
        Data.SaveObject(h, meta.Name + "Health");
    }

    void OnNewRecord() {
        newRecord = true;
    }

    void ShowBonus() {
        float x = 0f;
        int loops = 0;
        // Each added line bumps loops so the tween runs once per entry; for a new record, one
        // penalty and the total, loops is 3.
        if (NewRecord.activeSelf) {
            loops++;
            textList.Add("<color=#68C8E8FF>New Record:    " + (10 * score.GetBaseScore()) + "</color>\n");
        }
        if(counter.GetCount() > 0) {
            loops++;
            textList.Add("Targets: <color=white>(" + counter.GetCount() + "x)</color> =" + counter.GetCount() * score.GetBaseScore() + "\n");
        }
        if(score.GetMaxCombo() > 0) {
            loops++;
            textList.Add("MaxCombo: <color=white>(" + score.GetMaxCombo() + "x)</color> =" + score.GetMaxCombo() * score.GetBaseScore() + "\n");
        }
        if (score.GetPenalty() > 0) {
            loops++;
            textList.Add("<color=red>Penalty: " + score.GetPenalty() + "x = -" + (score.GetPenalty() * score.GetBaseScore()) + "</color>");
        }
        // The total line is always added, so the list and loops are never empty.
        loops++;
        textList.Add("\n-------------------------\n" + "$" + score.GetScore());
        // The tween counts 0 to 1 over 0.7 s, repeated loops times; each completed step calls
        // OnComplete, so one line appears every 0.7 s and index stays within textList.
        DOTween.To(() => x, (y) => x = y, 1, 0.7f).SetLoops(loops).OnStepComplete(OnComplete);

        if(GlobalGameManager.Profile != null) {
            // Cash is credited here, once per Start, rather than when the lines finish showing.
            GlobalGameManager.Profile.Cash += score.GetScore();
            Data.SaveProgress(GlobalGameManager.Profile);    
        }
    }

    void OnComplete() {
        Bonus.text += textList[index++];
    }

    public void Retry() {
        if (LoadingScreen.Instance) {
            LoadingScreen.Instance.Load(Application.loadedLevelName);
        } else {
            Application.LoadLevel(Application.loadedLevel);
        }
    }

    public void LevelSelect() {
        // A single-lap finish reloads the same scene in three-lap mode.
        if (GlobalGameManager.mode == RaceModes.SingleLap) {
            GlobalGameManager.mode = RaceModes.ThreeLap;
            if (LoadingScreen.Instance) {
                LoadingScreen.Instance.Load(Application.loadedLevel);
            } else {
                Application.LoadLevel(Application.loadedLevel);
            }
        } else {
            // After a three-lap finish, the next build index is loaded in single-lap mode, or
            // MainHub if this is the last scene.
            if (Application.loadedLevel < Application.levelCount - 1) {
                GlobalGameManager.mode = RaceModes.SingleLap;
                if (LoadingScreen.Instance) {
                    LoadingScreen.Instance.Load(Application.loadedLevel + 1);
                } else {
                    Application.LoadLevel(Application.loadedLevel + 1);
                }
            } else {
                if (LoadingScreen.Instance) {
                    LoadingScreen.Instance.Load("MainHub");
                } else {
                    Application.LoadLevel("MainHub");
                }
            }
        } 
    }

    public void ExitToHanger() {
        // Tells MainScreenController to open the hangar screen on arrival.
        GlobalGameManager.ReturnScreen = MainScreenController.ID_Hangar;
        if (LoadingScreen.Instance) {
            LoadingScreen.Instance.Load("MainHub");
        } else {
            Application.LoadLevel("MainHub");
        } 
    }
}
