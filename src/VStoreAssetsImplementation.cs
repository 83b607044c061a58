/*
 * Defines the store catalogue: two virtual currencies, coins and diamonds, and nine currency packs
 * bought with real money. Two helpers build the packs, giving each one an item ID and a market
 * product ID of the form prefix, amount, label. The IStoreAssets methods hand the store its
 * version, the currencies and the packs, and they return empty arrays for goods and categories.
 * ShopItem reads these packs back to show their amounts and prices.
 */
using System.Collections.Generic;
using System;
using Soomla;
using Soomla.Store;

internal class VStoreAssetsImplementation : IStoreAssets
{
    public const String COIN_CURRENCY_ITEM_ID = "coin";
    public const String DIAMOND_CURRENCY_ITEM_ID = "diamond";
    public const String TENMUFF_PACK_PRODUCT_ID = "android.test.refunded";
    public const String FIFTYMUFF_PACK_PRODUCT_ID = "android.test.canceled";
    public const String FOURHUNDMUFF_PACK_PRODUCT_ID = "android.test.purchased";
    public const String THOUSANDMUFF_PACK_PRODUCT_ID = "2500_pack";
    
    public const String MUFFINCAKE_ITEM_ID = "fruit_cake";
    public const String PAVLOVA_ITEM_ID = "pavlova";
    public const String CHOCLATECAKE_ITEM_ID = "chocolate_cake";
    public const String CREAMCUP_ITEM_ID = "cream_cup";
    
    public const String NO_ADS_LIFETIME_PRODUCT_ID = "no_ads";
    private const string GAME_LABEL = "kl";
    private const string COIN_LABEL = "Coins";
    private const string DIAMOND_LABEL = "Diamonds";

    /// <summary>
    /// Soomla uses this number to tell whether its saved copy of the assets is out of date, so
    /// raise it after changing any item here.
    /// </summary>
    public int GetVersion()
    {
        return 4;
    }
    
    /// <summary>
    /// The arguments are name, description and item ID; the item ID is the value that packs and
    /// ShopItem compare against.
    /// </summary>
    public static VirtualCurrency COIN_CURRENCY = new VirtualCurrency(
        "coins",
        "",
        COIN_CURRENCY_ITEM_ID
    );
    
    public static VirtualCurrency DIAMOND_CURRENCY = new VirtualCurrency(
        "diamonds",
        "",
        DIAMOND_CURRENCY_ITEM_ID
    );
    
    /// <summary>
    /// Each call passes the amount, then the market price. 900 coins for 1000 is about 1.11 per
    /// coin, while 40000 for 30000 is 0.75, so larger packs give more per unit. Packs name their
    /// currency by const ID, so static initialization order does not affect them.
    /// </summary>
    public static VirtualCurrencyPack C900_PACK = GetVirtualCurrencyPackCoins(900, 1000);
    
    public static VirtualCurrencyPack C2800_PACK = GetVirtualCurrencyPackCoins(2800, 3000);
    
    public static VirtualCurrencyPack C5000_PACK = GetVirtualCurrencyPackCoins(5000, 5000);
    
    public static VirtualCurrencyPack C11000_PACK = GetVirtualCurrencyPackCoins(11000, 10000);
    
    public static VirtualCurrencyPack C24000_PACK = GetVirtualCurrencyPackCoins(24000, 20000);
    
    public static VirtualCurrencyPack C40000_PACK = GetVirtualCurrencyPackCoins(40000, 30000);
    
    /// <summary>
    /// The diamond packs follow the same pattern, from 100 per diamond for 10 diamonds down to
    /// about 71 per diamond for 140.
    /// </summary>
    public static VirtualCurrencyPack D10_PACK = GetVirtualCurrencyPackDiamonds(10, 1000);
    
    public static VirtualCurrencyPack D60_PACK = GetVirtualCurrencyPackDiamonds(60, 5000);
    
    public static VirtualCurrencyPack D140_PACK = GetVirtualCurrencyPackDiamonds(140, 10000);
    
    public static VirtualGood MUFFINCAKE_GOOD = new SingleUseVG(
        "Fruit Cake",										 
        "Customers buy a double portion on each purchase of this cake", 
        MUFFINCAKE_ITEM_ID, 
        new PurchaseWithVirtualItem(COIN_CURRENCY_ITEM_ID, 225)
	);
    
    public static VirtualGood PAVLOVA_GOOD = new SingleUseVG(
        "Pavlova",										 
        "Gives customers a sugar rush and they call their friends", 
        PAVLOVA_ITEM_ID, 
        new PurchaseWithVirtualItem(COIN_CURRENCY_ITEM_ID, 175)
	);
    
    public static VirtualGood CHOCLATECAKE_GOOD = new SingleUseVG(
        "Chocolate Cake",										 
        "A classic cake to maximize customer satisfaction", 
        CHOCLATECAKE_ITEM_ID, 
        new PurchaseWithVirtualItem(COIN_CURRENCY_ITEM_ID, 250)
	);
    
    public static VirtualGood CREAMCUP_GOOD = new SingleUseVG(
        "Cream Cup",										 
        "Increase bakery reputation with this original pastry", 
        CREAMCUP_ITEM_ID, 
        new PurchaseWithVirtualItem(COIN_CURRENCY_ITEM_ID, 50)
	);
    
    public static VirtualCategory GENERAL_CATEGORY = new VirtualCategory(
		"General",
		new List<string>{ 
            MUFFINCAKE_ITEM_ID, 
            PAVLOVA_ITEM_ID, 
            CHOCLATECAKE_ITEM_ID,
            CREAMCUP_ITEM_ID
		}
	);
    
    public static VirtualGood NO_ADS_LTVG = new LifetimeVG(
		"No Ads",
		"No More Ads!",
		NO_ADS_LIFETIME_PRODUCT_ID, 
		new PurchaseWithMarket(NO_ADS_LIFETIME_PRODUCT_ID, .99)
	);
    
    public VirtualCurrency[] GetCurrencies() 
    {
		return new VirtualCurrency[] 
        {COIN_CURRENCY, DIAMOND_CURRENCY};
	}
    
    public VirtualGood[] GetGoods() 
    {
		return new VirtualGood[] { };
		
	}
    
    public VirtualCurrencyPack[] GetCurrencyPacks() 
    {
		// Six coin packs come first, then three diamond packs. A pack built above but left out of
		// this array would not be registered with the store.
		return new VirtualCurrencyPack[] 
        { C900_PACK, C2800_PACK, C5000_PACK, 
            C11000_PACK, C24000_PACK, C40000_PACK,
            D10_PACK, D60_PACK, D140_PACK
        };
	}
    
    public VirtualCategory[] GetCategories() 
    {
		return new VirtualCategory[] { };
	}
    
    /// <summary>
    /// Builds a coin pack whose item ID and market product ID are the same string. For example, 900
    /// gives "kl900Coins", is named "900 coins" and credits 900 to the coin currency.
    /// </summary>
    public static VirtualCurrencyPack GetVirtualCurrencyPackCoins(int coins, int price)
	{
        String sku = GAME_LABEL + coins.ToString() + COIN_LABEL;

		return new VirtualCurrencyPack(
			coins.ToString() + " coins", 
			"A pack of " + coins.ToString() + " coins", 
			sku, 
			coins,
			COIN_CURRENCY_ITEM_ID,
			new PurchaseWithMarket(GAME_LABEL + coins.ToString() + COIN_LABEL, price)
		);
	}
    
    /// <summary>
    /// Diamond counterpart of the coin helper: 60 gives "kl60Diamonds", credits 60 diamonds and
    /// uses that same string as the market product ID.
    /// </summary>
    public static VirtualCurrencyPack GetVirtualCurrencyPackDiamonds(int diamonds, int price)
	{
        string sku = GAME_LABEL + diamonds.ToString() + DIAMOND_LABEL;

		return new VirtualCurrencyPack(
			diamonds.ToString() + " diamonds",
			"A pack of " + diamonds.ToString() + " diamonds", 
			sku, 
			diamonds,
			DIAMOND_CURRENCY_ITEM_ID,
			new PurchaseWithMarket(GAME_LABEL + diamonds.ToString() + DIAMOND_LABEL, price)           
		);
	}

}
