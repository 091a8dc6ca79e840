// Stand-in for the SOOMLA store's SoomlaStore and the market billing behind it. Billing here is
// always supported and the market reports for each product the price the store assets carry.
using System.Collections.Generic;

namespace Soomla.Store
{
	public static class SoomlaStore
	{
		const string TAG = "SOOMLA SoomlaStore";

		/// <summary>
		/// Loads the assets into StoreInfo, then reports: store initialized, billing supported, and a
		/// market items refresh with every market product's price.
		/// </summary>
		public static void Initialize(IStoreAssets storeAssets)
		{
			StoreInfo.SetStoreAssets(storeAssets);
			SoomlaUtils.LogDebug(TAG, "initialized with assets version " + storeAssets.GetVersion());
			StoreEvents.SoomlaStoreInitialized();

			SoomlaUtils.LogDebug(TAG, "billing supported");
			StoreEvents.BillingSupported();

			StoreEvents.MarketItemsRefreshStarted();
			List<MarketItem> refreshed = new List<MarketItem>();
			foreach (MarketItem marketItem in StoreInfo.MarketItems)
			{
				marketItem.RefreshFromMarket();
				refreshed.Add(marketItem);
			}
			SoomlaUtils.LogDebug(TAG, "market items refreshed: " + refreshed.Count);
			StoreEvents.MarketItemsRefreshFinished(refreshed);
		}
	}
}
