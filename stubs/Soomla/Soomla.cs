// Stand-in for the Soomla store plug-in and the market billing behind it (Soomla.Store), with
// only the members that the game's scripts call. No market is reached: every market purchase is
// started and then cancelled, unpaid. Only a test's own call (SoomlaStore.MarketAnswersPaid)
// makes the market pay, and then the purchase and currency balance events are raised.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Soomla
{
    public static class SoomlaUtils
    {
        public static void LogError(string tag, string message)
        {
            Debug.LogError(tag + ": " + message);
        }
    }
}

namespace Soomla.Store
{
    public interface IStoreAssets
    {
        int GetVersion();
        VirtualCurrency[] GetCurrencies();
        VirtualGood[] GetGoods();
        VirtualCurrencyPack[] GetCurrencyPacks();
        VirtualCategory[] GetCategories();
    }

    public abstract class VirtualItem
    {
        /// <summary>
        /// Name and description are dropped here; the Soomla class keeps them as properties.
        /// </summary>
        protected VirtualItem(string name, string description, string itemId)
        {
            ItemId = itemId;
        }

        public string ItemId { get; }
    }

    public class VirtualCurrency : VirtualItem
    {
        public VirtualCurrency(string name, string description, string itemId) : base(name, description, itemId)
        {
        }
    }

    public abstract class PurchaseType
    {
    }

    public class MarketItem
    {
        public MarketItem(double price)
        {
            Price = price;
        }

        public double Price { get; }
    }

    public class PurchaseWithMarket : PurchaseType
    {
        /// <summary>
        /// productId is dropped here; Soomla's MarketItem keeps it.
        /// </summary>
        public PurchaseWithMarket(string productId, double price)
        {
            MarketItem = new MarketItem(price);
        }

        public MarketItem MarketItem { get; }
    }

    public class PurchaseWithVirtualItem : PurchaseType
    {
        public PurchaseWithVirtualItem(string targetItemId, int amount)
        {
        }
    }

    public abstract class PurchasableVirtualItem : VirtualItem
    {
        protected PurchasableVirtualItem(string name, string description, string itemId, PurchaseType purchaseType)
            : base(name, description, itemId)
        {
            PurchaseType = purchaseType;
        }

        public PurchaseType PurchaseType { get; }
    }

    public class VirtualCurrencyPack : PurchasableVirtualItem
    {
        public VirtualCurrencyPack(string name, string description, string itemId, int currencyAmount, string currencyItemId, PurchaseType purchaseType)
            : base(name, description, itemId, purchaseType)
        {
            CurrencyAmount = currencyAmount;
            CurrencyItemId = currencyItemId;
        }

        public int CurrencyAmount { get; }
        public string CurrencyItemId { get; }
    }

    public abstract class VirtualGood : PurchasableVirtualItem
    {
        protected VirtualGood(string name, string description, string itemId, PurchaseType purchaseType)
            : base(name, description, itemId, purchaseType)
        {
        }
    }

    public class SingleUseVG : VirtualGood
    {
        public SingleUseVG(string name, string description, string itemId, PurchaseType purchaseType)
            : base(name, description, itemId, purchaseType)
        {
        }
    }

    public class LifetimeVG : VirtualGood
    {
        public LifetimeVG(string name, string description, string itemId, PurchaseType purchaseType)
            : base(name, description, itemId, purchaseType)
        {
        }
    }

    public class EquippableVG : LifetimeVG
    {
        public EquippableVG(string name, string description, string itemId, PurchaseType purchaseType)
            : base(name, description, itemId, purchaseType)
        {
        }
    }

    public class UpgradeVG : LifetimeVG
    {
        public UpgradeVG(string name, string description, string itemId, PurchaseType purchaseType)
            : base(name, description, itemId, purchaseType)
        {
        }
    }

    public class VirtualCategory
    {
        public VirtualCategory(string name, List<string> goodItemIds)
        {
        }
    }

    public static class StoreEvents
    {
        public static Action<PurchasableVirtualItem, string, Dictionary<string, string>> OnMarketPurchase;
        public static Action<PurchasableVirtualItem> OnMarketRefund;
        public static Action<PurchasableVirtualItem, string> OnItemPurchased;
        public static Action<EquippableVG> OnGoodEquipped;
        public static Action<EquippableVG> OnGoodUnEquipped;
        public static Action<VirtualGood, UpgradeVG> OnGoodUpgrade;
        public static Action OnBillingSupported;
        public static Action OnBillingNotSupported;
        public static Action<PurchasableVirtualItem> OnMarketPurchaseStarted;
        public static Action<PurchasableVirtualItem> OnItemPurchaseStarted;
        public static Action<VirtualCurrency, int, int> OnCurrencyBalanceChanged;
        public static Action<VirtualGood, int, int> OnGoodBalanceChanged;
        public static Action<PurchasableVirtualItem> OnMarketPurchaseCancelled;
        public static Action OnRestoreTransactionsStarted;
        public static Action<bool> OnRestoreTransactionsFinished;
        public static Action OnSoomlaStoreInitialized;
        public static Action OnIabServiceStarted;
        public static Action OnIabServiceStopped;
    }

    public static class SoomlaStore
    {
        internal static IStoreAssets assets;

        /// <summary>False: the market answers unpaid. Only a test's own call sets it.</summary>
        public static bool MarketAnswersPaid;

        public static void Initialize(IStoreAssets storeAssets)
        {
            assets = storeAssets;
            StoreEvents.OnSoomlaStoreInitialized?.Invoke();
        }
    }

    public static class StoreInventory
    {
        private static readonly Dictionary<string, int> balances = new Dictionary<string, int>();

        /// <summary>Asks the market for a currency pack; it pays only when a test has set it to.</summary>
        public static void BuyItem(string itemId)
        {
            // Only currency packs can be bought here. Any other item ID makes First throw, while
            // Soomla also buys virtual goods.
            VirtualCurrencyPack pack = SoomlaStore.assets.GetCurrencyPacks().First(p => p.ItemId == itemId);
            StoreEvents.OnMarketPurchaseStarted?.Invoke(pack);
            if (!SoomlaStore.MarketAnswersPaid)
            {
                StoreEvents.OnMarketPurchaseCancelled?.Invoke(pack);
                return;
            }
            StoreEvents.OnMarketPurchase?.Invoke(pack, "", new Dictionary<string, string>());
            VirtualCurrency currency = SoomlaStore.assets.GetCurrencies().First(c => c.ItemId == pack.CurrencyItemId);
            balances.TryGetValue(currency.ItemId, out int balance);
            balances[currency.ItemId] = balance + pack.CurrencyAmount;
            StoreEvents.OnCurrencyBalanceChanged?.Invoke(currency, balance + pack.CurrencyAmount, pack.CurrencyAmount);
            StoreEvents.OnItemPurchased?.Invoke(pack, "");
        }
    }
}
