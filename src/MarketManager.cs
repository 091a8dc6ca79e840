/*
 * Routes store-related actions by the static gameMarketID: it picks the store page address and
 * name, opens the store's comment or app page through the Android plugin, and checks purchase
 * tokens per store. It also initializes the Soomla store once, starts gem pack purchases and saves
 * their amount and type, and forwards banner calls to the ad plugin when present. It keeps video
 * flags and records localized prices into ShopManager's price arrays. All members are static, so
 * every caller shares the same market choice and flags.
 */
using System.Collections.Generic;
using UnityEngine;
using Soomla.Store;

using Soomla.Store.Example;

public static class MarketManager
{
    #region System Parameter

    /// <summary>
    /// Selects the store for every member below; ids without a branch get empty or no-op results.
    /// </summary>
    public static int gameMarketID = 0;
    #endregion

    #region Markets Accessory
    /// <summary>
    /// Markets Comment
    /// Market List:
    /// 0: GooglePlay
    /// 1: Myket
    /// 2: Iran Apps
    /// 3: AppoApp
    /// </summary>
	
	public static string getMarketAdress
	{
		get
		{
			// Ids 0 to 2 each have a store page address; any other id returns an empty string.
			string currentAddress = string.Empty;
			
			if (MarketManager.gameMarketID == 0)
			{
				currentAddress = "https://play.google.com/store/apps/details?id=com.evrevio.battlefishtd";
			}

			if (MarketManager.gameMarketID == 1)
			{
				currentAddress = "http://myket.ir/appdetail.aspx?id=com.evrevio.battlefishtd";
			}

			if (MarketManager.gameMarketID == 2)
			{
				currentAddress = "http://iranapps.ir/app/com.evrevio.battlefishtd";
			}
			
			return currentAddress;
		}
	}

	public static string getMarketName
	{
		get
		{
			// Ids 0, 1 and 2 all return the same name; any other id returns an empty string.
			string currentAddress = string.Empty;

			if (MarketManager.gameMarketID == 0)
			{
				currentAddress = "GooglePlay";
			}

			if (MarketManager.gameMarketID == 1)
			{
				currentAddress = "GooglePlay";
			}

			if (MarketManager.gameMarketID == 2)
			{
				currentAddress = "GooglePlay";
			}

			return currentAddress;
		}
	}
	
	public static void RunMarketComment ()
	{
		// Id 3 and any other unlisted id open nothing.
		if (MarketManager.gameMarketID == 0)
        {
            OSAndroidPlugin.AndroidClass.LaunchComments();
        }
		
        if (MarketManager.gameMarketID == 1)
        {
            OSAndroidPlugin.AndroidClass.LaunchMyketComments();
        }

        if (MarketManager.gameMarketID == 2)
        {
            OSAndroidPlugin.AndroidClass.LaunchIranappsComments();
        }
    }

    public static void RunMarketApp ()
    {
        // Same dispatch as RunMarketComment, but it opens the app page.
        if(MarketManager.gameMarketID == 0)
        {
            OSAndroidPlugin.AndroidClass.LaunchApp();
        }

        if(MarketManager.gameMarketID == 1)
        {
            OSAndroidPlugin.AndroidClass.LaunchMyketApp();
        }

        if(MarketManager.gameMarketID == 2)
        {
            OSAndroidPlugin.AndroidClass.LaunchIranappsApp();
        }
    }

    /// <summary>
    /// Returns orderId either unchanged or with " Null!" appended when the token fails the check
    /// for the current store. Store 1 needs a token that parses as an int, store 2 needs one
    /// containing "TK", and other stores pass every token. For example, store 2 with token "ab12"
    /// and order "A1" gives "A1 Null!".
    /// </summary>
    public static string GetPurchaseTokenOnMarkets (string purchaseToken, string orderId)
    {
        if (gameMarketID == 1)
        {
            int iii;
            bool tryIt = int.TryParse(purchaseToken, out iii);
            if (!tryIt)
            {
                orderId += " Null!";
            }
        }

        if(gameMarketID == 2)
        {
            // A null token would throw here, while int.TryParse above simply returns false on
            // null.
            if (!purchaseToken.Contains("TK"))
            {
                orderId += " Null!";
            }
        }

        return orderId;
    }

    public static bool specialMarket
    {
        get 
        {
            bool checkMarket = false;
            // True for any id below 2 and for 3; false for 2 and for ids above 3.
            if (MarketManager.gameMarketID < 2 || MarketManager.gameMarketID == 3)
            {
                checkMarket = true;
            }
            return checkMarket;
        }
    }

    #endregion

    #region In-App Purchases
    public static bool onlineShopInitialize;
    static ExampleEventHandler handler;

    /// <summary>
    /// The flag makes later calls no-ops, so the event handler and store assets are set up once per
    /// run; the handler is kept in a static field.
    /// </summary>
    public static void OnShopInitialize()
    {
        if(!onlineShopInitialize)
        {
            onlineShopInitialize = true;
            handler = new ExampleEventHandler();
            SoomlaStore.Initialize(new MuffinRushAssets());
        }
    }
    public static bool collectGems;

    public static void MarketPurchaseLauncher (string gemType, int packNumber, int gemsNumberCount, int gemsTypeID)
    {
        // Without billing support no purchase starts and nothing is saved.
        if (!GameManager.onBillingSupported)
        {
            return;
        }

        // The same payload is sent with every purchase.
        string developerPayload = "osb_pur_en";
        if (gemType == "RedGems")
        {
            gemsTypeID = 0;

            // Each pack number from 1 to 6 sets the count to OS_Purchase.GetPriceByID(type, pack)
            // minus OS_ListScores.gameIsHackID and starts buying the matching item. A pack outside
            // 1 to 6 starts nothing but still saves the count that was passed in.
            if (packNumber == 1)
            {
                gemsNumberCount = OS_Purchase.GetPriceByID(0, 1) - OS_ListScores.gameIsHackID;
                StoreInventory.BuyItem(MuffinRushAssets.GEMS_A_PACK.ItemId, developerPayload);
            }

            if (packNumber == 2)
            {
                gemsNumberCount = OS_Purchase.GetPriceByID(0, 2) - OS_ListScores.gameIsHackID;
                StoreInventory.BuyItem(MuffinRushAssets.GEMS_B_PACK.ItemId, developerPayload);
            }

            if (packNumber == 3)
            {
                gemsNumberCount = OS_Purchase.GetPriceByID(0, 3) - OS_ListScores.gameIsHackID;
                StoreInventory.BuyItem(MuffinRushAssets.GEMS_C_PACK.ItemId, developerPayload);
            }

            if (packNumber == 4)
            {
                gemsNumberCount = OS_Purchase.GetPriceByID(0, 4) - OS_ListScores.gameIsHackID;
                StoreInventory.BuyItem(MuffinRushAssets.GEMS_D_PACK.ItemId, developerPayload);
            }

            if (packNumber == 5)
            {
                gemsNumberCount = OS_Purchase.GetPriceByID(0, 5) - OS_ListScores.gameIsHackID;
                StoreInventory.BuyItem(MuffinRushAssets.GEMS_E_PACK.ItemId, developerPayload);
            }

            if (packNumber == 6)
            {
                gemsNumberCount = OS_Purchase.GetPriceByID(0, 6) - OS_ListScores.gameIsHackID;
                StoreInventory.BuyItem(MuffinRushAssets.GEMS_F_PACK.ItemId, developerPayload);
            }

            // The amount and type are saved under "geguNum" and "geguTy" after the purchase call,
            // whichever pack was chosen.
            OS_GameplayClass.Upgrade.GameInfo.SaveNumberStatic("geguNum", gemsNumberCount);
            OS_GameplayClass.Upgrade.GameInfo.SaveNumberStatic("geguTy", gemsTypeID);
        }
        else if (gemType == "BlueGems")
        {
            // Blue gems use type 1 and the BLUEGEMS items; any gemType other than these two
            // strings does nothing.
            gemsTypeID = 1;

            if (packNumber == 1)
            {
                gemsNumberCount = OS_Purchase.GetPriceByID(1, 1) - OS_ListScores.gameIsHackID;
                StoreInventory.BuyItem(MuffinRushAssets.BLUEGEMS_A_PACK.ItemId, developerPayload);
            }

            if (packNumber == 2)
            {
                gemsNumberCount = OS_Purchase.GetPriceByID(1, 2) - OS_ListScores.gameIsHackID;
                StoreInventory.BuyItem(MuffinRushAssets.BLUEGEMS_B_PACK.ItemId, developerPayload);
            }

            if (packNumber == 3)
            {
                gemsNumberCount = OS_Purchase.GetPriceByID(1, 3) - OS_ListScores.gameIsHackID;
                StoreInventory.BuyItem(MuffinRushAssets.BLUEGEMS_C_PACK.ItemId, developerPayload);
            }

            if (packNumber == 4)
            {
                gemsNumberCount = OS_Purchase.GetPriceByID(1, 4) - OS_ListScores.gameIsHackID;
                StoreInventory.BuyItem(MuffinRushAssets.BLUEGEMS_D_PACK.ItemId, developerPayload);
            }

            if (packNumber == 5)
            {
                gemsNumberCount = OS_Purchase.GetPriceByID(1, 5) - OS_ListScores.gameIsHackID;
                StoreInventory.BuyItem(MuffinRushAssets.BLUEGEMS_E_PACK.ItemId, developerPayload);
            }

            if (packNumber == 6)
            {
                gemsNumberCount = OS_Purchase.GetPriceByID(1, 6) - OS_ListScores.gameIsHackID;
                StoreInventory.BuyItem(MuffinRushAssets.BLUEGEMS_F_PACK.ItemId, developerPayload);
            }

            OS_GameplayClass.Upgrade.GameInfo.SaveNumberStatic("geguNum", gemsNumberCount);
            OS_GameplayClass.Upgrade.GameInfo.SaveNumberStatic("geguTy", gemsTypeID);
        }
    }
    #endregion

    #region Banner accessory
    public static void BannerSupport(bool act, int mode)
    {
        // Calls go through only while the plugin's static instance exists; otherwise they are
        // dropped.
        if (AdadPlugin._adadPlugin)
        {
            AdadPlugin._adadPlugin.BannerViewActive(act, mode);
        }
    }

    public static void BigBannerSupport()
    {
        if (AdadPlugin._adadPlugin)
        {
            AdadPlugin._adadPlugin.ShowBigBanner();
        }
    }
    #endregion

    #region Video
    static bool isChecked;
    static bool isFinding;
    static bool isVideoChecking;

    /// <summary>
    /// Clears every video flag and sets videoID back to 0.
    /// </summary>
    public static void RestartVideoChecking()
    {
        isFinding = false;
        isChecked = false;
        loadVideoTwo = false;
        isVideoChecking = false;
        videoID = 0;
    }

    static public bool getOnceVideoActive
    {
        get
        {
            bool boolV = false;
            // When both flags are set, the first read returns true and clears isVideoChecking, so
            // later reads return false until it is set again.
            if (loadVideoTwo && isVideoChecking)
            {
                isVideoChecking = false;
                boolV = true;
            }
            return boolV;
        }
    }

    public static int videoID;
    public static bool loadVideoTwo;

    static public bool checkingVideoIsAvailable
    {
        get
        {
            // Reports loadVideoTwo alone; isVideoChecking plays no part here.
            return loadVideoTwo;
        }
    }
    #endregion

    #region Reward
    public static void RewardMessage()
    {
    }

    #endregion

    #region PurchaseProduct
    public static bool updatePriceNow;
    public static void UpdatePrice(string pid, string priceStr)
    {
        // The price arrays are created on first use with six slots each, one per pack.
        if (ShopManager.shopAPrices == null)
        {
            ShopManager.shopAPrices = new string[6];
        }

        if (ShopManager.shopBPrices == null)
        {
            ShopManager.shopBPrices = new string[6];
        }

        int pA = -1;
        int pB = -1;

        // Product ids map to pack numbers 1 to 6 for each gem type; an unknown id leaves both at
        // -1, and nothing is stored.
        switch (pid)
        {
            case "os_gemsbox_01":
                pA = 1;
                break;
            case "os_gemsbox_02":
                pA = 2;
                break;
            case "os_gemsbox_03":
                pA = 3;
                break;
            case "os_gemsbox_04":
                pA = 4;
                break;
            case "os_gemsbox_05":
                pA = 5;
                break;
            case "os_gemsbox_06":
                pA = 6;
                break;
            case "os_bluegemsbox_01":
                pB = 1;
                break;
            case "os_bluegemsbox_02":
                pB = 2;
                break;
            case "os_bluegemsbox_03":
                pB = 3;
                break;
            case "os_bluegemsbox_04":
                pB = 4;
                break;
            case "os_bluegemsbox_05":
                pB = 5;
                break;
            case "os_bluegemsbox_06":
                pB = 6;
                break;
        }

        if (pA >= 0)
        {
            // Pack numbers are 1-based, so pack 3 is written to index 2.
            ShopManager.shopAPrices[pA - 1] = priceStr;
        }

        if (pB >= 0)
        {
            ShopManager.shopBPrices[pB - 1] = priceStr;
        }
    }
    #endregion
}
