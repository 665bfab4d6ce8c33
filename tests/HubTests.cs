/*
 * Drives the main hub scene and its screen controller and checks both UI state and saved data.
 * Most tests seed progress, health or skin data, build the scene with Hub, advance frames with
 * PlayerLoop, then call handler methods or simulate clicks and assert on what changed. Hub wires
 * every component to the shared Dispatcher through RaceLevel.Listen, so one call such as a
 * purchase can update several objects through events. The scene callback reassigns the handle
 * fields on each build, so after reloading MainHub the fields point at the new objects. Skins
 * writes a skin bundle to disk and must run before Hub in the customisation tests.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class HubTests : EngineTest
{
    /// <summary>
    /// Dispatcher channel name passed to every RaceLevel.Listen wiring in Hub.
    /// </summary>
    const EventListener.DispatcherName D = EventListener.DispatcherName.Dispatcher;
    /// <summary>
    /// Handles into the hub scene, assigned inside the scene-building callback in Hub; they always
    /// refer to the copy of the scene built most recently.
    /// </summary>
    VehicleSelectionHandler sel;
    CustomizeManager cm;
    Message msg;
    GameObject noCash, fuelPanel;
    Text cash;
    /// <summary>
    /// Parent of the ten fuel bar images; Bar(i) reads the colour of child i.
    /// </summary>
    Transform bars;

    /// <summary>
    /// The selected vehicle and return screen are static and would otherwise carry over from a
    /// previous test, so both are reset to 0 before each test.
    /// </summary>
    public HubTests()
    {
        GlobalGameManager.LastSelectedVehicle = 0;
        GlobalGameManager.ReturnScreen = 0;
    }

    /// <summary>
    /// C creates a named child of p at the local origin with the given components; Add does the
    /// same and returns the component of type T.
    /// </summary>
    static GameObject C(GameObject p, string n, params Type[] t) => RaceLevel.Child(p, n, Vector3.zero, t);
    static T Add<T>(GameObject p, string n) where T : Component => C(p, n, typeof(T)).GetComponent<T>();
    /// <summary>
    /// Simulates a pointer click on the Button on the component's GameObject, which fires that
    /// button's onClick listeners.
    /// </summary>
    static void Click(Component c) => c.GetComponent<Button>().OnPointerClick(new PointerEventData());
    /// <summary>
    /// For each child tile of p, in child order, reports whether its PurchaseItem lock graphic is
    /// active.
    /// </summary>
    static bool[] Locks(GameObject p) => p.transform.Cast<Transform>().Select(t => t.GetComponent<PurchaseItem>().lockGraphic.activeSelf).ToArray();
    /// <summary>
    /// Material on the first renderer of the vehicle's first skinnable part; the customise tests
    /// read colour and main texture from it.
    /// </summary>
    static Material Body(GameObject v) => v.GetComponent<AirCraftSkinnablePart>().targets[0].material;
    Color Bar(int i) => bars.GetChild(i).GetComponent<Image>().color;
    /// <summary>
    /// Simulates a press on the message popup; HideMessageOnClick handles it, and the tests expect
    /// the next queued message or follow-up action after each call.
    /// </summary>
    void Close() => msg.GetComponent<HideMessageOnClick>().OnPointerDown(new PointerEventData());

    /// <summary>
    /// Builds a vehicle with PlaneMeta and Health; only a price of 0 starts unlocked. Each
    /// skinnable part gets the Body bundle and its own child renderer with a new material, so parts
    /// can be recoloured separately. SkinnableVehicle is added after all parts are attached.
    /// </summary>
    static GameObject Plane(string name, int price, int parts)
    {
        GameObject v = new GameObject(name, typeof(PlaneMeta), typeof(Health));
        PlaneMeta m = v.GetComponent<PlaneMeta>();
        m.VehicleName = name;
        m.Price = price;
        m.Unlocked = price == 0;
        for (int i = 0; i < parts; i++)
        {
            AirCraftSkinnablePart p = v.AddComponent<AirCraftSkinnablePart>();
            // Part i takes PlaneSkinType member i, the same values Hub gives its three category
            // buttons.
            p.PartType = (PlaneSkinType)i;
            p.SkinBundle = "Body";
            p.targets = new Renderer[] { C(v, "Part" + i, typeof(MeshRenderer), typeof(MeshFilter)).GetComponent<MeshRenderer>() };
            p.targets[0].sharedMaterial = new Material();
        }
        v.AddComponent<SkinnableVehicle>();
        return v;
    }

    /// <summary>
    /// Purchase panel whose Price and Purchase children the tests later find by name.
    /// </summary>
    static GameObject Panel(GameObject p, string n)
    {
        GameObject g = C(p, n);
        C(g, "BG", typeof(Image));
        C(g, "Price", typeof(Text));
        C(g, "Purchase", typeof(Button));
        return g;
    }

    /// <summary>
    /// Tile prefab: a Button to click, a PurchaseItem whose lock graphic is the Lock child, and a
    /// Content child holding the given graphic type (Image or RawImage).
    /// </summary>
    static GameObject Tile(Type content) => PlayerLoop.Prefab("Tile", t =>
    {
        t.AddComponent<Button>();
        t.AddComponent<PurchaseItem>().lockGraphic = C(t, "Lock");
        C(t, "Content", content);
    });

    /// The MainHub scene: Falcon (free, `parts` skinnable parts), Hawk ($400), Eagle ($900).
    void Hub(int parts = 1)
    {
        // Both prefabs are made once per Hub call, outside the scene callback, so reloading
        // MainHub reuses them.
        GameObject tile = Tile(typeof(Image)), raw = Tile(typeof(RawImage));
        // The callback builds the whole scene when MainHub loads and refreshes the test's field
        // handles.
        PlayerLoop.AddScene("MainHub", () =>
        {
            new GameObject("Logic", typeof(Dispatcher));
            new GameObject("GameManager", typeof(GlobalGameManager));
            GameObject[] planes = { Plane("Falcon", 0, parts), Plane("Hawk", 400, 1), Plane("Eagle", 900, 1) };
            GameObject ui = new GameObject("UI", typeof(Canvas), typeof(ImageBatchTweener), typeof(MessageQueue), typeof(VehicleSelectionHandler), typeof(CustomizeManager), typeof(ShowRewardAd));
            ui.GetComponent<ImageBatchTweener>().Holder = ui.GetComponent<Canvas>();
            msg = Add<Message>(ui, "Message");
            msg.gameObject.AddComponent<HideMessageOnClick>();
            msg.Announcement = Add<Text>(msg.gameObject, "Announcement");
            msg.SubText = Add<Text>(msg.gameObject, "SubText");
            // The popup starts inactive; the tests expect it to appear only when a message is
            // shown.
            msg.gameObject.SetActive(false);
            ui.GetComponent<MessageQueue>().MessagePopUp = msg;

            sel = ui.GetComponent<VehicleSelectionHandler>();
            sel.Vehicles = planes;
            sel.Next = C(ui, "Next");
            sel.Previous = C(ui, "Previous");
            sel.RotatorPanel = Add<RotateTargetOnDown>(ui, "Rotator");
            sel.ToLevelSelectButton = Add<Button>(ui, "ToLevelSelect");
            sel.CustomizeButton = Add<Button>(ui, "Customize");
            sel.Lock = C(ui, "Lock", typeof(Image));
            sel.LockPrice = Add<Text>(sel.Lock, "Price");
            sel.MoneyPanel = Add<Image>(ui, "Money");
            sel.Pivot = ui.transform;
            PlaneStats s = sel.PlaneStatsUI = Add<PlaneStats>(ui, "Stats");
            s.Name = Add<Text>(ui, "Name");
            s.SpeedBar = Add<Image>(ui, "Speed");
            s.ControlBar = Add<Image>(ui, "Control");
            s.Acceleration = Add<Image>(ui, "Acceleration");
            s.Health = Add<Image>(ui, "Health");

            cm = ui.GetComponent<CustomizeManager>();
            // Uses the shared database instance, so tests that need skin data call Skins before
            // Hub.
            cm.DataBase = SkinDataBase.Inst;
            cm.CustomizeButton = sel.CustomizeButton;
            cm.PaletteCanvas = C(ui, "Textures");
            cm.PaletteColorCanvas = C(ui, "Colors");
            cm.PurchasableItem = tile;
            cm.PurchasableItemRaw = raw;
            cm.PurchasePanelL = Panel(ui, "PanelL");
            cm.PurchasePanelR = Panel(ui, "PanelR");
            cm.PanelHolder = C(ui, "Holder", typeof(RectTransform));
            cm.MainButtonHolder = C(ui, "Main");
            cm.OptionHolder = C(ui, "Options");
            cm.CustomizeHolder = C(ui, "Custom");
            // One category button per PlaneSkinType value 0 to 2; with a two-part vehicle the
            // tests expect only the first two to be visible.
            for (int i = 0; i < 3; i++)
                Add<AirCraftCategoryButton>(cm.OptionHolder, "Part" + i).type = (PlaneSkinType)i;
            // Customisation shares the Next and Previous objects and the Customize button with
            // vehicle selection, so entering customisation can hide vehicle browsing and leaving
            // it can restore it.
            cm.NextVehicleButton = sel.Next;
            cm.PreviousVehicleButton = sel.Previous;
            cm.NextButton = Add<Button>(ui, "NextView");
            cm.OkButton = Add<Button>(ui, "Ok");
            cm.RepairButton = C(ui, "Repair", typeof(Button), typeof(Image)).GetComponent<Button>();
            cm.MessagePopUp = msg;
            cm.ShowRewardAd = ui.GetComponent<ShowRewardAd>();

            // The no-cash popup and fuel panel start inactive; the tests detect failed purchases
            // and fuel warnings by their activation.
            noCash = C(ui, "NoCash");
            noCash.SetActive(false);
            fuelPanel = C(ui, "FuelPanel", typeof(FuelPurchase));
            fuelPanel.SetActive(false);
            GameObject h = C(ui, "Handlers", typeof(NoCashHandler), typeof(FuelChecker));
            h.GetComponent<NoCashHandler>().NoCashPopUp = noCash;
            // FuelChecker gates only the level select button.
            h.GetComponent<FuelChecker>().buttons = new[] { sel.ToLevelSelectButton };
            cash = Add<Text>(ui, "Cash");
            cash.gameObject.AddComponent<UpdateCash>();
            sel.MoneyValue = cash;
            bars = C(ui, "Bars", typeof(FuelCounter)).transform;
            // Ten fuel bars; with 7 fuel saved, the selection test expects bar 6 green and bar 7
            // grey.
            for (int i = 0; i < 10; i++)
                C(bars.gameObject, "Bar", typeof(Image));
            // Each entry has the form "event>Method", binding an event on the D channel to a
            // handler. on_vehicle_lock and on_vehicle_lock_free are wired both to the UI object
            // and to the handlers object, so both react to a lock change.
            RaceLevel.Listen(ui, bars.gameObject, D, "fuel_change>OnFuelChange");
            RaceLevel.Listen(ui, ui, D, "on_message_close>OnMessageClosed", "vehicle_change>OnChange", "repair_complete>OnRepairComplete",
                "repair_fail>OnRepairFail", "on_vehicle_lock>OnVehicleLock", "on_vehicle_lock_free>OnVehicleLockFree");
            RaceLevel.Listen(ui, fuelPanel, D, "show_fuel_panel>Show");
            RaceLevel.Listen(ui, cash.gameObject, D, "update_cash>OnUpdate");
            RaceLevel.Listen(h, h, D, "no_cash>OnNoCash", "next_enable>OnNextEnabled", "next_disabled>OnNextDisabled",
                "on_vehicle_lock>OnVehicleLock", "on_vehicle_lock_free>OnVehicleLockFree", "on_repair_status>OnRepairStatus", "fuel_change>OnChange");
        });
        // Builds the scene; callers still advance frames before asserting so that start-up work
        // runs.
        Application.LoadLevel("MainHub");
    }

    /// A "Body" bundle of one skin (mesh m, textures t0 t1) with colours white, red, green; item 0 free, then $300, $900.
    void Skins()
    {
        // Lays out Body/S0 with a mesh, two textures and their thumbnails as empty files;
        // UpdateData scans this tree to build the Body bundle.
        string root = Path.Combine(DataFolder, "Assets/AirRace/Resources/Skins");
        foreach (string f in new[] { "m.fbx", "Textures/t0.png", "Textures/t1.png", "Textures/Thumbs/t0.png", "Textures/Thumbs/t1.png" })
        {
            string p = Path.Combine(root, "Body/S0", f);
            Directory.CreateDirectory(Path.GetDirectoryName(p));
            File.WriteAllText(p, "");
        }
        // Points PlayerLoop's asset loading at the same data folder the bundle was written to.
        PlayerLoop.AssetsPath = Path.Combine(DataFolder, "Assets");
        SkinDataBase db = ScriptableObject.CreateInstance<SkinDataBase>();
        db.RootPath = root;
        db.UpdateData();
        SkinBundleData b = db.GetBundle("Body");
        b.Colors = new[] { new ColorCollection { Colors = new[] { Color.white, Color.red, Color.green } } };
        PurchasableMeta[] prices = { new PurchasableMeta { unlocked = true }, new PurchasableMeta { price = 300 }, new PurchasableMeta { price = 900 } };
        // Colour and texture metadata are the same array object, so colour i and texture i share
        // one price entry, and changing PMeta[i] affects both.
        b.ColorMeta = b.TextureMeta = new[] { new PurchasableMetaCollection { PMeta = prices } };
    }

    [Fact]
    public void MainScreenOpensReturnScreenAndSwitchesBehindFade()
    {
        // With ReturnScreen set to the hangar, the controller opens on the vehicle select screen,
        // not the title.
        GlobalGameManager.ReturnScreen = MainScreenController.ID_Hangar;
        MainScreenController m = null;
        PlayerLoop.Build(() =>
        {
            new GameObject("Fader", typeof(FaderPanel), typeof(CanvasGroup));
            m = new GameObject("Screens", typeof(MainScreenController)).GetComponent<MainScreenController>();
            m.TitleScreen = C(m.gameObject, "Title");
            m.VehicleSelectScreen = C(m.gameObject, "Hangar");
            m.LevelSelectScreen = C(m.gameObject, "Levels");
            m.VehicleSelectScreen.SetActive(false);
            m.LevelSelectScreen.SetActive(false);
        });
        Image fade = FaderPanel.Instance.GetComponent<Image>();
        CanvasGroup group = fade.GetComponent<CanvasGroup>();
        // After 55 frames the opening fade has finished: the fader is fully transparent and no
        // longer blocks raycasts.
        PlayerLoop.Frames(55);
        Assert.True(m.VehicleSelectScreen.activeSelf);
        Assert.False(m.TitleScreen.activeSelf);
        Assert.Equal(0f, fade.color.a, 3);
        Assert.False(group.blocksRaycasts);

        // Switching fades out first. 25 frames later the fader is part opaque and blocks input
        // while the old screen is still shown; by 55 frames the screens have swapped, and 55
        // frames after that the fader is clear again.
        m.SwitchScreen(MainScreenController.ID_LevelSelect);
        PlayerLoop.Frames(25);
        Assert.True(group.blocksRaycasts);
        Assert.InRange(fade.color.a, 0.1f, 0.9f);
        Assert.True(m.VehicleSelectScreen.activeSelf);
        Assert.False(m.LevelSelectScreen.activeSelf);
        PlayerLoop.Frames(30);
        Assert.True(m.LevelSelectScreen.activeSelf);
        Assert.False(m.VehicleSelectScreen.activeSelf);
        PlayerLoop.Frames(55);
        Assert.Equal(0f, fade.color.a, 3);
        Assert.False(group.blocksRaycasts);

        m.SwitchScreen(MainScreenController.ID_TitleScreen);
        PlayerLoop.Frames(110);
        Assert.True(m.TitleScreen.activeSelf);
        Assert.False(m.LevelSelectScreen.activeSelf);
        // An unknown screen ID leaves the title screen shown and the fader ends clear.
        m.SwitchScreen(7);
        PlayerLoop.Frames(110);
        Assert.True(m.TitleScreen.activeSelf);
        Assert.Equal(0f, fade.color.a, 3);
    }

    [Fact]
    public void SelectionBrowsesVehiclesAndBuysOneKeptOnNextVisit()
    {
        // IsFirstPlay 0 skips the first-visit reward flow.
        PlayerPrefs.SetInt("IsFirstPlay", 0);
        Data.SaveProgress(new PlayerProfile { Cash = 480, Fuel = 7 });
        Hub();
        PlayerLoop.Frames(60);
        Assert.Equal(("480", Color.green, Color.grey), (cash.text, Bar(6), Bar(7)));
        PlaneStats s = sel.PlaneStatsUI;
        Assert.Equal("Falcon", s.Name.text);
        Assert.Equal(new[] { 0.767f, 0.9f, 0.09f }, new[] { s.SpeedBar, s.ControlBar, s.Acceleration }.Select(b => MathF.Round(b.fillAmount, 3)));
        // On the first vehicle Previous is hidden, and the free Falcon shows no lock.
        Assert.False(sel.Previous.activeSelf || sel.Lock.activeSelf);

        sel.NextVehicle();
        PlayerLoop.Frames(60);
        Assert.Equal("Hawk", s.Name.text);
        Assert.True(sel.Lock.activeSelf && sel.Previous.activeSelf && sel.Next.activeSelf);
        Assert.Equal("$400", sel.LockPrice.text);
        // A locked vehicle disables both racing and customising, and the rotator now targets Hawk.
        Assert.False(sel.ToLevelSelectButton.interactable || sel.CustomizeButton.interactable);
        Assert.Same(sel.Vehicles[1], sel.RotatorPanel.Target);

        // Buying Hawk for $400 from 480 saves 80 and removes the lock.
        sel.UnLockCurrentVehicle();
        Assert.Equal(80, Data.LoadProgress().Cash);
        Assert.False(sel.Lock.activeSelf);
        Assert.True(sel.ToLevelSelectButton.interactable && sel.CustomizeButton.interactable);
        // Entering level select keeps the choice, so reloading MainHub opens on Hawk, still
        // unlocked.
        sel.OnSelectLevelMenu();

        Application.LoadLevel("MainHub");
        PlayerLoop.Frames(60);
        Assert.Equal("Hawk", sel.PlaneStatsUI.Name.text);
        Assert.False(sel.Lock.activeSelf);
        Assert.True(sel.CustomizeButton.interactable);
    }

    [Fact]
    public void UnlockShortOfCashBrowsingEndsAndRotation()
    {
        // No progress is saved here; the later assertion shows the profile then holds 500 cash.
        PlayerPrefs.SetInt("IsFirstPlay", 0);
        Hub();
        PlayerLoop.Frame();
        Transform falcon = sel.Vehicles[0].transform;
        // A horizontal drag of 30 turns Falcon to 30 degrees about y; 10 frames after release it
        // reaches 31.
        sel.RotateVehicle = true;
        sel.RotatorPanel.Target = falcon.gameObject;
        sel.RotatorPanel.OnPointerDown(null);
        sel.RotatorPanel.OnDrag(new PointerEventData { delta = new Vector2(30, 0) });
        PlayerLoop.Frames(10);
        Assert.Equal(30f, falcon.eulerAngles.y, 2);
        sel.RotatorPanel.OnPointerUp(null);
        PlayerLoop.Frames(10);
        Assert.Equal(31f, falcon.eulerAngles.y, 2);

        // Two steps reach Eagle, the last vehicle, so Next hides.
        sel.NextVehicle();
        sel.NextVehicle();
        Assert.False(sel.Next.activeSelf);
        // Eagle costs $900 against 500 cash, so the purchase opens the no-cash popup, keeps the
        // lock, leaves cash at 500 and saves no VehicleUnlock.
        sel.UnLockCurrentVehicle();
        Assert.True(noCash.activeSelf && sel.Lock.activeSelf);
        Assert.Equal(500, GlobalGameManager.Profile.Cash);
        Assert.Null(Data.LoadObject<VehicleUnlock>("VehicleUnlock"));
        // Stepping back twice returns to Falcon: Previous hides and Next shows again.
        sel.PreviousVehicle();
        sel.PreviousVehicle();
        Assert.False(sel.Previous.activeSelf);
        Assert.True(sel.Next.activeSelf);
    }

    [Fact]
    public void DamagedShowsHealthDestroyedBlocksRaceUntilRepairWatched()
    {
        PlayerPrefs.SetInt("IsFirstPlay", 0);
        // Health is saved per vehicle under its name plus Health: Falcon destroyed at 0, Hawk
        // damaged at 40.
        Data.SaveObject(new HealthData { Current = 0 }, "FalconHealth");
        Data.SaveObject(new HealthData { Current = 40 }, "HawkHealth");
        Hub();
        PlayerLoop.Frames(60);
        Assert.Equal(0f, sel.PlaneStatsUI.Health.fillAmount);
        Assert.False(sel.ToLevelSelectButton.interactable);
        Assert.True(cm.RepairButton.gameObject.activeSelf);
        Assert.Equal("Vehicle Needs Repairing!", msg.Announcement.text);

        // A failed rewarded video shows Repair Failed and leaves health at 0; a successful one
        // restores 100, re-enables racing and hides the repair button.
        AdsHandler.Instance.RewardedVideoFails = true;
        cm.RepairVehicle();
        Assert.Equal("Repair Failed", msg.Announcement.text);
        Assert.Equal(0f, Data.LoadObject<HealthData>("FalconHealth").Current);
        AdsHandler.Instance.RewardedVideoFails = false;
        cm.RepairVehicle();
        Assert.Equal(100f, Data.LoadObject<HealthData>("FalconHealth").Current);
        Assert.True(sel.ToLevelSelectButton.interactable);
        Assert.False(cm.RepairButton.gameObject.activeSelf);

        // Hawk at 40 fills the health bar to 0.4, and a damaged but not destroyed vehicle still
        // offers repair.
        sel.NextVehicle();
        PlayerLoop.Frames(60);
        Assert.Equal(0.4f, sel.PlaneStatsUI.Health.fillAmount, 3);
        Assert.True(cm.RepairButton.gameObject.activeSelf);
    }

    [Fact]
    public void FirstVisitPaysRewardWhenShownAndFuelWarningOpensPanel()
    {
        // IsFirstPlay is unset, so the first-visit flow runs, with an empty fuel tank.
        Data.SaveProgress(new PlayerProfile { Fuel = 0 });
        Hub();
        // After 108 frames the welcome message shows, IsFirstPlay is cleared and racing is
        // blocked, but cash is still 500 because the reward is paid when the message closes.
        PlayerLoop.Frames(108);
        Assert.False(sel.ToLevelSelectButton.interactable);
        Assert.Equal(0, PlayerPrefs.GetInt("IsFirstPlay", 1));
        Assert.StartsWith("Congratulations", msg.Announcement.text);
        Assert.Equal(500, Data.LoadProgress().Cash);

        // Closing pays the reward, 500 to 1500, and shows the next message at once.
        Close();
        Assert.Equal(1500, Data.LoadProgress().Cash);
        Assert.StartsWith("Use the panel", msg.Announcement.text);
        Assert.True(msg.gameObject.activeSelf);
        PlayerLoop.Frames(50);
        Assert.Equal(1500, Data.LoadProgress().Cash);
        Assert.Equal("1500", cash.text);
        // The next close shows the out-of-fuel warning, and closing that one opens the fuel panel
        // and hides the popup.
        Close();
        Assert.Equal("You are out of fuel!", msg.Announcement.text);
        Assert.False(fuelPanel.activeSelf);
        Close();
        Assert.True(fuelPanel.activeSelf);
        Assert.False(msg.gameObject.activeSelf);
        PlayerLoop.Frames(20);
    }

    [Fact]
    public void CustomiseBuysColourAndKeepsLookOnNextVisit()
    {
        PlayerPrefs.SetInt("IsFirstPlay", 0);
        Skins();
        // Marks item 2 as owned; because the metadata array is shared, texture 2 is marked owned
        // as well.
        SkinDataBase.Inst.GetBundle("Body").ColorMeta[0].PMeta[2].unlocked = true;
        Hub();
        PlayerLoop.Frames(5);
        // With one part, ShowNextOptions(-1) goes straight to the palettes: colours free, locked,
        // owned, and textures free, locked.
        cm.ShowNextOptions(-1);
        PlayerLoop.Frames(20);
        Assert.False(cm.MainButtonHolder.activeSelf);
        Assert.Equal(new[] { false, true, false }, Locks(cm.PaletteColorCanvas));
        Assert.Equal(new[] { false, true }, Locks(cm.PaletteCanvas));

        // Clicking the locked red tile previews red on the body and puts its $300 price in the
        // right panel.
        Click(cm.PaletteColorCanvas.transform.GetChild(1));
        Assert.Equal(Color.red, Body(sel.Vehicles[0]).GetColor("_Color"));
        Assert.Equal("$300", cm.PurchasePanelR.transform.Find("Price").GetComponent<Text>().text);
        PlayerLoop.Frames(30);
        Assert.True(cm.PurchasePanelR.activeSelf);
        // While the shown item is still locked, NotifyOnLock keeps the main buttons hidden.
        cm.NotifyOnLock();
        PlayerLoop.Frames(50);
        Assert.False(cm.MainButtonHolder.activeSelf);

        // Buying from 500 leaves 200, unlocks the tile, and NotifyOnLock then brings back the main
        // buttons; colour index 1 is saved in Falcon's skin config.
        Click(cm.PurchasePanelR.transform.Find("Purchase"));
        Assert.Equal(200, Data.LoadProgress().Cash);
        Assert.Equal(new[] { false, false, false }, Locks(cm.PaletteColorCanvas));
        cm.NotifyOnLock();
        PlayerLoop.Frames(50);
        Assert.True(cm.MainButtonHolder.activeSelf);
        Assert.Equal(1, Data.LoadObject<SkinConfigCollection>("Falcon").Configs[0].ColorIndex);

        // On reload the saved colour and the bundle mesh m are applied, and the bought tile stays
        // unlocked.
        Application.LoadLevel("MainHub");
        PlayerLoop.Frames(5);
        Assert.Equal(Color.red, Body(sel.Vehicles[0]).GetColor("_Color"));
        Assert.Equal("m", sel.Vehicles[0].GetComponentInChildren<MeshFilter>().mesh.name);
        cm.ShowNextOptions(-1);
        PlayerLoop.Frames(50);
        Assert.Equal(new[] { false, false, false }, Locks(cm.PaletteColorCanvas));
    }

    [Fact]
    public void TwoPartsShowPartSelectionAndUnboughtPreviewIsReverted()
    {
        PlayerPrefs.SetInt("IsFirstPlay", 0);
        Skins();
        Hub(2);
        PlayerLoop.Frames(5);
        // With two parts, customisation first shows the part chooser: buttons for parts 0 and 1
        // appear, the third stays hidden, and no colour tiles are built yet.
        cm.ShowNextOptions(-1);
        PlayerLoop.Frames(50);
        Assert.True(cm.OptionHolder.activeSelf && cm.OkButton.gameObject.activeSelf);
        Assert.False(cm.MainButtonHolder.activeSelf || sel.Next.activeSelf);
        Assert.Equal(new[] { true, true, false }, cm.OptionHolder.transform.Cast<Transform>().Select(t => t.gameObject.activeSelf));
        Assert.Equal(0, cm.PaletteColorCanvas.transform.childCount);

        // Choosing part 0 builds its palette. Buying green, $900, with 500 cash fails with the
        // no-cash popup.
        cm.ShowNextOptions(0);
        Click(cm.PaletteColorCanvas.transform.GetChild(2));
        Click(cm.PurchasePanelR.transform.Find("Purchase"));
        Assert.True(noCash.activeSelf);
        Assert.Equal(500, GlobalGameManager.Profile.Cash);
        // Previewing texture 1 keeps green on the body and puts the $300 texture price in the left
        // panel.
        Click(cm.PaletteCanvas.transform.GetChild(1));
        Material body = Body(sel.Vehicles[0]);
        Assert.Equal(Color.green, body.GetColor("_Color"));
        Assert.Equal("t1", body.GetTexture("_MainTex").name);
        Assert.Equal("$300", cm.PurchasePanelL.transform.Find("Price").GetComponent<Text>().text);

        // Switching to part 1 reverts the unbought preview on part 0 to white and t0.
        cm.ShowNextOptions(1);
        Assert.Equal(Color.white, body.GetColor("_Color"));
        Assert.Equal("t0", body.GetTexture("_MainTex").name);
        // Going back restores the main buttons and vehicle browsing.
        cm.GoBack();
        PlayerLoop.Frames(50);
        Assert.True(cm.MainButtonHolder.activeSelf && sel.Next.activeSelf);
    }
}
