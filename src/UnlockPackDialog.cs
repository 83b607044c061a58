/*
 * Dialog offering to unlock the current pack with diamonds. Init caches the managers, UpdateItems
 * reads the pack price and shows either the unlock panel or the buy-diamonds panel, and UnlockPack
 * spends that cached price. The calls must therefore run in that order.
 */
using UnityEngine;
using UnityEngine.UI;

public class UnlockPackDialog : MonoBehaviour
{
    public ScreenManager screenManager;
    public Text diamondText;
    public GameObject buyDiamondPanel;
    public GameObject unlockPanel;
    
    private GameManager gm;
    private WorldModel cwm;
    private int packPrice;
    
    public void Init()
    {
        gm = GameManager.Instance;
        cwm = gm.CurrentWorldModel;
    }
    
    //Update the info of UI items
    public void UpdateItems()
    {
        diamondText.text = gm.GetDiamond().ToString();
        packPrice = cwm.PackPriceArray[cwm.CurrentPack];
        
        // A balance equal to the price counts as enough: 10 diamonds against a price of 10 shows
        // the unlock panel, while 9 shows the buy panel.
        if (gm.GetDiamond() < packPrice)
        {
            buyDiamondPanel.SetActive(true);
            unlockPanel.SetActive(false);
        } else
        {
            buyDiamondPanel.SetActive(false);
            unlockPanel.SetActive(true);
        }
    }
    
    public void HideDialog()
    {
        screenManager.HideUnlockPackDialog();
    }
    
    public void UnlockPack()
    {
        gm.SubtractDiamond(packPrice);
        diamondText.text = gm.GetDiamond().ToString();
        cwm.UnlockPack(cwm.CurrentPack);
        
        HideDialog();
        screenManager.ShowLevelsPanel();
    }
    
    public void GoToShopPanel()
    {
        screenManager.HideUnlockPackDialog();
        screenManager.SetCurrentTab(ScreenManager.Tab.HOME);
        screenManager.ShowShopPanelInHomeScreen();
    }
}
