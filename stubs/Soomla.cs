// Stand-in for the Soomla store (Soomla, Soomla.Store), a billing service: nothing can be paid here,
// so every purchase answers unpaid. Only Pay, which a test calls itself, completes one.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Soomla.Store
{
    /// <summary>The items a game sells.</summary>
    public interface IStoreAssets
    {
        PurchasableVirtualItem[] GetGoods();
    }

    public class PurchasableVirtualItem
    {
        public readonly string ItemId;
        public PurchasableVirtualItem(string itemId) { ItemId = itemId; }
    }

    public static class StoreEvents
    {
        public static Action OnSoomlaStoreInitialized;
        public static Action<PurchasableVirtualItem, string> OnItemPurchased;
    }

    public static class SoomlaStore
    {
        internal static IStoreAssets assets;
        static bool restored;
        public static bool Initialized { get; private set; }

        public static void Initialize(IStoreAssets storeAssets)
        {
            assets = storeAssets;
            Initialized = true;
            Debug.Log("Soomla: store initialised");
            StoreEvents.OnSoomlaStoreInitialized?.Invoke();
        }

        public static void RestoreTransactions()
        {
            restored = true;
            Debug.Log("Soomla: transactions restored");
        }

        public static bool TransactionsAlreadyRestored() => restored;
    }

    public static class StoreInventory
    {
        public static readonly Dictionary<string, int> balances = new Dictionary<string, int>();

        public static int GetItemBalance(string itemId) => balances.GetValueOrDefault(itemId);

        public static void BuyItem(string itemId) => Debug.Log("Soomla: " + itemId + " not bought, unpaid");

        /// <summary>For a test's own call only: the purchase of the item is paid.</summary>
        public static void Pay(string itemId)
        {
            PurchasableVirtualItem item = SoomlaStore.assets.GetGoods().First(g => g.ItemId == itemId);
            balances[itemId] = GetItemBalance(itemId) + 1;
            Debug.Log("Soomla: " + itemId + " bought");
            StoreEvents.OnItemPurchased?.Invoke(item, "");
        }
    }
}
