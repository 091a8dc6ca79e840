// Stand-in for the SOOMLA store's purchase types (PurchaseType, PurchaseWithMarket, PurchaseWithVirtualItem)
// and its MarketItem (a product id with its price in the market).
using System.Globalization;

namespace Soomla.Store
{
	public abstract class PurchaseType
	{
		/// <summary>The item this way of paying belongs to (set when the item is made).</summary>
		public PurchasableVirtualItem AssociatedItem;
	}

	/// <summary>Paid with real money in the market, as the product MarketItem.</summary>
	public class PurchaseWithMarket : PurchaseType
	{
		public MarketItem MarketItem;

		public PurchaseWithMarket(string productId, double price)
		{
			MarketItem = new MarketItem(productId, price);
		}
	}

	/// <summary>Paid with Amount of the virtual item TargetItemId.</summary>
	public class PurchaseWithVirtualItem : PurchaseType
	{
		public string TargetItemId;
		public int Amount;

		public PurchaseWithVirtualItem(string targetItemId, int amount)
		{
			TargetItemId = targetItemId;
			Amount = amount;
		}
	}

	/// <summary>
	/// A market product. Price is the one the assets carry; the Market* values are filled by a market
	/// items refresh (the billing stand-in reports that same price, in US dollars).
	/// </summary>
	public class MarketItem
	{
		public string ProductId;
		public double Price;
		public string MarketPriceAndCurrency;
		public long MarketPriceMicros;
		public string MarketCurrencyCode;

		public MarketItem(string productId, double price)
		{
			ProductId = productId;
			Price = price;
		}

		/// <summary>What the market reports for this product: its price in US dollars.</summary>
		internal void RefreshFromMarket()
		{
			MarketPriceAndCurrency = "$" + Price.ToString("0.00", CultureInfo.InvariantCulture);
			MarketPriceMicros = (long)System.Math.Round(Price * 1000000.0);
			MarketCurrencyCode = "USD";
		}
	}
}
