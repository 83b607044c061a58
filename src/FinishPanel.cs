/*
 * Fills the level-complete screen and moves the player's progress forward. UpdateItems writes the
 * elapsed time and the found and missed words, then advances the current level or pack and records
 * which screen comes next. ShowNextScene later acts on that choice. Coins are granted only when
 * the finished level equals the pack's GetLastLevelForPack value, and only then is a rewarded ad
 * offered that multiplies them six-fold. Init must run first, because UpdateItems relies on the
 * world model, builder and converter that Init sets.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Text;
using DG.Tweening;
using TapsellSDK;

public class FinishPanel : MonoBehaviour
{
    public ScreenManager screenManager;
    public WordSelector wordSelector;

    public Text timeText;
    public Text coreWordsText;
    public Text additionalWordsText;
    public GameObject additionalWordsLablelGO;

    public GameObject nextButton;

    private int levelFinishedCoin;

    private NextScene nextScene;

    private GameManager gm;
    private WorldModel cwm;

    private System.Text.StringBuilder stringBuilder;
    private PersianSupportForSilverlight.PersianMaker persianMaker;

    private int numberOfCoreWords;

    public GameObject coinPanel; //brightened area behind COIN PLUS.
    public GameObject xnButton;

    public Text coinPlusText;
    public GameObject logo;

    //Tapsell
    public static TapsellSDK.TapsellAd ad;
    /// <summary>
    /// Static, so an ad fetched here survives leaving the panel and is shared by all instances.
    /// isInFinishPanel tells the expiry callback whether to fetch again.
    /// </summary>
    public static bool available = false;
    bool isInFinishPanel;

    int coinPlus;
    int loops;

    private int xnNumber = 6;

    private enum NextScene
    {
        GamePanel = 0,
        PacksPanel = 1,
        LevelsPanel = 2,
        FinishPackScreen = 3
    }

    public void Init()
    {
        gm = GameManager.Instance;
        cwm = gm.CurrentWorldModel;

        stringBuilder = new StringBuilder();

        persianMaker = new PersianSupportForSilverlight.PersianMaker();
    }

    public void UpdateItems(string[] answerArray, int[] answerMapArray)
    {
        isInFinishPanel = true;

        // Each label piece is converted on its own and loses its first character, with the elapsed
        // time placed between the two pieces.
        timeText.text = persianMaker.ToPersian(" ثانیه").Substring(1) + wordSelector.GetTime() + persianMaker.ToPersian(" زمان : ").Substring(1);

        numberOfCoreWords = cwm.CurrentLevelModel.NumberOfCoreWords;

        // The builder is reused across calls, so it is emptied before each list.
        stringBuilder.Length = 0;

        // The first NumberOfCoreWords entries are core words. Both arrays must be at least that
        // long and share indices.
        for (int i = 0; i < numberOfCoreWords; i++)
        {
            // A map value of 0 marks a core word that was not found, and that word is wrapped in a
            // colour tag so it shows tinted.
            if (answerMapArray[i] == 0) stringBuilder.Append("<color=#FFC34466>");

            stringBuilder.Append(persianMaker.ToPersian(answerArray[i]).Substring(1));

            if (answerMapArray[i] == 0) stringBuilder.Append("</color>");

            if (i != numberOfCoreWords - 1) stringBuilder.Append("     ");
        }
        stringBuilder.AppendLine();
        coreWordsText.text = stringBuilder.ToString();

        bool additionalExists = false;
        stringBuilder.Length = 0;
        // Additional words appear only when found (map value 1); unfound ones are left out
        // entirely.
        for (int i = numberOfCoreWords; i < answerArray.Length; i++)
        {
            if (answerMapArray[i] == 1)
            {
                // The separator goes between found words only.
                if (additionalExists) stringBuilder.Append(" , ");
                additionalExists = true;
                stringBuilder.Append(persianMaker.ToPersian(answerArray[i]).Substring(1));
            }
        }
        stringBuilder.AppendLine();
        additionalWordsLablelGO.SetActive(additionalExists);
        additionalWordsText.text = stringBuilder.ToString();


        //calculate current progress

        int currentPack = cwm.CurrentPack ;

        // Only a level equal to the pack's GetLastLevelForPack value moves that value on and earns
        // coins. Replaying an earlier level takes the else branch.
        if (cwm.CurrentLevel == cwm.GetLastLevelForPack(currentPack))
        {

            {
                // For example, in a pack of 10 levels, finishing level 9 moves to the next pack at
                // level 0 and shows the pack-finished screen.
                if(cwm.CurrentLevel == cwm.PackNumberOfLevelsArray[currentPack]-1)//if it was the last level of a pack
                {
                    cwm.IncreaseLastLevelForPack(currentPack);    

                    cwm.CurrentPack++;
                    cwm.CurrentLevel = 0;
                    nextScene = NextScene.FinishPackScreen;
                }
                else
                {
                    if(cwm.CurrentLevel == 0 && cwm.CurrentPack == 0)//if it was the first level of the game
                    {
                        Amplitude.Instance.logEvent("FinishFirstLevelOfGame");
                    }
                    cwm.IncreaseLastLevelForPack(currentPack);    

                    cwm.CurrentLevel += 1;
                    
                    nextScene = NextScene.GamePanel;
                }



                coinPanel.SetActive(true);
                xnButton.SetActive(false);

                // The coins are credited now; a later rewarded ad only adds the extra multiples.
                levelFinishedCoin = gm.LevelFinishedCoin;
                gm.AddCoin(levelFinishedCoin);


                coinPlusText.transform.localScale = Vector2.zero;

                coinPlusText.text = "+" + levelFinishedCoin.ToString();
                coinPlusText.transform.DOScale(1, 0.5f);

                // The multiply button appears now if an ad is held, or otherwise when the request
                // delivers one.
                if (available)
                {
                    xnButton.SetActive(true);
                }
                else
                {
                    print("===> RequestAd");
                    RequestAd(GameManager.XN_ZONE_ID,false);
                }
            }
        }
        else
        {
            coinPanel.SetActive(false);

            // A replayed final level opens the packs list rather than the pack-finished screen.
            if (cwm.CurrentLevel == cwm.PackNumberOfLevelsArray[currentPack] - 1)
            {
                cwm.CurrentPack++;
                cwm.CurrentLevel = 0;
                nextScene = NextScene.PacksPanel;
            }
            else
            {
                cwm.CurrentLevel += 1;
                nextScene = NextScene.GamePanel;
            }
        }

    }

    public void ShowNextScene()
    {
        // Cleared here so that an ad expiring after the panel is left is not requested again.
        isInFinishPanel = false;
        if (nextScene == NextScene.GamePanel) screenManager.ShowNextLevelGamePanel();
        else if (nextScene == NextScene.PacksPanel) screenManager.ShowPacksFromFinishPanel();
        else if (nextScene == NextScene.FinishPackScreen)
        {
            screenManager.ShowFinishPackPanel();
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
            if (isInFinishPanel) {
               RequestAd(result.zoneId, true); 
            }
        });
    }

    public void ShowAd()
    {
        // Marked unavailable before showing, so the next UpdateItems requests a new ad.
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
                // Counting restarts from the base amount already shown on the label.
                coinPlus = levelFinishedCoin;
                // Example: 20 base coins add 100 more, making 120 total, animated in steps of 20,
                // so the label ends at the credited total.
                gm.AddCoin(levelFinishedCoin * (xnNumber-1));
                loops = xnNumber - 1;
                Sequence s = DOTween.Sequence();
                s.SetLoops( loops * 2, LoopType.Yoyo);
                s.Append(coinPlusText.transform.DOScale(1.1f, 0.07f));
                s.AppendCallback(delegate () { coinPlus += levelFinishedCoin; coinPlusText.text = "+" + coinPlus.ToString(); });
                gm.IncreaseTotalAdCount();
            }
        });
    }

    #endregion Tapsell
}
