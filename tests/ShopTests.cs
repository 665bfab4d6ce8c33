/*
 * Exercises the hangar-side screens: buying fuel and reward videos, the race button's enable
 * rules, the level-select carousel, confirm dialogues, the rate prompt, profile deletion and small
 * menu helpers. Hub saves a profile and then builds a scene whose objects are wired to the shared
 * Dispatcher through RaceLevel.Listen. Most tests therefore act by dispatching event names and
 * then read the UI state, the in-memory Profile and what Data persisted. Levels builds on Hub, and
 * Race is used as a scene builder. Dialogue tests find the spawned copy by name through Shown, and
 * frames are stepped explicitly so tweened values can be checked midway and at rest.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static GlobalGameManager;

public class ShopTests : EngineTest
{
    /// <summary>
    /// Every listener in this file is hooked to the main Dispatcher rather than the input one.
    /// </summary>
    const EventListener.DispatcherName D = EventListener.DispatcherName.Dispatcher;
    GameObject panel, pop;
    Button race;
    Text cash;
    Transform bars;
    CanvasGroup group;

    /// <summary>
    /// Creates a named child under parent at the origin with a RectTransform and a T, and returns
    /// the T component.
    /// </summary>
    static T UI<T>(GameObject parent, string name) where T : Component =>
        RaceLevel.Child(parent, name, Vector3.zero, typeof(RectTransform), typeof(T)).GetComponent<T>();

    /// <summary>
    /// Colour of the i-th fuel bar. The asserts read green as filled and grey as empty.
    /// </summary>
    Color Bar(int i) => bars.GetChild(i).GetComponent<Image>().color;

    /// <summary>
    /// Saves the profile before building, so the Profile seen by later asserts starts from this
    /// cash and fuel. The optional callback runs last inside the same build to add extra scene
    /// objects.
    /// </summary>
    void Hub(int cashAmount, int fuel, Action more = null)
    {
        Data.SaveProgress(new PlayerProfile { Cash = cashAmount, Fuel = fuel });
        PlayerLoop.Build(() =>
        {
            new GameObject("GlobalGameManager", typeof(GlobalGameManager));
            GlobalSoundPlayer sp = new GameObject("Sound", typeof(AudioSource)).AddComponent<GlobalSoundPlayer>();
            // Both clips are set so the sound asserts can tell the normal notification from the
            // error one in PlayedOneShots.
            sp.Notification = new AudioClip();
            sp.NotificationError = new AudioClip();
            GameObject logic = new GameObject("Logic", typeof(Dispatcher));
            panel = new GameObject("FuelPanel", typeof(FuelPurchase), typeof(ShowRewardAd));
            // The panel starts inactive so that show_fuel_panel is seen to turn it on.
            panel.SetActive(false);
            bars = new GameObject("Bars", typeof(FuelCounter)).transform;
            // Ten bar images: a full tank of 10 fuel lights all of them, so Bar(9) is the last
            // one.
            for (int i = 0; i < 10; i++)
                UI<Image>(bars.gameObject, "Bar");
            race = new GameObject("Race", typeof(Button), typeof(FuelChecker)).GetComponent<Button>();
            race.GetComponent<FuelChecker>().buttons = new[] { race };
            // Starts non-interactable so the asserts show that FuelChecker, driven by next_enable
            // and the status events, is what turns it on.
            race.interactable = false;
            cash = new GameObject("Cash", typeof(Text), typeof(UpdateCash)).GetComponent<Text>();
            pop = new GameObject("NoCash");
            pop.SetActive(false);
            logic.AddComponent<NoCashHandler>().NoCashPopUp = pop;
            // Each wiring string names a dispatched event and the method it calls on the target,
            // in event>Method form.
            RaceLevel.Listen(logic, panel, D, "show_fuel_panel>Show", "init_reward_vid>OnInitRewardVid");
            RaceLevel.Listen(logic, bars.gameObject, D, "fuel_change>OnFuelChange");
            RaceLevel.Listen(logic, race.gameObject, D, "fuel_change>OnChange", "next_enable>OnNextEnabled",
                "on_vehicle_lock>OnVehicleLock", "on_vehicle_lock_free>OnVehicleLockFree", "on_repair_status>OnRepairStatus",
                "before_race_start>UseFuel");
            RaceLevel.Listen(logic, cash.gameObject, D, "update_cash>OnUpdate");
            RaceLevel.Listen(logic, logic, D, "no_cash>OnNoCash");
            more?.Invoke();
        });
    }

    [Fact]
    public void BoughtFuelLightsBarsEnablesRaceAndCountsCash()
    {
        // With 250 cash and no fuel, each Purchase(100) costs 100 cash for one fuel unit: cash
        // goes 250 to 150 to 50 and fuel goes 0 to 1 to 2.
        Hub(250, 0);
        PlayerLoop.Frame();
        Dispatcher.The.dispatch("show_fuel_panel");
        FuelPurchase shop = panel.GetComponent<FuelPurchase>();
        Assert.True(panel.activeSelf);
        shop.Purchase(100);
        // One fuel unit lights only the first of the ten bars.
        Assert.Equal((Color.green, Color.grey), (Bar(0), Bar(1)));
        Assert.True(race.interactable);
        // A quarter second in, the label sits strictly between the old and new amounts, so the
        // cash display counts down instead of jumping. The 20 further frames let it settle.
        PlayerLoop.Frame(0.25f);
        Assert.InRange(int.Parse(cash.text), 151, 249);
        PlayerLoop.Frames(20);
        Assert.Equal("150", cash.text);
        shop.Purchase(100);
        PlayerLoop.Frame(0.25f);
        Assert.InRange(int.Parse(cash.text), 51, 149);
        PlayerLoop.Frames(20);
        Assert.Equal("50", cash.text);
        // Both purchases were persisted, not only shown.
        Assert.Equal((2, 50), (Data.LoadProgress().Fuel, Data.LoadProgress().Cash));
    }

    [Fact]
    public void PurchaseAtCapOnlySoundsAndShortOfCashPopsNoCash()
    {
        // Starting at 10 fuel, the first purchase is refused: it only plays the normal
        // notification and leaves fuel and cash unchanged.
        Hub(50, 10);
        GlobalSoundPlayer sp = GlobalSoundPlayer.Instance;
        AudioSource sound = sp.GetComponent<AudioSource>();
        FuelPurchase shop = panel.GetComponent<FuelPurchase>();
        shop.Purchase(10);
        Assert.Equal(new[] { sp.Notification }, sound.PlayedOneShots);
        Assert.Equal((10, 50), (Profile.Fuel, Profile.Cash));
        // Fuel is lowered only in memory while the saved value stays 10. The last assert uses that
        // difference to show the refused purchase saved nothing.
        Profile.Fuel = 3;
        // With only 50 cash, Purchase(100) opens the no-cash popup. The popup scales from zero to
        // one over the next frames, and the error clip becomes the second one-shot.
        shop.Purchase(100);
        Assert.True(pop.activeSelf && pop.transform.localScale == Vector3.zero);
        PlayerLoop.Frames(30);
        Assert.Equal(Vector3.one, pop.transform.localScale);
        Assert.Equal(sp.NotificationError, sound.PlayedOneShots[1]);
        // The cash label stays empty, so a refused purchase sends it no update.
        Assert.Equal((3, 50, 10, ""), (Profile.Fuel, Profile.Cash, Data.LoadProgress().Fuel, cash.text));
    }

    [Fact]
    public void WatchedVideoGivesFuelFreeFailedOrAtCapGivesNone()
    {
        // Starting at 8 fuel with no cash: a failed video gives nothing, two successful ones reach
        // the cap of 10, and a fourth at the cap adds none. Cash stays 0 throughout.
        Hub(0, 8);
        Dispatcher.The.dispatch("show_fuel_panel");
        FuelPurchase shop = panel.GetComponent<FuelPurchase>();
        AdsHandler.Instance.RewardedVideoFails = true;
        shop.ShowRewardVid();
        Assert.Equal(8, Profile.Fuel);
        AdsHandler.Instance.RewardedVideoFails = false;
        shop.ShowRewardVid();
        shop.ShowRewardVid();
        Assert.Equal((10, 0), (Data.LoadProgress().Fuel, Profile.Cash));
        // Reaching 10 lights the last of the ten bars.
        Assert.Equal(Color.green, Bar(9));
        shop.ShowRewardVid();
        Assert.Equal(10, Profile.Fuel);
    }

    [Fact]
    public void RaceNeedsFuelNoRepairAndUnlockedVehicleAndUsesFuel()
    {
        // With one fuel, each next_enable re-evaluates the button against the latest repair and
        // vehicle-lock events. A pending repair or a locked vehicle keeps it disabled.
        Hub(0, 1);
        Dispatcher d = Dispatcher.The;
        d.dispatch("on_repair_status", true);
        d.dispatch("next_enable");
        Assert.False(race.interactable);
        d.dispatch("on_repair_status", false);
        d.dispatch("on_vehicle_lock");
        d.dispatch("next_enable");
        Assert.False(race.interactable);
        d.dispatch("on_vehicle_lock_free");
        d.dispatch("next_enable");
        Assert.True(race.interactable);
        // before_race_start spends the single fuel unit and saves it, taking fuel from 1 to 0.
        d.dispatch("before_race_start");
        Assert.Equal(0, Data.LoadProgress().Fuel);
        // Reporting zero fuel makes the next evaluation disable the button again.
        d.dispatch("fuel_change", 0);
        d.dispatch("next_enable");
        Assert.False(race.interactable);
    }

    /// <summary>
    /// Saved level data with a best rank for each mode. The single-lap list has four records, of
    /// which a card shows three.
    /// </summary>
    static LD Played(int single, int three, bool unlocked = false) => new LD { SingleLapRank = single, ThreeLapRank = three, IsUnlocked = unlocked,
            SingleLapRecords = "a b c d".Split().ToList(), ThreeLapRecords = "x y z".Split().ToList() };

    /// <summary>
    /// Builds a card prefab filling every LevelSelectContainer field. It then builds a hub whose
    /// extra step adds a LevelSelect with a LevelManager that lists the given names, each with one
    /// background texture. The returned levels array holds one card per name, in order.
    /// </summary>
    LevelSelect Levels(params string[] names)
    {
        GameObject card = PlayerLoop.Prefab("Card", p =>
        {
            p.AddComponent<RectTransform>();
            LevelSelectContainer c = p.AddComponent<LevelSelectContainer>();
            c.Title = UI<Text>(p, "Title");
            c.Lock = RaceLevel.Child(p, "Lock", Vector3.zero);
            c.Buttons = new[] { UI<Button>(p, "Single"), UI<Button>(p, "Three") };
            c.TimeTables = new[] { UI<Text>(p, "Single"), UI<Text>(p, "Three") };
            c.HideObjectsOnLock = new[] { RaceLevel.Child(p, "Medal", Vector3.zero) };
            c.ShowObjectsOnlock = new[] { RaceLevel.Child(p, "Hint", Vector3.zero) };
        });
        // Assigned inside the build callback, which has run by the time Hub returns.
        LevelSelect s = null;
        Hub(500, 5, () =>
        {
            GameObject canvas = new GameObject("Canvas", typeof(RectTransform), typeof(Canvas));
            s = new GameObject("Levels").AddComponent<LevelSelect>();
            s.Next = new GameObject("Next");
            s.Previous = new GameObject("Previous");
            s.BG1 = UI<RawImage>(canvas, "BG1");
            s.BG2 = UI<RawImage>(canvas, "BG2");
            LevelManager m = s.gameObject.AddComponent<LevelManager>();
            m.Canvas = canvas;
            m.LevelContainer = card;
            m.Levels = names;
            m.Background = names.Select(n => new Texture()).ToArray();
        });
        return s;
    }

    [Fact]
    public void ReopensOnLastChosenLevelAndItsButtonStartsTheRace()
    {
        // L1 (ranks 2 and 3) and L2 (ranks 1 and 1) both finish in the top three in both modes, so
        // L3 unlocks. L4 stays locked behind the unplayed L3.
        Data.SaveLevelData("L1", Played(2, 3));
        Data.SaveLevelData("L2", Played(1, 1));
        // Index 2 is L3, so the carousel should reopen centred on it.
        LastSelectedLevel = 2;
        mode = RaceModes.NONE;
        int built = 0;
        PlayerLoop.AddScene("L3", () => built++);
        LevelSelect s = Levels("L1", "L2", "L3", "L4");
        PlayerLoop.Frames(30);
        LevelSelectContainer[] c = s.levels;
        Assert.Equal(new[] { true, true, true, false }, c.Select(x => x.IsUnlocked));
        Assert.Equal("L3", c[2].Title.text);
        // Cards before the current one sit at -1500, the current one at 0 and the one after it at
        // 2000.
        Assert.Equal(new[] { -1500f, -1500f, 0f, 2000f }, c.Select(x => x.transform.localPosition.x));
        Assert.True(s.Next.activeSelf && s.Previous.activeSelf);
        c[2].Buttons[0].onClick.Invoke();
        // The single-lap button of the chosen card sets the mode, spends one of the five fuel and
        // loads L3, whose scene builder ran exactly once.
        Assert.Equal((RaceModes.SingleLap, 4, "L3", 1, "L3"), (mode, Profile.Fuel, Application.loadedLevelName, built, SelectedLevel));
    }

    [Fact]
    public void CardsShowSavedOrDefaultRecordsAndUnlockAfterTopThreeInBothModes()
    {
        // L1's three-lap rank of 5 is outside the top three, so L2 stays locked. L2's ranks of 3
        // unlock L3 even though L3 was never saved. L5 is unlocked by its own saved flag despite
        // ranks of 99.
        Data.SaveLevelData("L1", Played(2, 5));
        Data.SaveLevelData("L2", Played(3, 3));
        Data.SaveLevelData("L5", Played(99, 99, true));
        LastSelectedLevel = 1;
        LevelSelect s = Levels("L1", "L2", "L3", "L4", "L5");
        PlayerLoop.Frame();
        LevelSelectContainer[] c = s.levels;
        Assert.Equal(new[] { true, false, true, false, true }, c.Select(x => x.IsUnlocked));
        // A single-lap rank of 2 wraps the second record in a colour tag, and only three of the
        // four records appear.
        Assert.Equal("a\n<color=#68C8E8FF>b</color>\nc\n", c[0].TimeTables[0].text);
        // L3 has no saved data, so its card shows fixed default times. Those defaults are then
        // saved, giving three three-lap records.
        Assert.Equal("01 - 40 - 00\n02 - 10 - 00\n02 - 50 - 00\n", c[2].TimeTables[0].text);
        Assert.Equal("03 - 00 - 00\n03 - 30 - 00\n04 - 00 - 00\n", c[2].TimeTables[1].text);
        Assert.Equal(3, Data.LoadLevelData("L3").ThreeLapRecords.Count);
        // A locked card shows its lock and hint objects and hides its buttons, time tables and
        // medal.
        Assert.True(c[1].Lock.activeSelf && c[1].ShowObjectsOnlock[0].activeSelf);
        Assert.False(c[1].Buttons[1].interactable || c[1].TimeTables[0].gameObject.activeSelf || c[1].HideObjectsOnLock[0].activeSelf);
    }

    [Fact]
    public void CarouselArrowsFollowTheEndsAndThreeLapStarts()
    {
        // Starting at the first of three levels, only Next shows at the start, both arrows show in
        // the middle, and only Previous shows at the end.
        LastSelectedLevel = 0;
        PlayerLoop.AddScene("L1", null);
        LevelSelect s = Levels("L1", "L2", "L3");
        LevelSelectContainer[] c = s.levels;
        // Runs the move, lets 30 frames of tweening settle, then encodes the visible arrows as <
        // for Previous and > for Next.
        string Move(Action move)
        {
            move?.Invoke();
            PlayerLoop.Frames(30);
            return (s.Previous.activeSelf ? "<" : "") + (s.Next.activeSelf ? ">" : "");
        }
        Assert.Equal(">", Move(null));
        // Before any move, the next card sits at 2000 and the first card's background is on BG1.
        Assert.True(c[1].transform.localPosition.x == 2000 && c[0].BG == s.BG1.texture);
        Assert.Equal("<>", Move(s.OnNext));
        // After one move the new card's background goes onto BG2 and BG1 has faded to transparent,
        // so the two images take turns.
        Assert.True(c[1].BG == s.BG2.texture && s.BG1.color.a == 0);
        Assert.Equal("<", Move(s.OnNext));
        Assert.Equal("<>", Move(s.OnPrevious));
        Assert.Equal(">", Move(s.OnPrevious));
        // Back at the start, the neighbour sits at 1500 rather than the initial 2000, and BG1 is
        // opaque again.
        Assert.Equal((0f, 1500f, 1f), (c[0].transform.localPosition.x, c[1].transform.localPosition.x, s.BG1.color.a));
        c[0].Buttons[1].onClick.Invoke();
        // The three-lap button sets ThreeLap, loads L1 and records index 0 as the last selected
        // level.
        Assert.Equal((RaceModes.ThreeLap, "L1", 0), (mode, Application.loadedLevelName, LastSelectedLevel));
    }

    /// <summary>
    /// Prefab for ConfirmDialogue with its two text fields. Copies of it are found later by their
    /// (Clone) name.
    /// </summary>
    static GameObject DialogPrefab() => PlayerLoop.Prefab("Dialogue", p =>
    {
        p.AddComponent<RectTransform>();
        ConfirmDialogue d = p.AddComponent<ConfirmDialogue>();
        d.TabText = UI<Text>(p, "Tab");
        d.Context = UI<Text>(p, "Context");
    });

    /// <summary>
    /// Returns null once the spawned copy is gone, which is how cancelling is seen to remove it
    /// after a frame.
    /// </summary>
    static ConfirmDialogue Shown() => GameObject.Find("Dialogue(Clone)")?.GetComponent<ConfirmDialogue>();

    /// <summary>
    /// Scene builder for the exit and retry tests: a canvas holding a CanvasGroup that carries both
    /// dialogue showers. It sets the group field, which the asserts check for blocking.
    /// </summary>
    void Race(GameObject dialog)
    {
        GameObject ui = new GameObject("UI", typeof(RectTransform), typeof(Canvas));
        group = UI<CanvasGroup>(ui, "Group");
        ShowExitDialogue exit = group.gameObject.AddComponent<ShowExitDialogue>();
        ShowRetryDialogue retry = group.gameObject.AddComponent<ShowRetryDialogue>();
        exit.Dialogue = retry.Dialogue = dialog;
        exit.GroupParent = retry.GroupParent = group.gameObject;
    }

    [Fact]
    public void ExitDialogueBlocksRaceUntilCancelledAndConfirmReturnsToHangar()
    {
        int hubs = 0;
        PlayerLoop.AddScene("MainHub", () => hubs++);
        GameObject dialog = DialogPrefab();
        PlayerLoop.AddScene("Level1", () => Race(dialog));
        Application.LoadLevel("Level1");
        // Starts at 0 so its change to 1 on confirm is visible.
        ReturnScreen = 0;
        ShowExitDialogue exit = group.GetComponent<ShowExitDialogue>();
        exit.OnShow();
        // The dialogue is parented under the canvas, not under the group it blocks.
        Assert.Equal(("Exit", "Are you sure?", "UI"), (Shown().TabText.text, Shown().Context.text, Shown().transform.parent.name));
        Assert.False(group.interactable);
        Shown().OnCancelClicked();
        PlayerLoop.Frame();
        Assert.True(group.interactable && Shown() == null);
        exit.OnShow();
        Shown().OnConfirmClicked();
        // Confirm sets ReturnScreen to 1 and loads MainHub, whose builder runs once.
        Assert.Equal((1, "MainHub", 1), (ReturnScreen, Application.loadedLevelName, hubs));
    }

    [Fact]
    public void RetryDialogueBlocksUntilCancelledAndConfirmReloadsTheLevel()
    {
        GameObject dialog = DialogPrefab();
        int builds = 0;
        PlayerLoop.AddScene("Level1", () => { builds++; Race(dialog); });
        Application.LoadLevel("Level1");
        ShowRetryDialogue retry = group.GetComponent<ShowRetryDialogue>();
        retry.OnShow();
        Assert.Equal("Retry ?", Shown().TabText.text);
        Assert.False(group.interactable);
        Shown().OnCancelClicked();
        PlayerLoop.Frame();
        Assert.True(group.interactable && Shown() == null);
        retry.OnShow();
        Shown().OnConfirmClicked();
        // Confirm reloads Level1, so its builder has run twice counting the first load.
        Assert.Equal(("Level1", 2), (Application.loadedLevelName, builds));
    }

    [Fact]
    public void RateDialogueOnSeventhStartNeverOnceRatedAndNotForADayAfterCancel()
    {
        GameObject dialog = DialogPrefab();
        PlayerLoop.AddScene("MainHub", () =>
        {
            ShowRateDialogue rate = UI<ShowRateDialogue>(new GameObject("UI", typeof(RectTransform)), "Rate");
            rate.Dialogue = dialog;
            rate.BundleId = "com.t";
            rate.GroupParent = (group = new GameObject("Hangar", typeof(CanvasGroup)).GetComponent<CanvasGroup>()).gameObject;
        });
        // Loads MainHub n times with one frame each, and records 1 for every load that ended with
        // a dialogue on screen.
        string Starts(int n)
        {
            string shown = "";
            for (int i = 0; i < n; i++)
            {
                Application.LoadLevel("MainHub");
                PlayerLoop.Frame();
                shown += Shown() ? "1" : "0";
            }
            return shown;
        }
        // Each round shows the dialogue on the seventh load, and after Cancel eight more loads
        // show nothing. Lowering the stored DateTime value by 2 then lets the next seven loads end
        // with the dialogue again.
        for (int k = 0; k < 2; k++)
        {
            Assert.Equal("0000001", Starts(7));
            Shown().OnCancelClicked();
            Assert.Equal("00000000", Starts(8));
            PlayerPrefs.SetInt("DateTime", PlayerPrefs.GetInt("DateTime") - 2);
        }
        Assert.Equal("0000001", Starts(7));
        // Confirm re-enables the hangar group and opens the store page built from BundleId once.
        // After that, no later load shows the dialogue.
        Shown().OnConfirmClicked();
        Assert.True(group.interactable);
        Assert.Equal("http://market.android.com/details?id=com.t&hl=en", PlayerLoop.OpenedURLs.Single());
        Assert.Equal(new string('0', 14), Starts(14));
    }

    [Fact]
    public void ProfileDeleteAsksFirstThenWipesSavesAndReloads()
    {
        // Cash of 1234 and L1 data exist before the hub loads, so wiping them is visible.
        Data.SaveProgress(new PlayerProfile { Cash = 1234 });
        Data.SaveLevelData("L1", Played(1, 1));
        GameObject dialog = DialogPrefab();
        ProfileDelete del = null;
        PlayerLoop.AddScene("MainHub", () =>
        {
            new GameObject("GlobalGameManager", typeof(GlobalGameManager));
            del = UI<ProfileDelete>(new GameObject("Settings", typeof(RectTransform)), "Delete");
            del.confirmDialogue = dialog;
        });
        Application.LoadLevel("MainHub");
        Assert.Equal(1234, Profile.Cash);
        del.OnDelete();
        // The warning dialogue is parented under the settings object that owns ProfileDelete.
        Assert.Equal(("Settings", "<color=red>Warning </color>"), (Shown().transform.parent.name, Shown().TabText.text));
        Shown().OnCancelClicked();
        PlayerLoop.Frame();
        Assert.True(Shown() == null && Data.LoadLevelData("L1") != null);
        del.OnDelete();
        Shown().OnConfirmClicked();
        Assert.Null(Data.LoadLevelData("L1"));
        // After confirm, the level data is gone and the profile is reset to 500 cash both in
        // memory and on disk, with IsFirstPlay set.
        Assert.Equal((500, 500, true), (Profile.Cash, Data.LoadProgress().Cash, IsFirstPlay));
    }

    [Fact]
    public void WindowCopiesQuitAndStoreLink()
    {
        GameObject ui = Make("Menu", typeof(RectTransform), typeof(ShowWindow), typeof(ExitGame), typeof(MoreGames));
        ShowWindow w = ui.GetComponent<ShowWindow>();
        w.UIObject = DialogPrefab();
        w.Parent = ui.transform;
        // Each Show instantiates a fresh copy under Parent, so two calls leave two children.
        w.Show();
        w.Show();
        Assert.Equal(2, ui.transform.childCount);
        ui.GetComponent<ExitGame>().Exit();
        Assert.True(PlayerLoop.QuitCalled);
        ui.GetComponent<MoreGames>().ShowMoreGames();
        // MoreGames opens a store search URI; only its prefix is checked.
        Assert.StartsWith("market://search?q=", PlayerLoop.OpenedURLs.Single());
    }
}
