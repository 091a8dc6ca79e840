// Stand-in for the SOOMLA store's StoreEvents: the static events a game subscribes to; the store
// stand-in (SoomlaStore, StoreInventory) raises them.
using System;
using System.Collections.Generic;

namespace Soomla.Store
{
	public static class StoreEvents
	{
		public static event Action<PurchasableVirtualItem, string, Dictionary<string, string>> OnMarketPurchase;
		public static event Action<PurchasableVirtualItem> OnMarketRefund;
		public static event Action<PurchasableVirtualItem, string> OnItemPurchased;
		public static event Action<EquippableVG> OnGoodEquipped;
		public static event Action<EquippableVG> OnGoodUnEquipped;
		public static event Action<VirtualGood, UpgradeVG> OnGoodUpgrade;
		public static event Action OnBillingSupported;
		/// <summary>
		/// Nothing ever raises this one, since Initialize always reports billing supported.
		/// </summary>
		public static event Action OnBillingNotSupported;
		public static event Action<PurchasableVirtualItem> OnMarketPurchaseStarted;
		public static event Action<PurchasableVirtualItem> OnItemPurchaseStarted;
		public static event Action<VirtualCurrency, int, int> OnCurrencyBalanceChanged;
		public static event Action<VirtualGood, int, int> OnGoodBalanceChanged;
		public static event Action<PurchasableVirtualItem> OnMarketPurchaseCancelled;
		public static event Action OnRestoreTransactionsStarted;
		public static event Action<bool> OnRestoreTransactionsFinished;
		public static event Action OnSoomlaStoreInitialized;
		public static event Action<int> OnUnexpectedStoreError;
		public static event Action OnIabServiceStarted;
		public static event Action OnIabServiceStopped;
		public static event Action OnMarketItemsRefreshStarted;
		public static event Action<string> OnMarketItemsRefreshFailed;
		public static event Action<List<MarketItem>> OnMarketItemsRefreshFinished;

		/// <summary>
		/// Only the eleven events below have a raiser, and a C# event can be raised only from
		/// inside its class. The other eleven, such as refund, equip, upgrade, restore, store
		/// error, IAB service and refresh failed, never fire in this stub.
		/// </summary>
		internal static void MarketPurchase(PurchasableVirtualItem pvi, string payload, Dictionary<string, string> extra) { if (OnMarketPurchase != null) OnMarketPurchase(pvi, payload, extra); }
		internal static void ItemPurchased(PurchasableVirtualItem pvi, string payload) { if (OnItemPurchased != null) OnItemPurchased(pvi, payload); }
		internal static void BillingSupported() { if (OnBillingSupported != null) OnBillingSupported(); }
		internal static void MarketPurchaseStarted(PurchasableVirtualItem pvi) { if (OnMarketPurchaseStarted != null) OnMarketPurchaseStarted(pvi); }
		internal static void ItemPurchaseStarted(PurchasableVirtualItem pvi) { if (OnItemPurchaseStarted != null) OnItemPurchaseStarted(pvi); }
		internal static void CurrencyBalanceChanged(VirtualCurrency currency, int balance, int amountAdded) { if (OnCurrencyBalanceChanged != null) OnCurrencyBalanceChanged(currency, balance, amountAdded); }
		internal static void GoodBalanceChanged(VirtualGood good, int balance, int amountAdded) { if (OnGoodBalanceChanged != null) OnGoodBalanceChanged(good, balance, amountAdded); }
		internal static void MarketPurchaseCancelled(PurchasableVirtualItem pvi) { if (OnMarketPurchaseCancelled != null) OnMarketPurchaseCancelled(pvi); }
		internal static void SoomlaStoreInitialized() { if (OnSoomlaStoreInitialized != null) OnSoomlaStoreInitialized(); }
		internal static void MarketItemsRefreshStarted() { if (OnMarketItemsRefreshStarted != null) OnMarketItemsRefreshStarted(); }
		internal static void MarketItemsRefreshFinished(List<MarketItem> items) { if (OnMarketItemsRefreshFinished != null) OnMarketItemsRefreshFinished(items); }
	}
}
