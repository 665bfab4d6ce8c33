/*
 * Ties three cash packs to the Unibill store. If the inventory resource is missing, Start
 * deactivates this object. Otherwise it subscribes to biller events, initialises the biller and
 * caches the item list. BuyPack1 to 3 start purchases of items 0 to 2. OnPurchased credits 1000,
 * 3000 or 10000 cash for those items, saves the profile and sends update_cash. OnDestroy removes
 * the handlers, so a destroyed object is no longer called back.
 */
using UnityEngine;
using Unibill;
using Unibill.Impl;

public class UniPurchase : MonoBehaviour
{
    PurchasableItem[] items;
    void Start()
    {
        if (Resources.Load("unibillInventory.json") == null)
        {
            Debug.LogError("You must define your purchasable inventory within the inventory editor!");
            // Deactivate gameobject to prevent breaking on Unibill.
            gameObject.SetActive(false);
            return;
        }

        // Handlers are attached first so that any event raised during Initialise reaches them.
        Unibiller.onBillerReady += OnBillerReady;
        Unibiller.onTransactionsRestored += OnTransactionsRestored;
        Unibiller.onPurchaseCompleteEvent += OnPurchased;
		Unibiller.Initialise(null);
        // Items are addressed by position, so the inventory's order decides which pack grants
        // which amount. The inventory needs at least three items for the Buy methods and
        // OnPurchased to index safely.
        items = Unibiller.AllPurchasableItems;
    }

    void OnDestroy()
    {
        Unibiller.onBillerReady -= OnBillerReady;
        Unibiller.onTransactionsRestored -= OnTransactionsRestored;
        Unibiller.onPurchaseCompleteEvent -= OnPurchased;
    }

    private void OnPurchased(Unibill.PurchaseEvent obj)
    {
        // The three Id checks are independent, and an unmatched item adds nothing.
        if(obj.PurchasedItem.Id == items[0].Id)
        {
            GlobalGameManager.Profile.Cash += 1000;
            Data.SaveProgress(GlobalGameManager.Profile);
            Dispatcher.The.dispatch("update_cash");
        }

        if(obj.PurchasedItem.Id == items[1].Id)
        {
            GlobalGameManager.Profile.Cash += 3000;
            Data.SaveProgress(GlobalGameManager.Profile);
            Dispatcher.The.dispatch("update_cash");
        }

        if(obj.PurchasedItem.Id == items[2].Id)
        {
            GlobalGameManager.Profile.Cash += 10000;
            Data.SaveProgress(GlobalGameManager.Profile);
            Dispatcher.The.dispatch("update_cash");
        }
    }

    private void OnFailed(PurchasableItem obj)
    {
        
    }

    private void OnCancelled(PurchasableItem obj)
    {
        
    }

    private void OnTransactionsRestored(bool obj)
    {
		
    }

    private void OnBillerReady(UnibillState obj)
    {
		
    }

    public void BuyPack1()
    {
        Unibiller.initiatePurchase(items[0], string.Empty);
    }
    public void BuyPack2()
    {
        Unibiller.initiatePurchase(items[1], string.Empty);
    }
    public void BuyPack3()
    {
        Unibiller.initiatePurchase(items[2], string.Empty);
    }
}
