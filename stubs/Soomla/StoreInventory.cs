// Stand-in for the SOOMLA store's StoreInventory: buying items and the balances of currencies and goods
// (kept in memory). A market purchase started here ends unpaid: no money can be taken on this machine,
// so the market reports it cancelled. Only a test completes one, through CompletePurchaseForTest.
using System.Collections.Generic;

namespace Soomla.Store
{
	public static class StoreInventory
	{
		const string TAG = "SOOMLA StoreInventory";

		static readonly Dictionary<string, int> balances = new Dictionary<string, int>();

		/// <summary>
		/// Market items: the purchase starts and ends cancelled, unpaid. Items priced in a virtual item:
		/// bought when the balance of that item covers the price.
		/// </summary>
		public static void BuyItem(string itemId, string payload)
		{
			PurchasableVirtualItem pvi = (PurchasableVirtualItem)StoreInfo.GetItemByItemId(itemId);

			if (pvi.PurchaseType is PurchaseWithMarket)
			{
				SoomlaUtils.LogDebug(TAG, "market purchase started: " + itemId + " (" + ((PurchaseWithMarket)pvi.PurchaseType).MarketItem.ProductId + ")");
				StoreEvents.MarketPurchaseStarted(pvi);
				SoomlaUtils.LogDebug(TAG, "market purchase cancelled, unpaid: " + itemId);
				StoreEvents.MarketPurchaseCancelled(pvi);
				return;
			}

			PurchaseWithVirtualItem withItem = (PurchaseWithVirtualItem)pvi.PurchaseType;
			StoreEvents.ItemPurchaseStarted(pvi);
			int balance = GetItemBalance(withItem.TargetItemId);
			if (balance < withItem.Amount)
			{
				SoomlaUtils.LogDebug(TAG, "insufficient funds for " + itemId + ": " + balance + " of " + withItem.Amount + " " + withItem.TargetItemId);
				return;
			}
			ChangeBalance(withItem.TargetItemId, -withItem.Amount);
			Give(pvi);
			StoreEvents.ItemPurchased(pvi, payload);
		}

		/// <summary>
		/// Test hook, called by nothing in the game: the market reports the item's purchase as paid,
		/// with the payload, order id and purchase token given (the market purchase event, then the
		/// item is given and reported purchased).
		/// </summary>
		public static void CompletePurchaseForTest(string itemId, string payload, string orderId, string purchaseToken)
		{
			PurchasableVirtualItem pvi = (PurchasableVirtualItem)StoreInfo.GetItemByItemId(itemId);
			Dictionary<string, string> extra = new Dictionary<string, string>();
			extra["orderId"] = orderId;
			extra["purchaseToken"] = purchaseToken;
			SoomlaUtils.LogDebug(TAG, "market purchase paid: " + itemId + " order " + orderId);
			StoreEvents.MarketPurchase(pvi, payload, extra);
			Give(pvi);
			StoreEvents.ItemPurchased(pvi, payload);
		}

		static int GetItemBalance(string itemId)
		{
			int balance;
			balances.TryGetValue(itemId, out balance);
			return balance;
		}

		static void Give(PurchasableVirtualItem pvi)
		{
			VirtualCurrencyPack pack = pvi as VirtualCurrencyPack;
			if (pack != null)
			{
				ChangeBalance(pack.CurrencyItemId, pack.CurrencyAmount);
			}
			else if (pvi is LifetimeVG)
			{
				ChangeBalance(pvi.ItemId, 1 - GetItemBalance(pvi.ItemId));
			}
			else
			{
				ChangeBalance(pvi.ItemId, 1);
			}
		}

		static void ChangeBalance(string itemId, int amount)
		{
			int balance = GetItemBalance(itemId) + amount;
			balances[itemId] = balance;
			// A currency the assets do not list (a pack may name one) only has its balance kept.
			VirtualItem item = StoreInfo.FindItem(itemId);
			if (item is VirtualCurrency)
			{
				StoreEvents.CurrencyBalanceChanged((VirtualCurrency)item, balance, amount);
			}
			else if (item is VirtualGood)
			{
				StoreEvents.GoodBalanceChanged((VirtualGood)item, balance, amount);
			}
		}
	}
}
