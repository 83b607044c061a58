/*
 * Shows the diamond reward for finishing a pack and offers a rewarded ad that multiplies it.
 * UpdateItems credits the base reward at once and animates its label. It shows the multiply button
 * only if an ad is already held; otherwise it requests one, and the ad's arrival shows the button.
 * ShowAd plays the held ad and, after a completed rewarded view, tops the credit up to four times
 * the base.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TapsellSDK;

public class FinishPackPanel : MonoBehaviour
{
    public WordSelector wordSelector;
    public GameObject nextButton;
    public GameObject diamondPanel;
    public GameObject xnButton;
    
    public Text diamondPlusText;

    int packFinishedDiamond;

    private WorldModel cwm;
    private PersianSupportForSilverlight.PersianMaker persianMaker;

    private int numberOfCoreWords;

    /// <summary>
    /// Static, so a fetched ad and its availability outlast this panel and are shared by every
    /// instance.
    /// </summary>
    public static TapsellSDK.TapsellAd ad;
    public static bool available = false;

    private int xnNumber = 4;

    public void Init()
    {
        cwm = GameManager.Instance.CurrentWorldModel;

        persianMaker = new PersianSupportForSilverlight.PersianMaker();
    }

    public void UpdateItems()
    {
        diamondPanel.SetActive(true);

        packFinishedDiamond = GameManager.Instance.PackFinishedDiamond;
        print("==== packFinishdDiamond " + packFinishedDiamond);
        GameManager.Instance.AddDiamond(packFinishedDiamond);


        diamondPlusText.transform.localScale = Vector2.zero;

        diamondPlusText.text = "+" + packFinishedDiamond.ToString();
        diamondPlusText.transform.DOScale(1, 0.5f);

        xnButton.SetActive(false);
        if (available)
        {
            xnButton.SetActive(true);
        }
        else
        {
            // The button stays hidden until the request's first callback delivers an ad.
            RequestAd(GameManager.XN_ZONE_ID, false);
        }
    }

    #region Tapsell
    private void RequestAd(string zone, bool cached)
    {
        Tapsell.requestAd(zone, cached, (TapsellSDK.TapsellAd result) =>
        {
            Debug.Log("Action: onAdAvailable");
            available = true;
            ad = result;
            xnButton.SetActive(true);
        },
        (string zoneId) =>
        {
            Debug.Log("No Ad Available");
        },
        (TapsellSDK.TapsellError error) =>
        {
            Debug.Log(error.error);
        },
        (string zoneId) =>
        {
            Debug.Log("No Network");
        },
        (TapsellSDK.TapsellAd result) =>
        {
            Debug.Log("Expiring");
            available = false;
            ad = null;
            xnButton.SetActive(false);
            // An expiring ad clears the held state, and a new cached request starts straight away.
            RequestAd(result.zoneId, true);
        });
    }

    public void ShowAd()
    {
        // Cleared before showing, so the next UpdateItems requests a fresh ad instead of reusing
        // this one.
        available = false;
        TapsellSDK.TapsellShowOptions showOptions = new TapsellSDK.TapsellShowOptions();
        showOptions.backDisabled = false;
        showOptions.immersiveMode = false;
        showOptions.rotationMode = TapsellSDK.TapsellShowOptions.ROTATION_LOCKED_PORTRAIT;
        showOptions.showDialog = true;
        Tapsell.showAd(ad, showOptions);
        Tapsell.setRewardListener(result =>
        {
            // The shown ad is used up however it ended.
            xnButton.SetActive(false);
            if (result.completed && result.rewarded)
            {
                diamondPlusText.text = "+" + ((packFinishedDiamond * xnNumber).ToString());
                // The base was already credited in UpdateItems, so only three more multiples are
                // added. A base of 10 shows +40 and adds 30.
                GameManager.Instance.AddDiamond(packFinishedDiamond * (xnNumber -1));
                GameManager.Instance.IncreaseTotalAdCount();
            }
        });
    }

    #endregion Tapsell
}
