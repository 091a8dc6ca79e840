/*
 * Connects Soomla store events to the game. The constructor subscribes its handlers to
 * StoreEvents. The billing handlers set GameManager.onBillingSupported, which onMarketPurchase
 * checks before it forwards the payload, token, order id and item id to OS_Purchase.OnPurchase. A
 * finished market refresh pushes each localized price into MarketManager and then raises
 * updatePriceNow. Several handlers only pass text to Message or report analytics events.
 */
using UnityEngine;
using Soomla;
using System.Collections.Generic;

namespace Soomla.Store.Example
{
	public class ExampleEventHandler
	{
		/// <summary>
		/// Subscriptions use +=, so every new instance adds another full set of handlers. With two
		/// instances, each purchase would reach OS_Purchase.OnPurchase twice.
		/// </summary>
		public ExampleEventHandler()
		{
			StoreEvents.OnMarketPurchase += onMarketPurchase;                       
			StoreEvents.OnMarketRefund += onMarketRefund;                           
			StoreEvents.OnItemPurchased += onItemPurchased;                         
			StoreEvents.OnGoodEquipped += onGoodEquipped;                           
			StoreEvents.OnGoodUnEquipped += onGoodUnequipped;                       
			StoreEvents.OnGoodUpgrade += onGoodUpgrade;                             
			StoreEvents.OnBillingSupported += onBillingSupported;                   
			StoreEvents.OnBillingNotSupported += onBillingNotSupported;             
			StoreEvents.OnMarketPurchaseStarted += onMarketPurchaseStarted;         
			StoreEvents.OnItemPurchaseStarted += onItemPurchaseStarted;             
			StoreEvents.OnCurrencyBalanceChanged += onCurrencyBalanceChanged;       
			StoreEvents.OnGoodBalanceChanged += onGoodBalanceChanged;               
			StoreEvents.OnMarketPurchaseCancelled += onMarketPurchaseCancelled;     
			StoreEvents.OnRestoreTransactionsStarted += onRestoreTransactionsStarted;    
			StoreEvents.OnRestoreTransactionsFinished += onRestoreTransactionsFinished;
			StoreEvents.OnSoomlaStoreInitialized += onSoomlaStoreInitialized;       
			StoreEvents.OnUnexpectedStoreError += onUnexpectedStoreError;           
			StoreEvents.OnIabServiceStarted += onIabServiceStarted;                 
			StoreEvents.OnIabServiceStopped += onIabServiceStopped;                 
			
			
			StoreEvents.OnMarketItemsRefreshStarted += OnMarketItemsRefreshStarted;
			StoreEvents.OnMarketItemsRefreshFailed  += OnMarketItemsRefreshFailed;
			StoreEvents.OnMarketItemsRefreshFinished += OnMarketItemsRefreshFinished;
		}


		public void OnMarketItemsRefreshStarted()
		{
			Message(null,"SOOMLA: Market Items Refresh Started!\n");
		}
		
		public void OnMarketItemsRefreshFailed(string msg)
		{
			Message(null,"SOOMLA: Market Items Refresh Failed: "+msg+"\n");
		}
		
		/// <summary>
		/// Prices are keyed by ProductId with the store's formatted price-and-currency string.
		/// updatePriceNow is set after the loop even for an empty list, and a null list would throw
		/// in the foreach.
		/// </summary>
		public void OnMarketItemsRefreshFinished(List<MarketItem> itemsList)
		{
			Message(null,"SOOMLA: Market Items Refresh Finished!\n");
			
			foreach (MarketItem marketItem in itemsList)
			{
				Message(null," MarketCurrencyCode: "+marketItem.MarketCurrencyCode+
				        " MarketPriceMicros: "+marketItem.MarketPriceMicros+
				        " MarketPriceAndCurrency: "+marketItem.MarketPriceAndCurrency+"\n"
				        );

				MarketManager.UpdatePrice(marketItem.ProductId,marketItem.MarketPriceAndCurrency);
			}

			MarketManager.updatePriceNow = true;

		}
			
		public void onUnexpectedStoreError(int errorCode)
		{
			Message(null, "ExampleEventHandler: " + errorCode);
		}
	
		public void onMarketPurchase(PurchasableVirtualItem pvi,string payload,Dictionary<string,string> extra)
		{

			// Purchases are dropped until onBillingSupported sets the flag, and again after
			// onBillingNotSupported clears it.
			if(!GameManager.onBillingSupported) return;

			// ContainsKey guards each read, because the Dictionary indexer throws on a missing
			// key. An absent key leaves the value empty, while a null extra would throw.
			string orderId = string.Empty;
			string purchaseToken = string.Empty;
			
			if (extra.ContainsKey("orderId")){
				orderId = extra["orderId"];
			}
			if (extra.ContainsKey("purchaseToken")){
				purchaseToken = extra["purchaseToken"];
			}



			// The argument order is payload, token, order id, item id, which differs from the
			// declaration order above. Keep it in step with OnPurchase's parameters.
			OS_Purchase.OnPurchase(payload,purchaseToken,orderId,pvi.ItemId);



			Message(null, "Buy: onMarketPurchase" + "\n" 
			        +pvi.ItemId+"\n"
			        +pvi.Name+"\n"
			        +orderId+"\n"
			        +purchaseToken + "\n" +
			        payload);
		}
		
		void Message(PurchasableVirtualItem pvi,string message){
		}
		
		public void onMarketRefund(PurchasableVirtualItem pvi)
		{
		
		}
		
		public void onItemPurchased(PurchasableVirtualItem pvi, string payload)
		{
			
		}
		
		public void onGoodEquipped(EquippableVG good)
		{
			
		}
		
		public void onGoodUnequipped(EquippableVG good)
		{
			
		}
		
		public void onGoodUpgrade(VirtualGood good, UpgradeVG currentUpgrade)
		{
			
		}
		
		public void onBillingSupported()
		{
			// Read by onMarketPurchase; until this event fires, market purchases are ignored.
			GameManager.onBillingSupported = true;

			Message(null, "onBillingSupported");
		}
		
		public void onBillingNotSupported()
		{

			GameManager.onBillingSupported = false;

			Message(null, "onBillingNotSupported");
		}
		
		public void onMarketPurchaseStarted(PurchasableVirtualItem pvi)
		{
		
			Message(pvi, "onMarketPurchaseStarted");

			// Sends category "Shop" with action "PurchaseStarted" through the game's fast event
			// call.
			OS_GameplayClass.OnFastSendEvent("Shop","PurchaseStarted");
		}
		
		public void onItemPurchaseStarted(PurchasableVirtualItem pvi)
		{
			Message(pvi, "onItemPurchaseStarted");
		}
		
		public void onMarketPurchaseCancelled(PurchasableVirtualItem pvi)
		{
			Message(pvi, "onMarketPurchaseCancelled");


			// Same event channel as the start handler, with the action "PurchaseCancelled".
			OS_GameplayClass.OnFastSendEvent("Shop","PurchaseCancelled");

		}
		
		public void onCurrencyBalanceChanged(VirtualCurrency virtualCurrency, int balance, int amountAdded)
		{
			Message(null, "onCurrencyBalanceChanged\n" + 
			                      " balance: " + balance + "\n" +
			                      " amountAdded: " + amountAdded);
		}
		
		public void onGoodBalanceChanged(VirtualGood good, int balance, int amountAdded)
		{
			
		}
		
		public void onRestoreTransactionsStarted()
		{
			Message(null, "onRestoreTransactionsStarted");
		}
		
		public void onRestoreTransactionsFinished(bool success)
		{
			Message(null, "onRestoreTransactionsFinished: " + success);
		}
		
		public void onVerificationStarted(PurchasableVirtualItem pvi)
		{
			Message(pvi, "onVerificationStarted");
		}
		
		public void onSoomlaStoreInitialized()
		{
			Message(null, "onSoomlaStoreInitialized");
		}
		
		public void onIabServiceStarted()
		{
			
		}
		
		public void onIabServiceStopped()
		{
			
		}

	}
}
