// Stand-in for the SOOMLA store's StoreInfo: the items of the store assets, looked up by item id.
using System.Collections.Generic;

namespace Soomla.Store
{
	public static class StoreInfo
	{
		static readonly Dictionary<string, VirtualItem> itemsById = new Dictionary<string, VirtualItem>();
		static readonly List<MarketItem> marketItems = new List<MarketItem>();

		/// <summary>Throws KeyNotFoundException for an id the store assets do not hold.</summary>
		public static VirtualItem GetItemByItemId(string itemId)
		{
			VirtualItem item;
			if (itemId == null || !itemsById.TryGetValue(itemId, out item))
			{
				throw new KeyNotFoundException("Virtual item not found: " + itemId);
			}
			return item;
		}

		internal static VirtualItem FindItem(string itemId)
		{
			VirtualItem item;
			itemsById.TryGetValue(itemId, out item);
			return item;
		}

		internal static List<MarketItem> MarketItems
		{
			get { return marketItems; }
		}

		/// <summary>
		/// Unlike the real StoreInfo, which also keeps categories, this reads only currencies,
		/// goods and packs; GetCategories is never called. An item id repeated later replaces the
		/// earlier item.
		/// </summary>
		internal static void SetStoreAssets(IStoreAssets assets)
		{
			itemsById.Clear();
			marketItems.Clear();
			foreach (VirtualCurrency currency in assets.GetCurrencies())
			{
				Add(currency);
			}
			foreach (VirtualGood good in assets.GetGoods())
			{
				Add(good);
			}
			foreach (VirtualCurrencyPack pack in assets.GetCurrencyPacks())
			{
				Add(pack);
			}
		}

		static void Add(VirtualItem item)
		{
			itemsById[item.ItemId] = item;
			PurchasableVirtualItem pvi = item as PurchasableVirtualItem;
			if (pvi != null && pvi.PurchaseType is PurchaseWithMarket)
			{
				marketItems.Add(((PurchaseWithMarket)pvi.PurchaseType).MarketItem);
			}
		}
	}
}
