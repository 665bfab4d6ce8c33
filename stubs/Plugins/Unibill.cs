// Stand-in of the Unibill in-app billing plugin: Unibiller, PurchasableItem, PurchaseEvent, UnibillState.
using System;
using System.Text.Json;
using UnityEngine;

namespace Unibill.Impl
{
    public enum UnibillState
    {
        SUCCESS,
        CRITICAL_ERROR
    }
}

namespace Unibill
{
    using Unibill.Impl;

    public class PurchasableItem
    {
        public string Id { get; set; }
    }

    public class PurchaseEvent
    {
        public PurchasableItem PurchasedItem { get; private set; }

        public PurchaseEvent(PurchasableItem item)
        {
            PurchasedItem = item;
        }
    }

    /// <summary>
    /// The billing service, unpaid: Initialise reads the inventory (unibillInventory.json under a
    /// Resources folder), initiatePurchase only remembers the item, and a purchase completes only
    /// when the host or a test calls CompletePurchase.
    /// </summary>
    public static class Unibiller
    {
        public static event Action<UnibillState> onBillerReady;
        public static event Action<bool> onTransactionsRestored;
        public static event Action<PurchaseEvent> onPurchaseCompleteEvent;

        public static PurchasableItem[] AllPurchasableItems { get; private set; } = new PurchasableItem[0];

        /// <summary>The item of the purchase started last and not completed yet, or null.</summary>
        public static PurchasableItem PendingPurchase { get; private set; }

        /// <summary>
        /// Reads the inventory JSON (an array of items with an Id), or the "unibillInventory"
        /// resource when none is given, then sends onBillerReady.
        /// </summary>
        public static void Initialise(string inventoryJson)
        {
            if (inventoryJson == null)
            {
                TextAsset asset = Resources.Load("unibillInventory", typeof(TextAsset)) as TextAsset;
                inventoryJson = asset != null ? asset.text : null;
            }
            if (inventoryJson == null)
            {
                Debug.LogError("Unibiller: no inventory");
                onBillerReady?.Invoke(UnibillState.CRITICAL_ERROR);
                return;
            }
            AllPurchasableItems = JsonSerializer.Deserialize<PurchasableItem[]>(inventoryJson);
            onBillerReady?.Invoke(UnibillState.SUCCESS);
        }

        public static void initiatePurchase(PurchasableItem item, string developerPayload)
        {
            Debug.Log("Unibiller: purchase of " + item.Id + " started");
            PendingPurchase = item;
        }

        /// <summary>
        /// The store reports the pending purchase paid: sends onPurchaseCompleteEvent for it.
        /// </summary>
        public static void CompletePurchase()
        {
            if (PendingPurchase == null)
            {
                return;
            }
            PurchasableItem item = PendingPurchase;
            PendingPurchase = null;
            onPurchaseCompleteEvent?.Invoke(new PurchaseEvent(item));
        }

        internal static void Reset()
        {
            onBillerReady = null;
            onTransactionsRestored = null;
            onPurchaseCompleteEvent = null;
            AllPurchasableItems = new PurchasableItem[0];
            PendingPurchase = null;
        }
    }
}
