/*
 * Runs a vehicle-selection screen that shows one vehicle from the Vehicles array at the Pivot and
 * slides vehicles in and out with DOTween when the player steps forward or back. Each switch
 * refreshes the cached meta, the stats bars, the lock state and the health display, and broadcasts
 * the new vehicle through Dispatcher. Purchase state and per-vehicle health are read from and
 * written to Data under name-based keys. On start it also restores the last selected index and
 * queues the tutorial reward and fuel-warning messages.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class VehicleSelectionHandler : MonoBehaviour
{

    public GameObject Next;

    public GameObject Previous;

    public RotateTargetOnDown RotatorPanel;

    public Button ToLevelSelectButton;

    public Button CustomizeButton;

    public GameObject Lock;

    public Text LockPrice;

    public Image MoneyPanel;

    public Text MoneyValue;

    public GameObject[] Vehicles;

    public Transform Pivot;

    public bool RotateVehicle;



    public PlaneStats PlaneStatsUI;



    /// <summary>
    /// Index into Vehicles of the vehicle shown; Next and Previous buttons are shown or hidden from
    /// it.
    /// </summary>
    private int current;

    private GameObject currentVehicle;

    private IVehicleMeta meta;

    /// <summary>
    /// Holds each vehicle's starting euler angles, not full transforms, so a vehicle leaving the
    /// screen can be rotated back to its starting pose.
    /// </summary>
    private Vector3[] originalTransform;

    public float rotationSpeed = 0.1f;

    public float Distance = 300f;

    public float Scalar = 1.0f;

    /// <summary>
    /// Order matters: purchase flags load before CheckLocked reads them, the angle array is
    /// allocated before SetupTransforms fills it, and currentVehicle and meta are set before the
    /// layout, stats and lock checks use them.
    /// </summary>
    void Start()
    {
        CheckUnlockData();
        originalTransform = new Vector3[Vehicles.Length];
        SetupTransforms();
        currentVehicle = Vehicles[current];
        SetupVehicleLayout();
        UpdateMeta();
        UpdateUIStats();
        CheckLocked();
        UpdateControls();
        Forward();
        CheckHealth();
        ForwardVehicleChange();
        SetMoneyValue(GlobalGameManager.Profile.Cash);
        Dispatcher.The.dispatch("fuel_change", GlobalGameManager.Profile.Fuel);
        RewardTutorial();
        ShowFuelWarning();
        MessageQueue.Instance.ShowAll();
    }

    private void ShowFuelWarning()
    {

        // Only an empty tank, exactly zero, queues the warning; closing it asks for the fuel
        // panel.
        if (GlobalGameManager.Profile.Fuel == 0)
        {

            MessageContent NoFuelContent = new MessageContent();
            NoFuelContent.Announcement = "You are out of fuel!";
            NoFuelContent.SubText = "-Buy more to continue racing";
            NoFuelContent.OnCloseCallBack = () =>
            {
                Dispatcher.The.dispatch("show_fuel_panel");
            };
            MessageQueue.Instance.Add(NoFuelContent);
        }
    }

    void RewardTutorial()
    {
        // A missing key reads as 1, so a profile that has never stored the flag counts as a first
        // play.
        if (PlayerPrefs.GetInt("IsFirstPlay", 1) == 1)
        {


            MessageContent content = new MessageContent();
            content.Announcement = "Congratulations on finishing the tutorial! \n Here is 1000 in cash to kickstart you!";
            content.SubText = "-With cash you can buy Aircrafts, designs and fuel. \n -Earn more by completing events.";
            // The 1000 cash is granted and saved when the message is shown, not when it is queued.
            content.OnShowCallBack = () =>
            {
                ImageBatchTweener.Instance.CashBurst(1f, 1.5f, 30, new Vector3(0, 0, 0), new Vector3(350, 220), Ease.InQuint, 0.1f, 0.3f, true);
                GlobalGameManager.Profile.Cash += 1000;
                Data.SaveProgress(GlobalGameManager.Profile);
                Dispatcher.The.dispatch("update_cash");
            };
            content.Delay = 2;

            MessageContent content2 = new MessageContent();
            content2.Announcement = "Use the panel below to customize your vehicle";
            content2.SubText = "-With cash you can buy aircraft skins and fuel";

            MessageQueue.Instance.Add(content);
            MessageQueue.Instance.Add(content2);


            // The flag is cleared at once, so the reward is queued only on one start even if its
            // message has not yet been shown.
            PlayerPrefs.SetInt("IsFirstPlay", 0);
        }

    }

    void OnRepairComplete()
    {

        HealthData data = currentVehicle.GetComponent<Health>().Data;
        IVehicleMeta meta = currentVehicle.GetComponent(typeof(IVehicleMeta)) as IVehicleMeta;
        // Repair refills to MaxHealth and saves under the same name + "Health" key that
        // CheckHealth loads from.
        data.Current = data.MaxHealth;
        PlaneStatsUI.SetHealth(data.GetRatio());
        Data.SaveObject(data, meta.Name + "Health");
        Dispatcher.The.dispatch("on_repair_status", false);
    }

    void ForwardVehicleChange()
    {
        Dispatcher.The.dispatchEvent("vehicle_change",currentVehicle);
    }

    void Forward()
    {
        // Steps from index 0 through NextVehicle, each step animated, e.g. a stored 2 calls it
        // twice and ends on Vehicles[2].
        for (int i = 0; i < GlobalGameManager.LastSelectedVehicle; i++)
        {
            NextVehicle();
        }
    }

    void CheckUnlockData()
    {
        VehicleUnlock unlock = Data.LoadObject<VehicleUnlock>("VehicleUnlock");
        // With no saved table every vehicle keeps its IsPurchased value; names absent from a saved
        // table are also left as they are.
        if (unlock != null)
        {
            for (int i = 0; i < Vehicles.Length; i++)
            {
                IVehicleMeta m = (IVehicleMeta)Vehicles[i].GetComponent(typeof(IVehicleMeta));
                if (unlock.table.ContainsKey(m.Name))
                {
                    m.IsPurchased = unlock.table[m.Name];
                }
            }
        }
    }

    void SaveUnlockData()
    {
        // Reloads the saved table and adds the current vehicle's name and purchase flag before
        // saving it back.
        VehicleUnlock unlock = Data.LoadObject<VehicleUnlock>("VehicleUnlock");
        if (unlock == null)
        {
            unlock = new VehicleUnlock();
        }
        IVehicleMeta m = (IVehicleMeta)currentVehicle.GetComponent(typeof(IVehicleMeta));
        unlock.table.Add(m.Name, m.IsPurchased);
        Data.SaveObject(unlock, "VehicleUnlock");

    }


    void SetupTransforms()
    {
        for (int i = 0; i < originalTransform.Length; i++)
        {
            originalTransform[i] = Vehicles[i].transform.eulerAngles;
        }
    }


    void UpdateControls()
    {
        // Only hides buttons; NextVehicle and PreviousVehicle turn them back on as the index
        // moves.
        if (current == Vehicles.Length - 1)
        {
            Next.SetActive(false);
        }
        if (current == 0)
        {
            Previous.SetActive(false);
        }
    }

    void UpdateMeta()
    {
        meta = ((IVehicleMeta)currentVehicle.GetComponent(typeof(IVehicleMeta)));
    }

    void CheckLocked()
    {

        LockPrice.text = "$" + meta.PriceTag.ToString();
        if (!meta.IsPurchased)
        {
            Lock.SetActive(true);
        }
        else
        {
            Lock.SetActive(false);
        }

        if (ToLevelSelectButton != null && !meta.IsPurchased)
        {
            ToLevelSelectButton.interactable = false;
            CustomizeButton.interactable = false;
            Dispatcher.The.dispatch("on_vehicle_lock");
        }
        else if (ToLevelSelectButton != null && meta.IsPurchased)
        {
            ToLevelSelectButton.interactable = true;
            CustomizeButton.interactable = true;
            Dispatcher.The.dispatch("on_vehicle_lock_free");
        }

    }

    void UpdateUIStats()
    {

        PlaneStatsUI.Name.text = meta.Name;
        // Bars are scaled to 0..1: Speed 150 gives 0.5, Acceleration 5 gives 0.5; the control bar
        // shows 1 - Control, except that a Control of 1 would give 0 and is shown as 0.1 instead.
        PlaneStatsUI.SetStatsBars(meta.Speed / 300f, 1 - meta.Control == 0 ? (1 - meta.Control) + .1f : 1 - meta.Control, meta.Acceleration / 10f);

    }

    void SetupVehicleLayout()
    {



        if (Vehicles != null)
        {
            currentVehicle.transform.position = Pivot.position;
        }


        // Every vehicle after index 0 is parked off screen at x = 1500 on the pivot height,
        // keeping its own z; index 0 sits at the pivot.
        for (int i = 1; i < Vehicles.Length; i++)
        {
            GameObject obj = Vehicles[i];
            obj.transform.localScale = new Vector3(Scalar, Scalar, Scalar);
            obj.transform.position = new Vector3(1500, Pivot.position.y, obj.transform.position.z);
        }

        currentVehicle.transform.localScale = new Vector3(Scalar, Scalar, Scalar);

    }

    void MoveOutLeft()
    {

        // Completing any running rotation tween first snaps that vehicle to its saved angles
        // before a new one starts.
        DOTween.Kill("RotTween", true);
        // The vehicle and index are captured locally because current and currentVehicle change
        // right after this call, while the completion callback still needs the leaving vehicle.
        GameObject obj = currentVehicle;
        int index = current;
        // Moves to x = -500 over one second, then rotates back to its saved angles.
        DOTween.To(() => obj.transform.position, x => obj.transform.position = x, new Vector3(-500, obj.transform.position.y, currentVehicle.transform.position.z), 1f).OnComplete(() =>
        {
            obj.transform.DORotate(originalTransform[index], 1f).SetId("RotTween");
        }).SetEase(Ease.OutQuint);
    }

    void MoveOutRight()
    {
        DOTween.Kill("RotTween", true);
        GameObject obj = currentVehicle;
        int index = current;
        // Unlike MoveOutLeft this is relative: the vehicle moves 500 units right of where it is.
        DOTween.To(() => obj.transform.position, x => obj.transform.position = x, obj.transform.position + new Vector3(500, 0, 0), 1f).OnComplete(() =>
        {
            obj.transform.DORotate(originalTransform[index], 1f).SetId("RotTween");
        }).SetEase(Ease.OutQuint);
    }

    void MoveInRight()
    {

        GameObject obj = currentVehicle;
        DOTween.To(() => obj.transform.position, x => obj.transform.position = x, Pivot.position, .5f).SetEase(Ease.OutQuint);
    }

    void MoveInLeft()
    {

        GameObject obj = currentVehicle;
        DOTween.To(() => obj.transform.position, x => obj.transform.position = x, Pivot.position, .5f).SetEase(Ease.OutQuint);
    }


    void Update()
    {
        // Spins the shown vehicle by rotationSpeed degrees per frame about y, paused while the
        // rotator panel is held.
        if (RotateVehicle && !RotatorPanel.IsDown)
        {
            currentVehicle.transform.eulerAngles += new Vector3(0, rotationSpeed, 0);
        }
    }

    public void NextVehicle()
    {

        // The outgoing slide must start before current and currentVehicle advance, since it reads
        // them.
        MoveOutLeft();
        current++;

        if (!Previous.activeSelf && current > 0)
        {
            Previous.SetActive(true);
        }

        if (current >= Vehicles.Length - 1)
        {
            Next.SetActive(false);
        }

        currentVehicle = Vehicles[current];
        MoveInRight();
        UpdateMeta();
        UpdateUIStats();
        CheckLocked();
        RotatorPanel.Target = currentVehicle;

        // Delayed half a second, matching the 0.5 second slide-in of MoveInRight.
        Invoke("ForwardVehicleChange", 0.5f);

        CheckHealth();
    }

    void CheckHealth()
    {
        Health health = currentVehicle.GetComponent<Health>();
        IVehicleMeta meta = currentVehicle.GetComponent(typeof(IVehicleMeta)) as IVehicleMeta;
        // Saved health, if any, replaces the component's data; otherwise the component's own
        // values are shown.
        HealthData data = Data.LoadObject<HealthData>(meta.Name + "Health");
        if (data != null)
        {
            health.Data = data;
        }

        PlaneStatsUI.SetHealth(health.Data.GetRatio());
        // A vehicle at zero or less health triggers next_disabled.
        if (health.Data.Current <= 0)
        {
            Dispatcher.The.dispatch("next_disabled");
        }
    }


    public void PreviousVehicle()
    {

        // The outgoing slide starts before the index moves, as in NextVehicle.
        MoveOutRight();
        current--;

        if (!Next.activeSelf && current < Vehicles.Length)
        {
            Next.SetActive(true);
        }
        if (current == 0)
        {
            Previous.SetActive(false);
        }
        currentVehicle = Vehicles[current];
        MoveInLeft();
        UpdateMeta();
        UpdateUIStats();
        CheckLocked();
        RotatorPanel.Target = currentVehicle;

        // Unlike NextVehicle, the change is broadcast immediately here.
        ForwardVehicleChange();

        CheckHealth();
    }

    public void UnLockCurrentVehicle()
    {

        int cash = GlobalGameManager.Profile.Cash;
        // A free vehicle unlocks even with no cash; otherwise cash must be positive and cover the
        // price, e.g. cash 1200, price 1000 leaves 200.
        if ((cash > 0 && meta.PriceTag <= cash) || meta.PriceTag == 0)
        {
            meta.IsPurchased = true;
            CheckLocked();
            GlobalGameManager.Profile.Cash = cash - meta.PriceTag;
            Data.SaveProgress(GlobalGameManager.Profile);
            Dispatcher.The.dispatch("update_cash");
            DOTween.To(() => MoneyPanel.color, x => MoneyPanel.color = x, Color.yellow, .5f).SetEase(Ease.OutBack).SetLoops(2, LoopType.Yoyo);
            // The purchase flag is written to the unlock table only after the profile cash has
            // been saved.
            SaveUnlockData();
            return;
        }
        else
        {
            //Not enough money
            MoneyPanel.color = Color.red;
            Lock.GetComponent<Image>().color = Color.red;
            // Completing earlier flashes tagged with this object resets colours before the red
            // flash restarts.
            DOTween.Kill(this.gameObject, true);
            // Fades from red to white and back across three yoyo loops of 0.2 seconds each.
            DOTween.To(() => MoneyPanel.color, x => MoneyPanel.color = x, Color.white, .2f).SetEase(Ease.InQuint).SetLoops(3, LoopType.Yoyo).SetId(this.gameObject);
            DOTween.To(() => Lock.GetComponent<Image>().color, x => Lock.GetComponent<Image>().color = x, Color.white, .2f).SetEase(Ease.InQuint).SetLoops(3, LoopType.Yoyo).SetId(this.gameObject);
            Dispatcher.The.dispatch("no_cash");
        }
    }

    void SetMoneyValue(int value)
    {
        MoneyValue.text = value.ToString();
    }

    public void OnSelectLevelMenu()
    {
        // The stored index is what Forward steps through when the screen is opened again.
        GlobalGameManager.LastSelectedVehicle = current;
        GlobalGameManager.SelectedVehicle = Vehicles[current];
    }

}
