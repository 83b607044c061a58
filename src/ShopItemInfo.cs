/*
 * Immutable description of a shop pack holding its type, amount and price, with its SKU built once
 * in the constructor from a prefix, the amount and a type label.
 */
using System;

public class ShopItemInfo
{
    private const string GAME_LABEL = "kl";
    private const string COIN_LABEL = "Coins";
    private const string DIAMOND_LABEL = "Diamonds";
    
    private string sku;
    private int amount;
    private int price;
    
    private ShopItemType type;
    public enum ShopItemType
    { Coin, Diamond};
    
    public ShopItemInfo(ShopItemType t, int a, int p)
    {
        type = t;
        amount = a;
        price = p;
        
        // This is the same format the store asset packs use, so (Coin, 900, 1000) gives
        // "kl900Coins" and (Diamond, 60, 5000) gives "kl60Diamonds".
        if(type == ShopItemType.Coin)
        {
            sku = GAME_LABEL + amount.ToString() + COIN_LABEL;
        } else
        {
            sku = GAME_LABEL + amount.ToString() + DIAMOND_LABEL;
        }
    }

    
    #region getter
    
    public string Sku
    {
        get {return sku;}
    }
    
    public int Amount
    {
        get {return amount;}
    }
    
    public int Price
    {
        get {return price;}
    }
    
    public ShopItemType Type
    {
        get {return type;}
    }
    
    #endregion
    
}
