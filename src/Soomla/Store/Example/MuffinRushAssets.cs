using System.Collections.Generic;
using Soomla.Store;

namespace Soomla.Store.Example {
	/// <summary>
	/// Store catalogue given to SOOMLA: one currency, thirteen currency packs, five goods and one
	/// category.
	/// </summary>
	public class MuffinRushAssets : IStoreAssets {

		public const string MUFFIN_CURRENCY_ITEM_ID =			"currency_muffin";

		public const string REDGEM_CURRENCY_ITEM_ID =			"currency_redgems";

		public const string BLUEGEM_CURRENCY_ITEM_ID =			"currency_bluegems";

		

		/// <summary>
		/// OnMarketItemsRefreshFinished passes these product IDs to MarketManager.UpdatePrice. The
		/// trailing prices match the ones given to PurchaseWithMarket below.
		/// </summary>
		public const string GEMS_A_PACK_PRODUCT_ID =	"os_gemsbox_01"; //0.99$
		public const string GEMS_B_PACK_PRODUCT_ID =	"os_gemsbox_02"; //4.99$
		public const string GEMS_C_PACK_PRODUCT_ID =	"os_gemsbox_03"; //9.99$
		public const string GEMS_D_PACK_PRODUCT_ID = 	"os_gemsbox_04"; //19.99$
		public const string GEMS_E_PACK_PRODUCT_ID =	"os_gemsbox_05"; //49.99$
		public const string GEMS_F_PACK_PRODUCT_ID =	"os_gemsbox_06"; //99.99$



		/// <summary>
		/// Blue gem packs reuse the red pack price points under separate product IDs.
		/// </summary>
		public const string BLUEGEMS_A_PACK_PRODUCT_ID =	"os_bluegemsbox_01"; //0.99$
		public const string BLUEGEMS_B_PACK_PRODUCT_ID =	"os_bluegemsbox_02"; //4.99$
		public const string BLUEGEMS_C_PACK_PRODUCT_ID =	"os_bluegemsbox_03"; //9.99$
		public const string BLUEGEMS_D_PACK_PRODUCT_ID = 	"os_bluegemsbox_04"; //19.99$
		public const string BLUEGEMS_E_PACK_PRODUCT_ID =	"os_bluegemsbox_05"; //49.99$
		public const string BLUEGEMS_F_PACK_PRODUCT_ID =	"os_bluegemsbox_06"; //99.99$


		/// <summary>
		/// Highest price point; its pack grants 999 red gems.
		/// </summary>
		public const string SPECIAL_PACK_PRODUCT_ID     =	"Unlock_ExtraTools"; //199.99$




		
		public const string MUFFINCAKE_ITEM_ID =				"fruit_cake";

		public const string PAVLOVA_ITEM_ID =					"pavlova";

		public const string CHOCLATECAKE_ITEM_ID =				"chocolate_cake"; 

		public const string CREAMCUP_ITEM_ID =					"cream_cup";



		/// <summary>
		/// Used as both the item ID and the market product ID of NO_ADS_LTVG.
		/// </summary>
		public const string NO_ADS_LIFETIME_PRODUCT_ID =		"no_ads";

		
		/** Virtual Currencies **/
		
		public static VirtualCurrency MUFFIN_CURRENCY = new VirtualCurrency(
			"Muffins",							// name
			"",									// description
			"currency_redgems"					// item id
			);
		
		/** Currency Packs **/
		
		public static VirtualCurrencyPack GEMS_A_PACK = new VirtualCurrencyPack(
			"650 Red Gems",						// name
			"A pack of 650 red gems",			// description
			"a_redgems",						// item id
			650,								// number of currencies in the pack
			"currency_redgems",					// the currency associated with this pack
			new PurchaseWithMarket(GEMS_A_PACK_PRODUCT_ID, 0.99)); // prices
			
		/// <summary>
		/// Red gems per dollar: 650/0.99 ≈ 657 for pack A, 1900/4.99 ≈ 381 here, 6200/19.99 ≈ 310
		/// for pack D, then 45800/99.99 ≈ 458 for pack F.
		/// </summary>
		public static VirtualCurrencyPack GEMS_B_PACK = new VirtualCurrencyPack(
			"1900 Red Gems",					// name
			"A pack of 1900 red gems",			// description
			"b_redgems",						// item id
			1900,								// number of currencies in the pack
			"currency_redgems",					// the currency associated with this pack
			new PurchaseWithMarket(GEMS_B_PACK_PRODUCT_ID, 4.99)); // prices
		
		public static VirtualCurrencyPack GEMS_C_PACK = new VirtualCurrencyPack(
			"3600 Red Gems",					// name
			"A pack of 3600 red gems",			// description
			"c_redgems",						// item id
			3600,								// number of currencies in the pack
			"currency_redgems",					// the currency associated with this pack
			new PurchaseWithMarket(GEMS_C_PACK_PRODUCT_ID, 9.99)); // prices
		
		public static VirtualCurrencyPack GEMS_D_PACK = new VirtualCurrencyPack(
			"6200 Red Gems",					// name
			"A pack of 6200 red gems",			// description
			"d_redgems",						// item id
			6200,								// number of currencies in the pack
			"currency_redgems",					// the currency associated with this pack
			new PurchaseWithMarket(GEMS_D_PACK_PRODUCT_ID, 19.99)); // prices
		
		public static VirtualCurrencyPack GEMS_E_PACK = new VirtualCurrencyPack(
			"22400 Red Gems",					// name
			"A pack of 22400 red gems",			// description
			"e_redgems",						// item id
			22400,								// number of currencies in the pack
			"currency_redgems",					// the currency associated with this pack
			new PurchaseWithMarket(GEMS_E_PACK_PRODUCT_ID, 49.99)); // prices

		public static VirtualCurrencyPack GEMS_F_PACK = new VirtualCurrencyPack(
			"45800 Gems",						// name
			"A pack of 45800 gems",				// description
			"f_redgems",						// item id
			45800,								// number of currencies in the pack
			"currency_redgems",					// the currency associated with this pack
			new PurchaseWithMarket(GEMS_F_PACK_PRODUCT_ID, 99.99)); // prices		
		
		
		/// <summary>
		/// Blue gems per dollar: 20/0.99 ≈ 20 here, 60/4.99 ≈ 12 for pack B, 1540/99.99 ≈ 15 for
		/// pack F.
		/// </summary>
		public static VirtualCurrencyPack BLUEGEMS_A_PACK = new VirtualCurrencyPack(
			"20 Blue Gems",						// name
			"A pack of 20 blue gems",			// description
			"a_bluegems",						// item id
			20,									// number of currencies in the pack
			"currency_bluegems",				// the currency associated with this pack
			new PurchaseWithMarket(BLUEGEMS_A_PACK_PRODUCT_ID, 0.99)); // prices
		
		public static VirtualCurrencyPack BLUEGEMS_B_PACK = new VirtualCurrencyPack(
			"60 Blue Gems",						// name
			"A pack of 60 blue gems",			// description
			"b_bluegems",						// item id
			60,									// number of currencies in the pack
			"currency_bluegems",				// the currency associated with this pack
			new PurchaseWithMarket(BLUEGEMS_B_PACK_PRODUCT_ID, 4.99)); // prices
		
		public static VirtualCurrencyPack BLUEGEMS_C_PACK = new VirtualCurrencyPack(
			"120 Blue Gems",					// name
			"A pack of 120 blue gems",			// description
			"c_bluegems",						// item id
			120,								// number of currencies in the pack
			"currency_bluegems",				// the currency associated with this pack
			new PurchaseWithMarket(BLUEGEMS_C_PACK_PRODUCT_ID, 9.99)); // prices
		
		public static VirtualCurrencyPack BLUEGEMS_D_PACK = new VirtualCurrencyPack(
			"210 Blue Gems",					// name
			"A pack of 210 blue gems",			// description
			"d_bluegems",						// item id
			210,								// number of currencies in the pack
			"currency_bluegems",				// the currency associated with this pack
			new PurchaseWithMarket(BLUEGEMS_D_PACK_PRODUCT_ID, 19.99)); // prices
		
		public static VirtualCurrencyPack BLUEGEMS_E_PACK = new VirtualCurrencyPack(
			"720 Blue Gems",					// name
			"A pack of 720 blue gems",			// description
			"e_bluegems",						// item id
			720,								// number of currencies in the pack
			"currency_bluegems",				// the currency associated with this pack
			new PurchaseWithMarket(BLUEGEMS_E_PACK_PRODUCT_ID, 49.99)); // prices
		
		public static VirtualCurrencyPack BLUEGEMS_F_PACK = new VirtualCurrencyPack(
			"1540 Blue Gems",					// name
			"A pack of 1540 blue gems",			// description
			"f_bluegems",						// item id
			1540,								// number of currencies in the pack
			"currency_bluegems",				// the currency associated with this pack
			new PurchaseWithMarket(BLUEGEMS_F_PACK_PRODUCT_ID, 99.99)); // prices			



		/// <summary>
		/// Credits "currency_redgems", the item ID given to MUFFIN_CURRENCY, which is the only
		/// currency GetCurrencies returns.
		/// </summary>
		public static VirtualCurrencyPack SPECIAL_PACK = new VirtualCurrencyPack(
			"Special Pack",						// name
			"A pack of Special pack",			// description
			"sp_redgems",						// item id
			999,								// number of currencies in the pack
			"currency_redgems",					// the currency associated with this pack
			new PurchaseWithMarket(SPECIAL_PACK_PRODUCT_ID, 199.99)); // prices				
		
		/** Virtual Goods **/
		
		public static VirtualGood MUFFINCAKE_GOOD = new SingleUseVG(
			"Fruit Cake",									// name
			"Customers buy a double portion on each purchase of this cake",		// description
			"fruit_cake",								// item id
			new PurchaseWithVirtualItem(MUFFIN_CURRENCY_ITEM_ID, 225));	// the way this virtual good is purchased
		
		public static VirtualGood PAVLOVA_GOOD = new SingleUseVG(
			"Pavlova",									// name
			"Gives customers a sugar rush and they call their friends",		// description
			"pavlova",								// item id
			new PurchaseWithVirtualItem(MUFFIN_CURRENCY_ITEM_ID, 175));	// the way this virtual good is purchased
		
		public static VirtualGood CHOCLATECAKE_GOOD = new SingleUseVG(
			"Chocolate Cake",								// name
			"A classic cake to maximize customer satisfaction",		// description
			"chocolate_cake",							// item id
			new PurchaseWithVirtualItem(MUFFIN_CURRENCY_ITEM_ID, 250));	// the way this virtual good is purchased
		
		public static VirtualGood CREAMCUP_GOOD = new SingleUseVG(
			"Cream Cup",									// name
			"Increase bakery reputation with this original pastry",		// description
			"cream_cup",									// item id
			new PurchaseWithVirtualItem(MUFFIN_CURRENCY_ITEM_ID, 50));	// the way this virtual good is purchased
		
		/** Virtual Categories **/
		
		// The muffin rush theme doesn't support categories, so we just put everything under a general category.
		public static VirtualCategory GENERAL_CATEGORY = new VirtualCategory( 
			"General", new List<string>(){MUFFINCAKE_ITEM_ID, PAVLOVA_ITEM_ID, CHOCLATECAKE_ITEM_ID, CREAMCUP_ITEM_ID}
			);

		/// <summary>
		/// Lifetime good bought once with real money. It is listed in GetGoods but not in
		/// GENERAL_CATEGORY.
		/// </summary>
		public static VirtualGood NO_ADS_LTVG = new LifetimeVG(
			"No Ads",							 	// name
			"No More Ads!",							// description
			NO_ADS_LIFETIME_PRODUCT_ID, 						// item id
			new PurchaseWithMarket(NO_ADS_LIFETIME_PRODUCT_ID, 1.99));	// the way this virtual good is purchased
		
		public int GetVersion() {
			return 0;
		}
		
		public VirtualCurrency[] GetCurrencies() {
			return new VirtualCurrency[]{MUFFIN_CURRENCY};
		}
		
		/// <summary>
		/// NO_ADS_LTVG is the only good here bought with real money; the other four cost virtual
		/// currency.
		/// </summary>
		public VirtualGood[] GetGoods() {
			return new VirtualGood[] {MUFFINCAKE_GOOD, PAVLOVA_GOOD, CHOCLATECAKE_GOOD, CREAMCUP_GOOD, NO_ADS_LTVG};
		}
		
		/// <summary>
		/// Lists all thirteen packs: six red, six blue, then SPECIAL_PACK.
		/// </summary>
		public VirtualCurrencyPack[] GetCurrencyPacks() {
			return new VirtualCurrencyPack[] {
				GEMS_A_PACK,GEMS_B_PACK,GEMS_C_PACK,GEMS_D_PACK,GEMS_E_PACK,GEMS_F_PACK,
				BLUEGEMS_A_PACK,BLUEGEMS_B_PACK,BLUEGEMS_C_PACK,BLUEGEMS_D_PACK,BLUEGEMS_E_PACK,BLUEGEMS_F_PACK,
				SPECIAL_PACK
			};
		}
		
		/// <summary>
		/// GENERAL_CATEGORY holds only the four single-use goods.
		/// </summary>
		public VirtualCategory[] GetCategories() {
			return new VirtualCategory[] {GENERAL_CATEGORY};
		}
	}
}
