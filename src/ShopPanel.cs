/*
 * Runs the shop screen, which handles store purchases of coin and diamond packs, a rewarded ad for
 * free coins, and animated balance labels. Init binds each shop item to a currency pack by index.
 * UpdateItems refreshes the balances and either shows the ad button or requests an ad. A
 * successful purchase or rewarded view goes through AddCoin or AddDiamond, which credit the game
 * manager and count the label up in equal steps.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TapsellSDK;

public class ShopPanel : MonoBehaviour
{
    private int coin = 1;
    private int coinStepAmount = 1;

    private int diamond = 1;
    private int diamondStepAmount = 1;

    public ScreenManager screenManager;

    public Text diamondText;
    public Text coinText;

    public GameObject adButton;

    public ShopItem[] shopItemArray;
    private int numberOfItems;

    private GameManager gm;
    private WorldModel cwm;

    private Soomla.Store.VirtualCurrencyPack[] virtualCurrencyPack;
    Soomla.Store.VirtualCurrencyPack vcp;

    //Tapsell
    public static TapsellSDK.TapsellAd ad;
    public static bool available = false;
    bool isInShopPanel;

    public void Init()
    {
        gm = GameManager.Instance;
        cwm = gm.CurrentWorldModel;
        // Item i of shopItemArray gets pack i, so the array may hold at most these nine packs and
        // its order must match theirs.
        virtualCurrencyPack = new Soomla.Store.VirtualCurrencyPack[]
        {
            VStoreAssetsImplementation.C900_PACK,
            VStoreAssetsImplementation.C2800_PACK,
            VStoreAssetsImplementation.C5000_PACK,
            VStoreAssetsImplementation.C11000_PACK,
            VStoreAssetsImplementation.C24000_PACK,
            VStoreAssetsImplementation.C40000_PACK,

            VStoreAssetsImplementation.D10_PACK,
            VStoreAssetsImplementation.D60_PACK,
            VStoreAssetsImplementation.D140_PACK
        };

        numberOfItems = shopItemArray.Length;

        for (int i = 0; i < numberOfItems; i++)
        {
            shopItemArray[i].Init(virtualCurrencyPack[i]);
        }
    }

    public void UpdateItems()
    {
        isInShopPanel = true;

        diamondText.text = gm.GetDiamond().ToString();
        coinText.text = gm.GetCoin().ToString();

        // The static ad state survives leaving the shop, so a previously fetched ad is offered
        // straight away.
        if (available)
        {
            ShowMessage("available ad");
            adButton.SetActive(true);
        }
        else
        {
            ShowMessage("not available ad");
            adButton.SetActive(false);
            RequestAd(GameManager.SHOP_ZONE_ID, false);
        }
    }
    private void Update()
    {
        // The Escape key acts as the back button.
        if (Input.GetKeyDown(KeyCode.Escape))
        { 
            OnBackButtonPressed();
        }
    }

    public void OnBackButtonPressed()
    {
        screenManager.BackFromShopPanel();
        // Clearing this stops an expiring ad from being requested again after the shop is left.
        isInShopPanel = false;
    }

    //Market 
    public void BuyItem(Soomla.Store.VirtualCurrencyPack vcp)
    {
        print("BuyItem " + vcp.ItemId + "  " + vcp.CurrencyItemId);
        Soomla.Store.StoreInventory.BuyItem(vcp.ItemId);
    }

    public void PurchaseSuccessful(string itemId, int amountAdded)
    {
        Debug.Log("Purchase succesful " + itemId);

        // Any currency other than coins is treated as diamonds. Coins count up in 10 steps and
        // diamonds in 5.
        if (itemId == VStoreAssetsImplementation.COIN_CURRENCY_ITEM_ID)
        {
            AddCoin(amountAdded, 10);
        }
        else
        {
            AddDiamond(amountAdded, 5);
        }

        // Finds the sold pack by its currency amount, so two packs with equal amounts would both
        // be logged. The price is truncated to a whole number.
        for (int i = 0; i < 9; i++)
        {
            if (virtualCurrencyPack[i].CurrencyAmount == amountAdded)
            {
                vcp = virtualCurrencyPack[i];
                Amplitude.Instance.logRevenue(vcp.ItemId, 1, (int)((Soomla.Store.PurchaseWithMarket)vcp.PurchaseType).MarketItem.Price);
            }
        }
    }

    public void PurchaseError()
    {

    }
    public void InternetNotAvailable()
    {

    }
    public void AddId()
    {
        // Both steps divide evenly: 10 diamonds go in 5 steps of 2, and 100 coins in 10 steps of
        // 10.
        AddDiamond(10, 5);
        AddCoin(100, 10);
    }

    public void AddCoin(int amount, int loops)
    {
        // The amount must be an exact multiple of loops, or nothing is credited, and loops of 0
        // throws on the division. For example, 2800 coins in 10 loops gives steps of 280.
        coinStepAmount = amount / loops;
        if (amount % loops != 0)
        {
            Debug.LogError("ADD COIN - amount and loops are not true");
            return;
        }

        // The old balance is read before crediting, so the label counts up from it to the new
        // balance.
        coin = gm.GetCoin();
        gm.AddCoin(amount);

        Sequence s = DOTween.Sequence();
        s.SetLoops(loops * 2, LoopType.Yoyo);
        s.Append(coinText.transform.DOScale(1.1f, 0.07f));
        s.AppendCallback(delegate () { coin += coinStepAmount; coinText.text = coin.ToString(); });
    }

    public void AddDiamond(int amount, int loops)
    {
        // The same rule as AddCoin applies: 140 diamonds in 5 loops step by 28, while 7 in 5 would
        // be rejected.
        diamondStepAmount = amount / loops;
        if (amount % loops != 0)
        {
            Debug.LogError("ADD DIAMIND - amount and loops are not true");
            return;
        }

        diamond = gm.GetDiamond();
        gm.AddDiamond(amount);

        Sequence s = DOTween.Sequence();
        s.SetLoops(loops * 2, LoopType.Yoyo);
        s.Append(diamondText.transform.DOScale(1.1f, 0.07f));
        s.AppendCallback(delegate () { diamond += diamondStepAmount; diamondText.text = diamond.ToString(); });
    }

    #region Tapsell
    /// <summary>
    /// The callbacks are, in order: ad delivered, none available, error, no network, and expiring.
    /// </summary>
    private void RequestAd(string zone, bool cached)
    {
        ShowMessage("request ad");
        Tapsell.requestAd(zone, cached, (TapsellSDK.TapsellAd result) =>
        {
            ShowMessage("onAdAvailable");
            Debug.Log("Action: onAdAvailable");
            available = true;
            ad = result;
            adButton.SetActive(true);
        },
        (string zoneId) =>
        {
            Debug.Log("No Ad Available");
        },
        (TapsellSDK.TapsellError error) =>
        {
            ShowMessage(error.error);
            Debug.Log(error.error);
        },
        (string zoneId) =>
        {
            ShowMessage("No Network");
            Debug.Log("No Network");
        },
        (TapsellSDK.TapsellAd result) =>
        {
            ShowMessage("Expiring");
            Debug.Log("Expiring");
            available = false;
            ad = null;
            adButton.SetActive(false);
            // Re-requests only while the shop is open.
            if (isInShopPanel)
            {
                RequestAd(result.zoneId, true);
            }
        });
    }

    public void ShowAd()
    {
        // Cleared before showing, so the used ad is not offered again.
        available = false;
        TapsellSDK.TapsellShowOptions showOptions = new TapsellSDK.TapsellShowOptions();
        showOptions.backDisabled = false;
        showOptions.immersiveMode = false;
        showOptions.rotationMode = TapsellSDK.TapsellShowOptions.ROTATION_LOCKED_PORTRAIT;
        showOptions.showDialog = true;
        Tapsell.showAd(ad, showOptions);
        Tapsell.setRewardListener(result =>
        {
            // The shown ad is used up however it ended; coins follow only when it rewarded.
            adButton.SetActive(false);
            if (result.completed && result.rewarded)
            {
                // CoinForAd (25) is split into 5 steps of 5; it must stay a multiple of 5.
                AddCoin(gm.CoinForAd, 5);
                gm.IncreaseTotalAdCount();
            }
            // A fresh request follows every view, whether rewarded or not.
            RequestAd(result.zoneId, false);
        });
    }

    public static void ShowMessage(string s)
    {
        Debug.Log("=============================>> " + s);
    }

    #endregion Tapsell
}
