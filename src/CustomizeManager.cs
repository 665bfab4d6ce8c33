/*
 * Runs the vehicle skin customization menu. When the selected vehicle changes, it decides whether
 * a repair is needed. It moves the player through the MainHub, PartSelection and Customization
 * views and builds the color and texture tiles for the chosen part. OnChange stores the vehicle
 * and its saved config, then ChangeVehicle binds the customizer to the vehicle's ISkinnable and
 * replays that config. ShowNextOptions and GoBack step currentView, optionally behind a panel
 * tween, and Transition swaps the visible holders. Tile clicks apply a skin at once but remember
 * the last unlocked choice, so CorrectConfig can revert unpaid previews, while purchases deduct
 * cash and persist the unlock tables, and SaveConfig writes the current part into the per-vehicle
 * config.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.ObjectModel;
using DG.Tweening;

public class CustomizeManager : MonoBehaviour
{
    /// <summary>
    /// Created in Awake. Every skin change, part switch and config replay goes through this one
    /// instance, so Awake must run before OnChange.
    /// </summary>
    private ISkinCustomizer customizer;
    /// <summary>
    /// Retriever for the current part, refreshed after SetSkinnable and after each part change. It
    /// is set to null when the vehicle has no ISkinnable.
    /// </summary>
    private ISkinDataRetriever data;
    public  bool UseTransition = true;
    public  SkinDataBase DataBase;
    public  Button CustomizeButton;
    public  GameObject PaletteCanvas;
    public  GameObject PaletteColorCanvas;
    public  GameObject PaletteBG;
    public  GameObject PurchasableItem;
    public  GameObject PurchasableItemRaw;
    public  GameObject PurchasePanelR;
    public  GameObject PurchasePanelL;
    public  GameObject ColorPaletteButton;
    public  GameObject TexturePaletteButton;
    public  GameObject PanelHolder;
    public  GameObject MainButtonHolder;
    public  GameObject OptionHolder;
    public  GameObject CustomizeHolder;
    public  GameObject NextVehicleButton; 
    public  GameObject PreviousVehicleButton;
    public  Button NextButton;
    public  Button OkButton;
    public  Button RepairButton;
    public  Message MessagePopUp;
    public  ShowRewardAd ShowRewardAd;
    private GameObject currentObject;
    /// <summary>
    /// Follows the current part's bundle so that GetColorMeta and GetTextureMeta return the price
    /// and unlocked flag of the matching item.
    /// </summary>
    private BundleMetaDataRetriever meta = new BundleMetaDataRetriever();
    /// <summary>
    /// Per-bundle purchase flags, initialised in Awake and saved after each purchase.
    /// </summary>
    private UnlockTableData tables       = new UnlockTableData();
    /// <summary>
    /// Child count of the palette most recently passed to FadeOutTiles; each call overwrites it.
    /// </summary>
    private int tileCount;
    /// <summary>
    /// Set by OnVehicleLock and OnVehicleLockFree; it only reaches CustomizeButton on the next
    /// ChangeVehicle.
    /// </summary>
    private bool VehicleIsUnlocked = true;
    /// <summary>
    /// Captured in OnChange, so Transition only shows or hides the vehicle arrows that were visible
    /// for this vehicle.
    /// </summary>
    private bool nextButtonActive;
    private bool previousButtonActive;
    private VehicleCategory vehicleType;
    private bool NeedsRepair;
    private bool CanRepair;
    /// <summary>
    /// Size the PanelHolder tweens to and back from during a view change.
    /// </summary>
    private Vector2 panelSize;
    /// <summary>
    /// Number of category buttons left active by UpdateOptions; a value of 1 makes Transition skip
    /// PartSelection.
    /// </summary>
    private int options;
    /// <summary>
    /// Compared by order. ShowNextOptions increments it, GoBack decrements it, and any value after
    /// PartSelection sets the trigger path in ShowNextOptions.
    /// </summary>
    private MenuView currentView;
    private NavDirection dir;
    /// <summary>
    /// Tile currently highlighted in the texture palette. CorrectConfig and SelectedPurchased read
    /// its lock graphic to tell whether the previewed item is paid for.
    /// </summary>
    private PurchaseItem LastSelectedTexture;
    private PurchaseItem LastSelectedColor;

    /// <summary>
    /// Texture index applied while the previous tile was unlocked; CorrectConfig restores it when
    /// the view changes on a locked preview.
    /// </summary>
    private int LastTexSetupItem;
    private int LastColorSetupItem;

    /// <summary>
    /// Flash tweens of the left and right purchase panels, kept so NotifyOnLock can reset and kill
    /// a running flash before starting another.
    /// </summary>
    private Tween pl;
    private Tween pr;
    /// <summary>
    /// Part passed to the last ShowNextOptions. A repeat call with the same part is ignored until
    /// OnChange or the MainHub view sets it back to 0.
    /// </summary>
    private int lastOption = 0;

    void Awake()
    {
        customizer = new VehicleCustomizer();
        tables.Init();
    }

    /// <summary>
    /// Undoes the destroyed-vehicle state set in OnChange: it clears NeedsRepair, re-enables the
    /// next button and stops the red pulse.
    /// </summary>
    void OnRepairComplete()
    {
        NeedsRepair = false;
        Dispatcher.The.dispatch("on_repair_status", NeedsRepair);
        Dispatcher.The.dispatch("next_enable");
        //Clear Color Tween
        DG.Tweening.DOTween.Kill("Repair", true);
        Image i = RepairButton.GetComponent<Image>();
        i.color = Color.white;
        RepairButton.gameObject.SetActive(false);
    }
    void OnRepairFail()
    {
        // NeedsRepair is left as it was, so a destroyed vehicle still blocks the next button.
        MessagePopUp.gameObject.SetActive(true);
        MessagePopUp.Announcement.text = "Repair Failed";
        MessagePopUp.SubText.text = "-Please finish watching the ad to Repair your Vehicle";
    }
    void OnVehicleLockFree()
    {
        VehicleIsUnlocked = true;
    } 
    void OnVehicleLock()
    {
        VehicleIsUnlocked = false;
    } 
    void OnChange(CEvent e)
    {
        // e.data must be the vehicle GameObject. Its name keys the saved config, which has to be
        // in GlobalGameManager before ChangeVehicle reaches LoadConfig.
        GameObject obj = e.data as GameObject;
        currentObject = obj; 
        GlobalGameManager.CurrentVehicleConfig = Data.LoadObject<SkinConfigCollection>(currentObject.name);
        ChangeVehicle(obj);

        //Set Arrows 
        nextButtonActive = NextVehicleButton.activeSelf;
        previousButtonActive = PreviousVehicleButton.activeSelf;

        //Enable Buttons if can Repair / Need to Repair
        Health h = obj.GetComponent<Health>();
        // A ratio below 1, for example 40 of 100 health, shows the repair button; full health
        // hides it and disables RepairVehicle.
        if (h.Data.GetRatio() < 1)
        {
            //Vehicle Damaged but not Destroyed
            CanRepair = true;
            RepairButton.gameObject.SetActive(true);
        }
        else
        {
            CanRepair = false;
            RepairButton.gameObject.SetActive(false);
        }
        // Zero or negative health means destroyed: repair becomes mandatory and the next button is
        // not re-enabled until OnRepairComplete.
        // A pulse left from the previous vehicle is stopped; a destroyed vehicle starts its own.
        DG.Tweening.DOTween.Kill("Repair", true);
        RepairButton.GetComponent<Image>().color = Color.white;
        if (h.Data.Current <= 0)
        {
            //Vehicle has been destroyed
            MessagePopUp.gameObject.SetActive(true);
            MessagePopUp.Announcement.text = "Vehicle Needs Repairing!";
            MessagePopUp.SubText.text = "-Press the wrench to repair";
            NeedsRepair = true;
            
            Dispatcher.The.dispatch("on_repair_status", NeedsRepair);
            //Set Color Tween for Repair
            Image i = RepairButton.GetComponent<Image>();
            // With -1 loops in Yoyo mode, the image swings to red and back every 0.5 s until the
            // "Repair" id is killed.
            i.DOColor(Color.red, 0.5f).SetLoops(-1, LoopType.Yoyo).SetId("Repair");
        }
        else
        {
            NeedsRepair = false;
            Dispatcher.The.dispatch("on_repair_status", NeedsRepair);
            Dispatcher.The.dispatch("next_enable");
        }
        // Resets the repeat guard that ShowNextOptions checks.
        lastOption = 0;
    }
    public void RepairVehicle()
    {
        // CanRepair is false at full health, so no ad is shown.
        if (CanRepair)
        {
            ShowRewardAd.Show((int)Reward.REPAIR);
        }
    }
    void ChangeVehicle(GameObject obj)
    {
        ISkinnable skinnable = obj.GetComponent(typeof(ISkinnable)) as ISkinnable;

        if (skinnable != null)
        { 
            // The category decides later whether ShowTexturePalette builds anything.
            vehicleType = (VehicleCategory) skinnable.GetCategoryType();

            customizer.SetSkinnable(skinnable);
            data = customizer.GetDataRetriever();
            meta.ChangeBundle(data.BundleName); 
        } 
        else
        {
            data = null;
        }
        //Disable customize Vehicle until resume / new vehicle is unlocked
        CustomizeButton.interactable = VehicleIsUnlocked;
          
        LoadConfig();
    }
    /// <summary>
    /// Replays each saved part: it selects the part, then applies texture, mesh and color only
    /// where the stored index is not -1. For example, PartCategory 2 with TextureIndex 3 and
    /// ColorIndex -1 sets texture 3 on part 2 and leaves its color. The loop ends by selecting part
    /// 0.
    /// </summary>
    private void LoadConfig()
    {
        SkinConfigCollection col = GlobalGameManager.CurrentVehicleConfig;
        if (col != null && col.Configs != null)
        {
            for (int i = 0; i < col.Configs.Length; i++)
            {
                SkinConfig cfg = col.Configs[i];
                if (cfg == null) continue;
                customizer.SetCustomizePart(cfg.PartCategory);
                if (cfg.TextureIndex > -1) customizer.SetTexture(cfg.TextureIndex, 0);
                if (cfg.MeshIndex > -1) customizer.ChangeMesh(cfg.MeshIndex);
                if (cfg.ColorIndex > -1) customizer.ChangeColor(cfg.ColorIndex);
            }
        }
        customizer.SetCustomizePart(0);
    }
    
    /// <summary>
    /// For each palette, rebuilds the tiles when the part offers items; otherwise it fades out the
    /// tiles left from the previous part.
    /// </summary>
    private void CheckSkinData()
    { 
        if(data.GetColors().Count > 0)
        {  
            ShowColorPalette();
        }  
        else
        {  
            FadeOutTiles(PaletteColorCanvas.transform);
        }

        if(data.GetTextureNames().Count > 0)
        {  
           ShowTexturePalette();
        }  
        else
        { 
           FadeOutTiles(PaletteCanvas.transform);
        }
    }
    /// <summary>
    /// changePart -1 keeps the current part. Locked previews are reverted and the purchase panels
    /// closed before any part switch.
    /// </summary>
    public void ShowNextOptions(int changePart)
    {
        if (lastOption == changePart) return;
        lastOption = changePart;
        dir = NavDirection.Next;
        currentView++;
        // True when the step lands after PartSelection. Transition then runs at once without the
        // tween, and currentView is stepped back afterwards. For example, stepping from
        // PartSelection builds Customization's palettes while currentView returns to
        // PartSelection.
        bool trigger = currentView > MenuView.PartSelection;
        PurchasePanelL.SetActive(false);
        PurchasePanelR.SetActive(false);
        CorrectConfig();
        if (changePart != -1)
        {
            customizer.SetCustomizePart(changePart);
            data = customizer.GetDataRetriever();
            meta.ChangeBundle(data.BundleName);
        }
        // The size tween yoyos twice; Transition runs from the first OnStepComplete, i.e. when the
        // panel is at panelSize, hiding the content swap.
        if (UseTransition && !trigger)
        {
            RectTransform t    = PanelHolder.GetComponent<RectTransform>();
            bool swapped = false;
            t.DOSizeDelta(panelSize, 0.3f).SetLoops(2, LoopType.Yoyo).OnStepComplete(() => { if (!swapped) OnTweenTransition(); swapped = true; }).SetEase(Ease.OutCubic);
        }
        else
        {
            Transition(currentView);
        }
        if(trigger)
        {
            currentView--;
        }
    }
    private void OnTweenTransition()
    {
        Transition(currentView);
    }
    /// <summary>
    /// Uses the same yoyo swap as ShowNextOptions, but it does not call CorrectConfig and has no
    /// repeat guard.
    /// </summary>
    public  void GoBack()
    {  
        dir = NavDirection.Back;
        currentView--;
        if (UseTransition)
        {
            RectTransform t = PanelHolder.GetComponent<RectTransform>();
            bool swapped = false;
            t.DOSizeDelta(panelSize, 0.3f).SetLoops(2, LoopType.Yoyo).OnStepComplete(() => { if (!swapped) OnTweenTransition(); swapped = true; }).SetEase(Ease.OutCubic);
        }
        else
        {
            Transition(currentView);
        } 
    }
    /// <summary>
    /// Shows only the category buttons whose part the skinnable has. Children without an
    /// ICategoryButton are left alone and not counted; for example, three buttons with one existing
    /// part give options 1.
    /// </summary>
    private void UpdateOptions()
    {
        Transform holder = OptionHolder.transform;
        options = 0;
        for (int i = 0; i < holder.childCount; i++)
        {
            Transform t = holder.GetChild(i);
            ICategoryButton cb  = t.GetComponent(typeof(ICategoryButton)) as ICategoryButton;
            if (cb != null)
            {
                t.gameObject.SetActive(customizer.HasPart(cb.Category));
                options += customizer.HasPart(cb.Category) ? 1 : 0;
            }
        }
    }
     
    void Transition(MenuView view)
    {
        // The next button and vehicle arrows are usable only on MainHub.
        if (view == MenuView.MainHub)
        {
            Dispatcher.The.dispatch("next_enable");
        }
        else
        {
            Dispatcher.The.dispatch("next_disabled");
        }
        if (nextButtonActive)
        {
            NextVehicleButton.SetActive(view == MenuView.MainHub);
        }
        if (previousButtonActive)
        {
            PreviousVehicleButton.SetActive(view == MenuView.MainHub);
        }
        switch (view)
        {
            case MenuView.MainHub:
                MainButtonHolder.SetActive(true);
                OptionHolder.SetActive(false);
                NextButton.gameObject.SetActive(true);
                OkButton.gameObject.SetActive(false);
                PurchasePanelL.SetActive(false);
                PurchasePanelR.SetActive(false);
                lastOption = 0;
                break;
            case MenuView.PartSelection:
                MainButtonHolder.SetActive(false);
                OptionHolder.SetActive(true);
                CustomizeHolder.SetActive(false);
                UpdateOptions();
                NextButton.gameObject.SetActive(false);
                OkButton.gameObject.SetActive(true); 
                // With a single part, PartSelection is skipped in the direction of travel. Forward
                // from MainHub, currentView becomes Customization and its palettes are built;
                // backward, it returns to the previous view.
                if (options == 1 && dir == NavDirection.Next)
                {
                    currentView++;
                    Transition(currentView);
                }
                else if (options == 1 && dir == NavDirection.Back)
                {
                    currentView--;
                    Transition(currentView);
                }
                break;
            case MenuView.Customization:
                CheckSkinData();
                break;
        }
    }

    public void FadeOutTiles()
    {
        FadeOutTiles(null, PaletteCanvas.transform);
        FadeOutTiles(null, PaletteColorCanvas.transform);
    }
    public void FadeOutTiles(Transform t)
    {
        FadeOutTiles(null, t);
    }
    /// <summary>
    /// Shrinks each child of p to zero in 0.1 s, and OnTileOut destroys it. When p has no children,
    /// no tween starts and cb never runs. The palette methods pass themselves as cb, so a palette
    /// refills only after its old tiles are gone.
    /// </summary>
    public void FadeOutTiles(TweenCallback cb, Transform p) 
    {
        tileCount = p.childCount;
        for (int i = 0; i < tileCount; i++)
        {
            Transform transform = p.GetChild(i);
            transform.DOScale(0, 0.1f).OnComplete(() =>  OnTileOut(transform,cb,tileCount)); 
        }
    }

    private void OnTileOut(Transform transform, TweenCallback cb, int childCount)
    {
        Transform p = transform.parent;
        // Detaching first lowers p.childCount at once, because Destroy is deferred to the frame's
        // end. Only the tile that empties the parent triggers cb and the resource unload.
        transform.SetParent(null);
        Button b    = transform.GetComponent<Button>();
        b.onClick.RemoveAllListeners();
        Destroy(transform.gameObject);

        if (p.childCount == 0 )
        { 
            if (cb != null) cb();
            Resources.UnloadUnusedAssets();
        }
    }

    /// <summary>
    /// Looks up the table by the current bundle name. When none exists, it creates one with one
    /// Textures and Meshes slot per mesh and one Colors slot per color, then registers it.
    /// </summary>
    UnlockTables GetTable(string name)
    { 
        UnlockTables table = tables.GetTable(customizer.GetDataRetriever().BundleName);
        if (table == null)
        {
            table = new UnlockTables();
            table.Textures = new BoolCollection[data.GetMeshNames().Count];
            table.Colors = new BoolCollection[data.GetColors().Count];
            table.Meshes = new bool[data.GetMeshNames().Count];
            tables.AddTable(table,customizer.GetDataRetriever().BundleName);  
        }
        return table; 
    }
    public void ShowColorPalette()
    {
        PurchasePanelR.SetActive(false);
        // Rebuilding takes two passes: the old tiles fade out first, with this method as the
        // callback.
        if (PaletteColorCanvas.transform.childCount > 0)
        {
            FadeOutTiles(new TweenCallback(ShowColorPalette), PaletteColorCanvas.transform);
        }
        else
        {
            ReadOnlyCollection<Color> colors = data.GetColors();

            UnlockTables table = GetTable(customizer.GetDataRetriever().BundleName);

            // The palette uses only slot 0 of table.Colors. Its Bools array is sized to the color
            // count on the first build.
            if (table.Colors[0] == null)
            {
                table.Colors[0] = new BoolCollection();
            }

            for (int i = 0; i < colors.Count; i++)
            {
                GameObject g        = Instantiate(PurchasableItem);
                Button b            = g.GetComponent<Button>();
                Image I             = g.transform.FindChild("Content").GetComponent<Image>();
                PurchaseItem p      = g.GetComponent<PurchaseItem>(); 
                I.color             = colors[i];
                p.ID                = i;
                g.transform.SetParent(PaletteColorCanvas.transform, false);
                g.transform.localScale = Vector3.zero;
                // Staggers the pop-in across half a second. With 4 colors, the delays are 0,
                // 0.125, 0.25 and 0.375 s.
                g.transform.DOScale(1, 0.1f).SetDelay(i / (float)colors.Count / 2).SetEase(Ease.OutBack);

                if (table.Colors[0].Bools == null)
                {
                    table.Colors[0].Bools = new bool[colors.Count];
                }

                // Tile 0 is never locked. Other tiles are locked unless they were bought or their
                // metadata marks them unlocked.
                p.lockGraphic.SetActive(i == 0 ? false : !table.Colors[0].Bools[i] && !meta.GetColorMeta(i).unlocked);
                // Captured when the tile is built. After a purchase, OnPurchaseItem replaces this
                // listener with one passing true.
                bool isPurchased = table.Colors[0].Bools[i];
                b.onClick.AddListener(() => OnPurchableColorClick(table.Colors[0].Bools,p,isPurchased));

                if (i == 0)
                {
                    g.AddComponent<Shadow>();
                }

                // The tile of the applied color is preselected and recorded, which is what
                // CorrectConfig and SelectedPurchased inspect.
                if (data.CurrentColor == i)
                {
                    p.OnClick();
                    LastSelectedColor = p;
                }
            }
        }
    }

    public void ShowTexturePalette()
    {
            // Only AirCraft get a texture palette; for other vehicles, existing texture tiles stay
            // as they are.
            if(vehicleType == VehicleCategory.AirCraft)
            {
               PurchasePanelL.SetActive(false);
                if (PaletteCanvas.transform.childCount > 0)
                {
                    FadeOutTiles(new TweenCallback(ShowTexturePalette), PaletteCanvas.transform);
                }
                else
                {
                    // The thumbnail names set the tile count, and GetTextureThumb supplies each
                    // tile's image by the same index.
                    ReadOnlyCollection<string> names = data.GetTextureThumbNames();

                    UnlockTables table = GetTable(customizer.GetDataRetriever().BundleName);

                    if (table.Textures[0] == null)
                    {
                        table.Textures[0] = new BoolCollection();
                    }

                    for (int i = 0; i < names.Count; i++)
                    {
                        Texture tex          = data.GetTextureThumb(i);  

                        GameObject g         = Instantiate(PurchasableItemRaw);
                        Button b             = g.GetComponent<Button>();
                        RawImage I           = g.transform.FindChild("Content").GetComponent<RawImage>();
                        PurchaseItem p       = g.GetComponent<PurchaseItem>(); 
                        I.texture            = tex;
                        p.ID                 = i;
                        g.transform.SetParent(PaletteCanvas.transform, false);
                        g.transform.localScale = Vector3.zero;
                        g.transform.DOScale(1, 0.1f).SetDelay(i / (float)names.Count / 2).SetEase(Ease.OutBack);

                        if (table.Textures[0].Bools == null)
                        {
                            table.Textures[0].Bools = new bool[names.Count];
                        }

                        p.lockGraphic.SetActive(i == 0 ? false : !table.Textures[0].Bools[i] && !meta.GetTextureMeta(i).unlocked);
                        bool isPurchased = table.Textures[0].Bools[i];
                        b.onClick.AddListener(() => OnPurchableClick(table.Textures[0].Bools,p,isPurchased));


                        if(i == 0)
                        {
                            g.AddComponent<Shadow>();
                        }

                        if(data.CurrentTexture == i)
                        {
                            p.OnClick();
                            LastSelectedTexture = p;
                        }
                    }
                }
            }
    } 
    /// <summary>
    /// When the view changes while a locked tile is selected, the last unlocked texture or color
    /// index is reapplied so an unpaid preview does not stay on the vehicle. Both selections are
    /// cleared, and the next palette build sets them again.
    /// </summary>
    private void CorrectConfig()
    {
        bool hideTexture = false;
        bool hideColor   = false;

        if (LastSelectedTexture != null)
        { 
            hideTexture = LastSelectedTexture.lockGraphic.activeSelf;
        }
        if (LastSelectedColor != null)
        {
            hideColor = LastSelectedColor.lockGraphic.activeSelf;
        }
        if(hideTexture)
        {
            customizer.SetTexture(LastTexSetupItem, 0);
        }
        if(hideColor)
        {
            customizer.ChangeColor(LastColorSetupItem);
        }
        OkButton.interactable   = true;
        LastSelectedTexture     = null;
        LastSelectedColor       = null;
    }
    public void NotifyOnLock()
    {
        // Restart(true) followed by Kill returns the panel color to its starting value before the
        // new flash begins.
        if(pl != null && pl.IsPlaying())
        {
            pl.Restart(true);
            pl.Kill();
        }
        if (pr != null && pr.IsPlaying())
        {
            pr.Restart(true);
            pr.Kill();
        }

        if (PurchasePanelL.activeSelf)
        {
            Image i = PurchasePanelL.transform.FindChild("BG").GetComponent<Image>(); 
            // Four 0.1 s yoyo loops flash the panel to red and back twice.
            pl = i.DOColor(Color.red,0.1f).SetEase(Ease.OutSine).SetLoops(4, LoopType.Yoyo).SetId(PurchasePanelL);
        }
        if (PurchasePanelR.activeSelf)
        {
            Image i = PurchasePanelR.transform.FindChild("BG").GetComponent<Image>();
            pr = i.DOColor(Color.red, 0.1f).SetEase(Ease.OutSine).SetLoops(4, LoopType.Yoyo).SetId(PurchasePanelR);
        }
        // With nothing locked selected, the tiles fade out, the part is saved and the menu steps
        // back; otherwise an error sound plays.
        if(SelectedPurchased())
        {
            FadeOutTiles();
            OnConfirmSelection();
            GoBack();
        }
        else
        {
            GlobalSoundPlayer player    = GlobalSoundPlayer.Instance;
            if(player)
            {
               player.Play(player.NotificationError);
            }
        }
    }
    /// <summary>
    /// A missing selection counts as unlocked.
    /// </summary>
    private bool SelectedPurchased()
    {
       bool textureUnlocked = true;
       bool colorUnlocked = true;
        if(LastSelectedTexture != null)
        {
            textureUnlocked = !LastSelectedTexture.lockGraphic.activeSelf;
        }
        if(LastSelectedColor != null)
        {
            colorUnlocked = !LastSelectedColor.lockGraphic.activeSelf;
        }
        return textureUnlocked && colorUnlocked;
    }

    /// <summary>
    /// The bool array is the one held in the unlock table, so tables.Save persists the purchase.
    /// </summary>
    private void OnPurchaseItem(GameObject panel, PurchaseItem p,bool[] boolList,PurchasableMeta purch)
    {
        if(GlobalGameManager.Profile.Cash >= purch.price)
        {
            boolList[p.ID] = true;
            p.lockGraphic.SetActive(false);
            GlobalGameManager.Profile.Cash -= purch.price;
            Data.SaveProgress(GlobalGameManager.Profile);
            tables.Save();

            panel.SetActive(false);

            // The panel tells the kind of item: R is for colors, L for textures. GetChild(p.ID)
            // relies on the tiles keeping their build order, which matches their IDs.
            bool isColor        = panel == PurchasePanelR;
            Transform palette   = isColor ? PaletteColorCanvas.transform : PaletteCanvas.transform;
            Button  b           = palette.GetChild(p.ID).GetComponent<Button>();

            b.onClick.RemoveAllListeners();
            if (isColor)
            {
                b.onClick.AddListener(() => OnPurchableColorClick(boolList, p, true));
            }
            else
            {
                b.onClick.AddListener(() => OnPurchableClick(boolList, p, true));
            }

            Dispatcher.The.dispatchEvent("update_cash");

        }
        else
        {
            Dispatcher.The.dispatch("no_cash");
        }
    }
    /// <summary>
    /// Moves the highlight to p and applies its texture as a preview. The purchase panel opens only
    /// for items that are neither free nor bought.
    /// </summary>
    private void OnPurchableClick(bool[] table, PurchaseItem p, bool isPurchased)
    {
        if (LastSelectedTexture != null )
        {
            LastSelectedTexture.OnClear();
        }
        p.OnClick();
        // Runs before SetTexture, so CurrentTexture still holds the previous tile's index, with
        // negatives clamped to 0. Applying unlocked tile 2 and then clicking locked tile 5 stores
        // 2; a further click on locked tile 6 keeps 2.
        if(LastSelectedTexture != null && !LastSelectedTexture.lockGraphic.activeSelf)
        LastTexSetupItem = data.CurrentTexture < 0 ? 0 : data.CurrentTexture ;
        LastSelectedTexture = p;
        customizer.SetTexture(p.ID, 0);
        PurchasableMeta purch = meta.GetTextureMeta(p.ID);
        PurchasePanelL.SetActive(!purch.unlocked && ! isPurchased);
        if (p.lockGraphic.activeSelf)
        {
           BindItemClick(PurchasePanelL, table, p,isPurchased,purch);

        }
        
    }
    /// <summary>
    /// Colors work like textures, through PurchasePanelR and LastColorSetupItem.
    /// </summary>
    private void OnPurchableColorClick(bool[] table, PurchaseItem p, bool isPurchased)
    {
        if (LastSelectedColor != null)
        {
            LastSelectedColor.OnClear();
        }
        p.OnClick();
        if (LastSelectedColor != null && !LastSelectedColor.lockGraphic.activeSelf)
            LastColorSetupItem = data.CurrentColor < 0 ? 0 : data.CurrentColor ;
        LastSelectedColor = p;
        customizer.ChangeColor(p.ID);
        PurchasableMeta purch = meta.GetColorMeta(p.ID);
        PurchasePanelR.SetActive(!purch.unlocked && !isPurchased);
        if (p.lockGraphic.activeSelf)
        {
            BindItemClick(PurchasePanelR, table, p, isPurchased, purch);

        }
    }
    private void BindItemClick(GameObject panel, bool[] table, PurchaseItem p, bool isPurchased, PurchasableMeta purch)
    {
        Transform t = panel.transform.Find("Price");
        t.GetComponent<Text>().text = "$" + purch.price;  
        // Clearing the listeners first means the Purchase button buys only the tile that was
        // clicked last.
        panel.transform.FindChild("Purchase").GetComponent<Button>().onClick.RemoveAllListeners();
        panel.transform.FindChild("Purchase").GetComponent<Button>().onClick.AddListener(() => OnPurchaseItem(panel, p, table, purch)); 
    }
  
    public  void HidePalette()
    {
        Transform holder = PaletteCanvas.transform;
        for (int i = 0; i < holder.childCount; i++)
        {
            RawImage I           = holder.GetChild(i).FindChild("Content").GetComponent<RawImage>();
        }
    }
    public  void OnConfirmSelection()
    {
        SaveConfig();
    }
    /// <summary>
    /// Reloads the stored collection by vehicle name, or creates one with 6 slots. The array grows
    /// to fit the part index: for example, part 7 with length 6 resizes to 8. The current part's
    /// entry is then written, cached in GlobalGameManager and saved.
    /// </summary>
    public void SaveConfig()
    {
        SkinConfigCollection collection = Data.LoadObject<SkinConfigCollection>(currentObject.name);
        if (collection == null)
        {
            collection = new SkinConfigCollection();
            collection.Configs = new SkinConfig[6];
        }
        if (collection.Configs.Length <= customizer.GetPartType())
        {
            System.Array.Resize(ref collection.Configs, customizer.GetPartType() + 1);
        }
        SkinConfig cfg = null;
        if (collection.Configs[customizer.GetPartType()] == null)
        {
            cfg = collection.Configs[customizer.GetPartType()] = new SkinConfig();
        }
        else { cfg = collection.Configs[customizer.GetPartType()]; }

        cfg.BundleName = data.BundleName;
        cfg.MeshPath = data.GetCurrentMeshPath();
        cfg.TexturePath = data.GetCurrentTexturePath();
        cfg.ColorIndex = data.CurrentColor;
        cfg.TextureIndex = data.CurrentTexture;
        cfg.MeshIndex = data.CurrentMesh;
        cfg.Targets = data.Targets;
        cfg.PartCategory = customizer.GetPartType();
        cfg.Category = (int) vehicleType;

        GlobalGameManager.CurrentVehicleConfig = collection;
        Data.SaveObject(collection, currentObject.name);

    }
     
}
