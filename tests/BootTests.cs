/*
 * Drives the game's boot, loading-screen, save-data, purchase, ad, push, notification and
 * analytics code through PlayerLoop frames, then checks what each part leaves behind. Helpers
 * build the boot scenes, the loading object and an analytics host. Several tests register scenes
 * with PlayerLoop.AddScene and load them, so each scene's builder runs when that scene opens. Ads
 * are driven by raising AdmobAdAgent events by hand, purchases by Unibiller.CompletePurchase, and
 * analytics are read back as (category, action) pairs. Static fields such as
 * GlobalGameManager.mode or LoadingScreenHandler.count are set first, because the code under test
 * reads them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using ElnoNix;
using Unibill;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Listener = EventListener.DispatcherName;

public class BootTests : EngineTest
{
    /// <summary>
    /// Builds the loading object as a scene holds it: an ad shower with a timeout of 3, a scene
    /// delay of 0.5, and overlay and black-overlay children that start hidden. Any overlay seen
    /// later was therefore switched on by the loading code. A separate Ads object carries an
    /// AdmobAdListener.
    /// </summary>
    static LoadingScreen Loader()
    {
        GameObject go = new GameObject("Loading", typeof(ShowMediatedAdOnLoad));
        go.GetComponent<ShowMediatedAdOnLoad>().timeoutLength = 3;
        LoadingScreen ls = go.AddComponent<LoadingScreen>();
        ls.SceneDelay = 0.5f;
        ls.OverLay = RaceLevel.Child(go, "Overlay", Vector3.zero);
        ls.BlackOverLay = RaceLevel.Child(go, "Black", Vector3.zero);
        ls.OverLay.SetActive(false);
        ls.BlackOverLay.SetActive(false);
        new GameObject("Ads", typeof(AdmobAdListener));
        return ls;
    }

    static void BootScenes()
    {
        // Registers Boot with a builder for the loader, the manager and LoadMain, plus two empty
        // scenes for boot to move on to. The tests expect Tutorial on a first play and MainHub
        // otherwise.
        PlayerLoop.AddScene("Boot", () =>
        {
            Loader();
            new GameObject("GlobalGameManager", typeof(GlobalGameManager));
            new GameObject("Main", typeof(LoadMain));
        });
        PlayerLoop.AddScene("Tutorial", null);
        PlayerLoop.AddScene("MainHub", null);
        Application.LoadLevel("Boot");
    }

    static void AnalyticsHost()
    {
        GameObject a = new GameObject("Analytics", typeof(AnalyticsDispatcher), typeof(GAGamePlay));
        // Each string pairs a dispatcher event with the GAGamePlay handler it should reach, in the
        // event>Handler form used throughout. The event names must match the dispatched names
        // character for character, so they are kept exactly as written.
        RaceLevel.Listen(a, a, Listener.AnalyticsDispatcher, "retry_event>OnRetry", "quit_race_event>OnQuitRace", "reace_complete_event>OnRaceComplete");
    }

    static IEnumerable<(string, string)> Hits()
    {
        // Reduces each recorded hit to a (category, action) tuple, so the expected hits can be
        // compared as one ordered array.
        return Analytics.gua.Hits.Select(h => (h.Category, h.Action));
    }

    [Fact]
    public void FirstBootMakesAProfileAndOpensTheTutorial()
    {
        // Starting from NONE lets the test see a first boot switch the mode to SingleLap.
        GlobalGameManager.mode = RaceModes.NONE;
        BootScenes();
        GlobalGameManager manager = GlobalGameManager.Instance;
        PlayerLoop.Frames(40);

        Assert.Equal("Tutorial", Application.loadedLevelName);
        Assert.Equal(RaceModes.SingleLap, GlobalGameManager.mode);
        Assert.True(GlobalGameManager.IsFirstPlay);
        Assert.True(manager && GlobalGameManager.Instance == manager);
        PlayerProfile saved = Data.LoadProgress();
        // A first boot is expected to write a fresh profile with 500 cash and 10 fuel, read back
        // from disk rather than from memory.
        Assert.Equal((500, 10), (saved.Cash, saved.Fuel));
    }

    [Fact]
    public void SavedProfileOpensTheHubAndLaterManagersGo()
    {
        // A saved profile with 42 cash plus IsFirstPlay 0 marks a returning player. ReturnScreen
        // starts at 0 so that its change to 1 after reaching the hub shows up.
        Data.SaveProgress(new PlayerProfile { Cash = 42 });
        PlayerPrefs.SetInt("IsFirstPlay", 0);
        GlobalGameManager.ReturnScreen = 0;
        BootScenes();
        GlobalGameManager manager = GlobalGameManager.Instance;
        // The profile is already loaded once the Boot scene is built, before any frame runs.
        Assert.Equal(42, GlobalGameManager.Profile.Cash);
        Assert.False(GlobalGameManager.IsFirstPlay);

        PlayerLoop.Frames(40);
        Assert.Equal("MainHub", Application.loadedLevelName);
        Assert.Equal(1, GlobalGameManager.ReturnScreen);
        // A second manager made after boot is expected to be gone within one frame, leaving the
        // first one as Instance.
        GameObject second = Make("GlobalGameManager", typeof(GlobalGameManager));
        PlayerLoop.Frame();
        Assert.False(second);
        Assert.True(manager && GlobalGameManager.Instance == manager);
    }

    [Fact]
    public void LoadHoldsTheSceneUntilTheAdClosesThenShowsIt()
    {
        LoadingScreen ls = null;
        // count is static, so it is set before the Race scene builds its handler.
        LoadingScreenHandler.count = 1;
        PlayerLoop.AddScene("Hub", () => ls = Loader());
        PlayerLoop.AddScene("Race", () => new GameObject("Handler", typeof(LoadingScreenHandler)));
        Application.LoadLevel("Hub");
        // The interstitial is reported as received before Load, so the loader waits on a real ad
        // instead of skipping it.
        AdmobAdAgent.RaiseReceiveAdInterstitial();

        ls.Load("Race");
        Assert.True(ls.OverLay.activeSelf);
        PlayerLoop.Frames(100);
        // With the ad still open after 100 frames, the scene is held: Hub stays loaded and
        // progress stops at 0.9.
        Assert.Equal(("Hub", 0.9f), (Application.loadedLevelName, ls.Progress));
        AdmobAdAgent.RaiseDismissScreenInterstitial();
        // After dismissal the switch waits out the scene delay: the level is still Hub after 20
        // frames and Race by 30.
        PlayerLoop.Frames(20);
        Assert.Equal("Hub", Application.loadedLevelName);
        PlayerLoop.Frames(10);
        Assert.Equal("Race", Application.loadedLevelName);
        PlayerLoop.Frame();
        // One frame after Race loads, the overlay is hidden and progress is reset to 0.
        Assert.False(ls.OverLay.activeSelf);
        Assert.Equal(0, ls.Progress);
    }

    [Fact]
    public void FailedOrTimedOutAdStillShowsTheSceneAndLoadsDoNotQueue()
    {
        PlayerLoop.AddScene("Hub", null);
        PlayerLoop.AddScene("Race", null);
        PlayerLoop.AddScene("Other", null);
        LoadingScreen ls = null;
        PlayerLoop.Build(() => ls = Loader());
        AdmobAdAgent.RaiseReceiveAdInterstitial();

        // Loading by index: with Hub, Race and Other registered in that order, index 1 is expected
        // to open Race.
        ls.Load(1);
        PlayerLoop.Frames(5);
        // A second Load while the first is running is dropped, not queued, so Other is never
        // reached.
        ls.Load("Other");
        // A failed ad still lets the load finish, with Race loaded within 30 frames.
        AdmobAdAgent.RaiseFailedToReceiveAdInterstitial("no fill");
        PlayerLoop.Frames(30);
        Assert.Equal("Race", Application.loadedLevelName);

        PlayerLoop.Frame();
        AdmobAdAgent.RaiseReceiveAdInterstitial();
        ls.Load("Hub");
        // This time the ad is received and never dismissed, so only the timeout of 3 set by Loader
        // releases the scene. The level is still Race after 140 frames, Hub by 200, and Admob is
        // then switched off.
        PlayerLoop.Frames(140);
        Assert.Equal("Race", Application.loadedLevelName);
        PlayerLoop.Frames(60);
        Assert.Equal("Hub", Application.loadedLevelName);
        Assert.False(AdmobAd.Instance().IsEnabled);
        // Showing again once Admob is off runs for 200 frames with no assertion; it only has to
        // finish without throwing.
        ls.GetComponent<ShowMediatedAdOnLoad>().Show();
        PlayerLoop.Frames(200);
    }

    [Fact]
    public void FakeLoadWithoutAnAdClosesTheOverlay()
    {
        // Built without ShowMediatedAdOnLoad, so LoadFake has no ad to wait for and must still
        // hide both overlays by itself.
        LoadingScreen ls = Make("Loading", typeof(LoadingScreen)).GetComponent<LoadingScreen>();
        ls.OverLay = RaceLevel.Child(ls.gameObject, "Overlay", Vector3.zero);
        ls.BlackOverLay = RaceLevel.Child(ls.gameObject, "Black", Vector3.zero);
        ls.LoadFake(null);
        PlayerLoop.Frames(100);
        Assert.False(ls.OverLay.activeSelf || ls.BlackOverLay.activeSelf);
    }

    [Fact]
    public void SceneStartFakesALoadOrHidesTheOverlay()
    {
        LoadingScreen ls = null;
        // One handler starts in Hub with showAd set, so starting the scene fakes a load with an
        // ad.
        LoadingScreenHandler.count = 1;
        PlayerLoop.AddScene("Hub", () =>
        {
            ls = Loader();
            new GameObject("Handler", typeof(LoadingScreenHandler)).GetComponent<LoadingScreenHandler>().showAd = true;
        });
        Application.LoadLevel("Hub");
        PlayerLoop.Frame();
        Assert.True(ls.OverLay.activeSelf);
        // Waits up to 500 frames for the black overlay, whose timing the test does not fix. It
        // then checks that both overlays stay up for 45 frames and are gone 10 frames later, with
        // no scene change.
        for (int i = 0; i < 500 && !ls.BlackOverLay.activeSelf; i++)
            PlayerLoop.Frame();
        PlayerLoop.Frames(45);
        Assert.True(ls.OverLay.activeSelf && ls.BlackOverLay.activeSelf);
        PlayerLoop.Frames(10);
        Assert.False(ls.OverLay.activeSelf || ls.BlackOverLay.activeSelf);
        Assert.Equal("Hub", Application.loadedLevelName);

        // With count at 0, a handler marked SkipFirst is expected to hide the overlay even though
        // showAd is set.
        LoadingScreenHandler.count = 0;
        ls.ShowLoadingScreen();
        LoadingScreenHandler first = Make("First", typeof(LoadingScreenHandler)).GetComponent<LoadingScreenHandler>();
        first.SkipFirst = first.showAd = true;
        PlayerLoop.Frames(30);
        Assert.False(ls.OverLay.activeSelf || ls.BlackOverLay.activeSelf);
        ls.ShowLoadingScreen();
        // A handler with keep set leaves the overlay shown. count reaching 2 means each of the two
        // handlers made here added one.
        Make("Kept", typeof(LoadingScreenHandler)).GetComponent<LoadingScreenHandler>().keep = true;
        PlayerLoop.Frame();
        Assert.True(ls.OverLay.activeSelf);
        Assert.Equal(2, LoadingScreenHandler.count);
    }

    [Fact]
    public void DataKeepsTheProfileLevelsAndObjects()
    {
        Data.SaveProgress(new PlayerProfile { Name = "Ann", Cash = 7, Fuel = 3 });
        Data.SaveLevelData("Level1", new LD { LevelName = "Level1", IsUnlocked = true, SingleLapRank = 2, SingleLapRecords = new List<string> { "00:40:00" } });
        VehicleUnlock unlock = new VehicleUnlock();
        unlock.table["Falcon"] = true;
        Data.SaveObject(unlock, "Unlocks");

        PlayerProfile p = Data.LoadProgress();
        Assert.Equal(("Ann", 7, 3), (p.Name, p.Cash, p.Fuel));
        LD level = Data.LoadLevelData("Level1");
        // ThreeLapRank, never set, reads back as 99, and the single lap record survives as one
        // string.
        Assert.Equal(("Level1", true, 2, 99, "00:40:00"), (level.LevelName, level.IsUnlocked, level.SingleLapRank, level.ThreeLapRank, level.SingleLapRecords.Single()));
        Assert.True(Data.LoadObject<VehicleUnlock>("Unlocks").table["Falcon"]);
        // SaveObject is expected to write the named object to Unlocks.dat in the data folder.
        Assert.True(File.Exists(Path.Combine(DataFolder, "Unlocks.dat")));
    }

    [Fact]
    public void DataAnswersNothingForMissingFilesAndDeletesAll()
    {
        // Missing files give null for reference types and the default, 0, for int.
        Assert.Null(Data.LoadProgress());
        Assert.Null(Data.LoadLevelData("Nowhere"));
        Assert.Null(Data.LoadObject<VehicleUnlock>("Unlocks"));
        Assert.Equal(0, Data.LoadObject<int>("Count"));
        Data.SaveObject(5, "Count");
        Data.SaveProgress(new PlayerProfile());
        // Saving the profile must not disturb the separately saved Count.
        Assert.Equal(5, Data.LoadObject<int>("Count"));

        Data.DeleteAllFiles();
        // DeleteAllFiles is expected to leave the data folder empty, so every load falls back to
        // null or 0 again.
        Assert.Empty(Directory.GetFiles(DataFolder));
        Assert.Null(Data.LoadProgress());
        Assert.Equal(0, Data.LoadObject<int>("Count"));
    }

    [Fact]
    public void PackIsPaidOnlyWhenThePurchaseCompletes()
    {
        Data.SaveProgress(new PlayerProfile { Cash = 500 });
        GameObject logic = null, cash = null;
        PlayerLoop.Build(() =>
        {
            logic = new GameObject("Logic", typeof(Dispatcher), typeof(GlobalGameManager), typeof(UniPurchase));
            cash = new GameObject("Cash", typeof(Text), typeof(UpdateCash));
            // The cash label listens for update_cash, so the test can see the displayed text
            // change after payment.
            RaceLevel.Listen(logic, cash, Listener.Dispatcher, "update_cash>OnUpdate");
        });
        PlayerLoop.Frame();

        logic.GetComponent<UniPurchase>().BuyPack2();
        // BuyPack2 is expected to start a purchase of cash_pack_3000 and pay nothing until
        // Unibiller completes it.
        Assert.Equal("cash_pack_3000", Unibiller.PendingPurchase.Id);
        Assert.Equal(500, GlobalGameManager.Profile.Cash);
        Unibiller.CompletePurchase();
        PlayerLoop.Frames(30);
        // 500 + 3000 = 3500, both saved to disk and shown on the label within 30 frames.
        Assert.Equal(3500, Data.LoadProgress().Cash);
        Assert.Equal("3500", cash.GetComponent<Text>().text);
    }

    [Fact]
    public void EachPackPaysItsAmountAndNoInventoryStopsTheShop()
    {
        Data.SaveProgress(new PlayerProfile { Cash = 0 });
        UniPurchase shop = Make("Logic", typeof(Dispatcher), typeof(GlobalGameManager), typeof(UniPurchase)).GetComponent<UniPurchase>();
        PlayerLoop.Frame();
        shop.BuyPack1();
        Unibiller.CompletePurchase();
        // Pack1 and Pack3 bought from 0 come to 11000. The later Pack1 alone adds 1000, so Pack3
        // pays 10000.
        shop.BuyPack3();
        Unibiller.CompletePurchase();
        Assert.Equal(11000, Data.LoadProgress().Cash);
        // Replacing the component checks that a fresh UniPurchase on the same object still pays:
        // 11000 + 1000 = 12000.
        UnityEngine.Object.Destroy(shop);
        shop = shop.gameObject.AddComponent<UniPurchase>();
        PlayerLoop.Frame();
        shop.BuyPack1();
        Unibiller.CompletePurchase();
        Assert.Equal(12000, Data.LoadProgress().Cash);

        // Pointing the asset path at the data folder, which holds no inventory, is expected to
        // make the new shop turn its object off.
        PlayerLoop.AssetsPath = DataFolder;
        GameObject none = Make("Shop", typeof(UniPurchase));
        PlayerLoop.Frame();
        Assert.False(none.activeSelf);
    }

    [Fact]
    public void AdmobInterstitialIsShownUntilDismissed()
    {
        ShowMediatedAdOnLoad ad = Make("Ads", typeof(AdmobAdListener), typeof(ShowMediatedAdOnLoad)).GetComponent<ShowMediatedAdOnLoad>();
        int closed = 0, failed = 0;
        ad.OnCloseCallBack += () => closed++;
        ad.OnFailCallBack += () => failed++;
        // The ad is received before Show, so the close callback waits for dismissal instead of
        // firing at once.
        AdmobAdAgent.RaiseReceiveAdInterstitial();
        ad.Show();
        Assert.Equal(0, closed);
        AdmobAdAgent.RaiseDismissScreenInterstitial();
        Assert.Equal((1, 0), (closed, failed));
    }

    [Fact]
    public void OneAdmobListenerLivesAcrossScenes()
    {
        // Both scenes create an Ads listener, yet the one from A is expected to survive into B and
        // be the only one found.
        PlayerLoop.AddScene("A", () => new GameObject("Ads", typeof(AdmobAdListener)));
        PlayerLoop.AddScene("B", () => new GameObject("Ads", typeof(AdmobAdListener)));
        Application.LoadLevel("A");
        GameObject first = GameObject.Find("Ads");
        Application.LoadLevel("B");
        PlayerLoop.Frame();
        Assert.True(first && GameObject.Find("Ads") == first);

        // Console output is captured to count the listener's log lines. The real writer is
        // restored in finally even if an assertion inside throws.
        StringWriter log = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(log);
        try
        {
            AdmobAdAgent.RaiseReceiveAd();
            AdmobAdAgent.RaiseReceiveAdInterstitial();
            Assert.Equal(AdType.AdMob, AdsHandler.Instance.LoadAd());
            AdmobAdAgent.RaiseFailedToReceiveAdInterstitial("no fill");
        }
        finally
        {
            Console.SetOut(console);
        }
        // Exactly one OnReceiveAd line is expected, though two receive events were raised.
        Assert.Single(Regex.Matches(log.ToString(), @"OnReceiveAd\(\) Fired"));
        Assert.Contains("OnFailedToReceiveAdInterstitial() Fired. Error: no fill", log.ToString());
        // After the interstitial fails, LoadAd reports no ad.
        Assert.Equal(AdType.None, AdsHandler.Instance.LoadAd());
    }

    [Fact]
    public void MediatedAdClosesAtOnceFailsOrTimesOut()
    {
        ShowMediatedAdOnLoad ad = Make("Ad", typeof(ShowMediatedAdOnLoad)).GetComponent<ShowMediatedAdOnLoad>();
        ad.timeoutLength = 2;
        int closed = 0, failed = 0;
        ad.OnCloseCallBack += () => closed++;
        ad.OnFailCallBack += () => failed++;
        PlayerLoop.Frame();
        // With no ad loaded, Show closes at once.
        ad.Show();
        Assert.Equal((1, 0), (closed, failed));

        AdsHandler.Instance.SwitchAdmobState(true);
        ad.Show();
        // A failure calls the fail callback, and the dismissal raised after it is not counted as a
        // close.
        AdmobAdAgent.RaiseFailedToReceiveAdInterstitial("no fill");
        AdmobAdAgent.RaiseDismissScreenInterstitial();
        Assert.Equal((1, 1), (closed, failed));

        ad.Show();
        // timeScale 0 does not stop the timeout: with timeoutLength 2 the ad closes between 95 and
        // 105 frames, and Admob is switched off.
        Time.timeScale = 0;
        PlayerLoop.Frames(95);
        Assert.Equal(1, closed);
        PlayerLoop.Frames(10);
        Assert.Equal((2, 1), (closed, failed));
        Assert.False(AdmobAd.Instance().IsEnabled);

        // With Admob off but Unity Ads ready, Show is expected to turn Admob back on. handleFailed
        // then reaches the fail callback.
        AdsHandler.Instance.SwitchAdmobState(false);
        AdsHandler.Instance.UnityAdsReady = true;
        ad.Show();
        Assert.True(AdmobAd.Instance().IsEnabled);
        AdsHandler.Instance.handleFailed();
        Assert.Equal((2, 2), (closed, failed));
    }

    [Fact]
    public void PushListenerPostsTheRegistrationToHouseAds()
    {
        // Binding port 0 lets the system pick a free port, which is read and then released so the
        // HttpListener can take it.
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        HttpListener server = new HttpListener();
        server.Prefixes.Add("http://localhost:" + port + "/");
        server.Start();
        // The house-ads link is static, so it is pointed at the local server for this test and
        // restored in finally.
        string link = vg_interstitial.houseadslink;
        vg_interstitial.houseadslink = "http://localhost:" + port;
        try
        {
            Task<HttpListenerContext> call = server.GetContextAsync();
            Make("Push", typeof(NativeGCMListener));
            PlayerLoop.Frame();
            // Starting the listener is expected to send one request after a frame; the test waits
            // up to 10 seconds for it to arrive.
            Assert.True(call.Wait(10000));
            HttpListenerRequest r = call.Result.Request;
            call.Result.Response.Close();
            Assert.Equal("/androidpush.php", r.Url.AbsolutePath);
            // The device code joins the push id and the device id with a hyphen.
            Assert.Equal(vg_interstitial.GAndroidPushNotId + "-" + SystemInfo.deviceUniqueIdentifier, r.QueryString["savedevicecode"]);
            Assert.Equal(vg_interstitial.GBundleId, r.QueryString["bid"]);
            Assert.Equal(SystemInfo.deviceUniqueIdentifier, r.QueryString["deviceid"]);
        }
        finally
        {
            vg_interstitial.houseadslink = link;
            server.Close();
        }
    }

    [Fact]
    public void NotificationOpensTheGameOrSafeLinksOnly()
    {
        Make("Notes", typeof(NativeNotificationListener));
        // Each pair is sent as a click carrying action and actioninfo.
        foreach ((string action, string info) in new[] { ("opengame", "a b&c"), ("openurl", "https://a.example/p"), ("openurl", "http://a.example"),
            ("openurl", "market://details?id=g"), ("openurl", "javascript:alert(1)"), ("openurl", "page.html"), ("openurl", ""), ("other", "https://a.example") })
            NativeNotificationAgent.RaiseNotificationClicked(new Dictionary<string, string> { ["action"] = action, ["actioninfo"] = info });
        // opengame opens a store page with the info escaped, a space as %20 and & as %26. openurl
        // opens only http, https and market links. Script, relative and empty links, and unknown
        // actions, open nothing.
        Assert.Equal(new[] { "market://details?id=a%20b%26c", "https://a.example/p", "http://a.example", "market://details?id=g" }, PlayerLoop.OpenedURLs);
    }

    [Fact]
    public void FinishedRaceSendsTheRaceCompleteHit()
    {
        GlobalGameManager.SelectedLevel = "Level1";
        GlobalGameManager.mode = RaceModes.ThreeLap;
        PlayerLoop.Build(() =>
        {
            AnalyticsHost();
            GameObject logic = new GameObject("Logic", typeof(Dispatcher), typeof(RaceMode));
            // With one lap, the first game_finish_post completes the race and the second adds no
            // hit.
            logic.GetComponent<RaceMode>().Laps = 1;
            RaceLevel.Listen(logic, logic, Listener.Dispatcher, "game_finish_post>CheckLap");
        });
        PlayerLoop.Frame();
        Dispatcher.The.dispatch("game_finish_post");
        Dispatcher.The.dispatch("game_finish_post");
        Assert.Equal(new[] { ("Race Complete", "Level1") }, Hits());
    }

    [Fact]
    public void RetryAndQuitHitsAndTheQuitButtonNeedsTheDispatcher()
    {
        GlobalGameManager.SelectedLevel = "Level2";
        GASendQUIT quit = Make("Quit", typeof(GASendQUIT)).GetComponent<GASendQUIT>();
        // Before an analytics host exists, SendData records nothing. Afterwards the same button
        // adds a quit hit after the dispatched ones.
        quit.SendData();
        Assert.Empty(Analytics.gua.Hits);
        PlayerLoop.Build(AnalyticsHost);
        AnalyticsDispatcher.The.dispatch("retry_event");
        AnalyticsDispatcher.The.dispatch("quit_race_event");
        quit.SendData();
        Assert.Equal(new[] { ("Retry", "Level2"), ("Race Quit", "Level2"), ("Race Quit", "Level2") }, Hits());
    }

    [Fact]
    public void RaceStartSendsVehicleLevelAndLapModeHits()
    {
        GlobalGameManager.SelectedVehicle = RaceLevel.PlanePrefab();
        GlobalGameManager.SelectedLevel = null;
        GlobalGameManager.LastSelectedLevel = 0;
        LevelSelect select = null;
        PlayerLoop.Build(() =>
        {
            GameObject logic = new GameObject("Logic", typeof(Dispatcher), typeof(GASelectedSetup));
            RaceLevel.Listen(logic, logic, Listener.Dispatcher, "before_race_start>SendData");
            select = new GameObject("Levels", typeof(RectTransform), typeof(LevelSelect)).GetComponent<LevelSelect>();
            GameObject s = select.gameObject;
            // Gives the level select one card, Level2, with empty arrays for its buttons, time
            // tables and the lists it shows or hides on lock.
            LevelSelectContainer card = RaceLevel.Child(s, "Card", Vector3.zero, typeof(RectTransform), typeof(Text), typeof(LevelSelectContainer)).GetComponent<LevelSelectContainer>();
            card.Name = "Level2";
            card.Title = card.GetComponent<Text>();
            card.Lock = RaceLevel.Child(s, "Lock", Vector3.zero);
            card.Buttons = new Button[0];
            card.TimeTables = new Text[0];
            card.HideObjectsOnLock = card.ShowObjectsOnlock = new GameObject[0];
            select.levels = new[] { card };
            select.Next = RaceLevel.Child(s, "Next", Vector3.zero);
            select.Previous = RaceLevel.Child(s, "Previous", Vector3.zero);
            select.BG1 = RaceLevel.Child(s, "BG1", Vector3.zero, typeof(RawImage)).GetComponent<RawImage>();
            select.BG2 = RaceLevel.Child(s, "BG2", Vector3.zero, typeof(RawImage)).GetComponent<RawImage>();
        });
        PlayerLoop.Frame();
        // Starting a three-lap race is expected to reach GASelectedSetup through before_race_start
        // and send the vehicle, level and lap-mode hits, in that order.
        select.StartThreeLapRace();
        Assert.Equal(new[] { ("Vehicle Select", "Falcon"), ("Level Select", "Level2"), ("Lap Mode", "Three Lap") }, Hits());
    }

    [Fact]
    public void LapModeHitFollowsTheMode()
    {
        GlobalGameManager.SelectedVehicle = RaceLevel.PlanePrefab();
        Logic(new[] { typeof(GASelectedSetup) }, "before_race_start>SendData");
        GlobalGameManager.mode = RaceModes.SingleLap;
        Dispatcher.The.dispatch("before_race_start");
        // Mode NONE still sends the vehicle and level hits, but no lap-mode hit.
        GlobalGameManager.mode = RaceModes.NONE;
        Dispatcher.The.dispatch("before_race_start");
        Assert.Equal(new[] { "Vehicle Select", "Level Select", "Lap Mode", "Vehicle Select", "Level Select" }, Analytics.gua.Hits.Select(h => h.Category));
        Assert.Equal("Single Lap", Analytics.gua.Hits[2].Action);
    }
}
