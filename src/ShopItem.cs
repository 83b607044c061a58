/*
 * Shop tile for one currency pack: Init shows its amount, a coin or diamond icon and its market
 * price, and a click asks the enclosing ShopPanel to buy the stored pack. Init must run first, or
 * BuyItem receives null.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Soomla.Store;
using DG.Tweening;

public class ShopItem : MonoBehaviour, IPointerClickHandler
{
    public Text titleText;
    public Text priceText;
    public Image itemImage;
    public Sprite coinSprite;
    public Sprite diamondSprite;
    
    private int numberOfCoins;
    private int numberOfDiamonds;
    private int price;
    private VirtualCurrencyPack virtualCurrencyPack;
    
    //Set item's info - Coin or Diamond
    public void Init(VirtualCurrencyPack vcp)
    {
        virtualCurrencyPack = vcp;
        // Only the coin ID is tested, so any other currency ID is shown as diamonds.
        if (vcp.CurrencyItemId == VStoreAssetsImplementation.COIN_CURRENCY_ITEM_ID)
        {
            numberOfCoins = vcp.CurrencyAmount;
            titleText.text = numberOfCoins.ToString();
            itemImage.sprite = coinSprite;
        } 
        else
        {
            numberOfDiamonds = vcp.CurrencyAmount;
            titleText.text = numberOfDiamonds.ToString();
            itemImage.sprite = diamondSprite;
        }
        // The pack must have a market purchase type. The int cast drops any fraction, so 1000
        // shows as 1000 and 0.99 would show as 0.
        price = (int)((PurchaseWithMarket) virtualCurrencyPack.PurchaseType).MarketItem.Price;
        priceText.text = price.ToString();
    }
    
    public void OnPointerClick(PointerEventData eventData)
    {
        GetComponentInParent<ShopPanel>().BuyItem(virtualCurrencyPack);
    }
}
