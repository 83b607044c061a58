/*
 * Subscribes to Soomla store events and turns many of them into on-screen messages through
 * ShopPanel. A cancelled purchase or an unexpected error is reported to the ShopPanel object as a
 * failure. A currency balance change is reported as a success, carrying the currency ID and the
 * amount added. Handlers that call the panel instance find it by object name on each call.
 */
using System.Collections.Generic;
using UnityEngine;
using Soomla;
using Soomla.Store;

/// This example EventHandler shows all event that are available in the Store.
/// 
/// Truly, you should only listen to the events that you're interested in, 
/// we put everything here in order to show you what is available and
/// when it gets fired.
public class VEventHandler
{		
	// constructor - where you should start listening to events.
	public VEventHandler() 
    {
        
        // Because subscription happens in the constructor, events are handled only once an
        // instance exists, and each further instance would add its handlers again.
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
		StoreEvents.OnIabServiceStarted += onIabServiceStarted;
		StoreEvents.OnIabServiceStopped += onIabServiceStopped;
        
	}

    public void onUnexpectedStoreError(int errorCode) 
    {
		SoomlaUtils.LogError("ExampleEventHandler", "error with code: " + errorCode);
		// GameObject.Find only sees active objects, so the ShopPanel object must be active;
		// otherwise the lookup returns null and GetComponent throws.
		GameObject.Find("ShopPanel").GetComponent<ShopPanel>().PurchaseError();
	}

    #region StoreEvents handlers
    
    public void onMarketPurchase(PurchasableVirtualItem pvi, string payload, Dictionary<string, string> extra)
    {
        // These purchase notices only show a message, and crediting currency is left to the
        // balance change handler.
        ShopPanel.ShowMessage("----onMarketPurchase");
    }

	public void onMarketRefund(PurchasableVirtualItem pvi)
	{
		ShopPanel.ShowMessage("----onMarketRefund");
	}

	public void onItemPurchased(PurchasableVirtualItem pvi, string payload)
	{
		ShopPanel.ShowMessage("----onItemPurchase");
	}

	/// <summary>
	/// These handlers are subscribed but empty, so equip, unequip and upgrade events are received
	/// and ignored.
	/// </summary>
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
		ShopPanel.ShowMessage("----onBillingSupported");
	}

	public void onBillingNotSupported() 
    {
		ShopPanel.ShowMessage("----onBillingNotSupported");

	}

	public void onMarketPurchaseStarted(PurchasableVirtualItem pvi) 
    {
		ShopPanel.ShowMessage("----onMarketPurchaseStarted");
	}

	public void onItemPurchaseStarted(PurchasableVirtualItem pvi) 
    {
		ShopPanel.ShowMessage("----onItemPurchaseStarted");
	}

	public void onMarketPurchaseCancelled(PurchasableVirtualItem pvi) 
    {
		ShopPanel.ShowMessage("----onMarketPurchaseCancelled");
        // A cancelled market purchase is treated like an error, so ShopPanel gets the same
        // PurchaseError call as onUnexpectedStoreError.
        GameObject.Find("ShopPanel").GetComponent<ShopPanel>().PurchaseError();
	}

	public void onMarketPurchaseDeferred(PurchasableVirtualItem pvi, string payload) 
    {
		ShopPanel.ShowMessage("----onMarketPurchaseDeferred");
	}

	public void onCurrencyBalanceChanged(VirtualCurrency virtualCurrency, int balance, int amountAdded) 
    {
		ShopPanel.ShowMessage("----onCurrencyBalanceChanged - b: " + balance.ToString() + " = add: " + amountAdded.ToString());
        // Any coin or diamond balance change reaches PurchaseSuccessful, not only one caused by a
        // pack purchase. For the 900-coin pack, ItemId is "coin" and amountAdded is 900.
        GameObject.Find("ShopPanel").GetComponent<ShopPanel>().PurchaseSuccessful(virtualCurrency.ItemId, amountAdded);
	}

	public void onGoodBalanceChanged(VirtualGood good, int balance, int amountAdded) 
    {
	}

	public void onRestoreTransactionsStarted()
	{
	}

	public void onRestoreTransactionsFinished(bool success) 
    {
	}

    public void onVerificationStarted(PurchasableVirtualItem pvi) 
    {
	}

	public void onSoomlaStoreInitialized() 
    {
        ShopPanel.ShowMessage("----onSoomlaStoreInitialized");
	}

	public void onIabServiceStarted() 
    {
	}

	public void onIabServiceStopped()
	{
	}
    
    #endregion
}
