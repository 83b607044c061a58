/*
 * Calls game parts directly in the test process, against the one scene that InProcess builds, and
 * checks their state and what they print. Each instance starts from a fresh GameManager on the
 * home tab. Objects created here are destroyed at the end, so later tests see the same scene.
 * Frames advances the engine loop so that the parts update before the checks.
 */
using Soomla.Store;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using static GameRun;
using static InProcess;

/// <summary>
/// The market's paid answer, which only a test may give, and the parts that no other script
/// calls, each called directly.
/// </summary>
public class PartTests
{
    private readonly GameManager gm = FreshGameManager();
    private readonly ScreenManager sm = Screens;

    [Fact]
    public void PaidPurchaseCreditsThePackThroughTheStoresEvents()
    {
        ShopPanel shop = sm.shopPanel;
        sm.ShowShopPanelInHomeScreen();
        Frames(1f);
        string output;
        // Only while this flag is set does the market answer paid; the finally resets it, so a
        // failing test still leaves the unpaid answer for the other tests.
        SoomlaStore.MarketAnswersPaid = true;
        try
        {
            output = Output(() =>
            {
                // Item 0 is 900 coins at a price of 1000; starting from 900 coins and 2 diamonds,
                // the two purchases bring the balances to 1800 and 12.
                shop.shopItemArray[0].OnPointerClick(new PointerEventData());
                shop.shopItemArray[6].OnPointerClick(new PointerEventData());
            });
        }
        finally
        {
            SoomlaStore.MarketAnswersPaid = false;
        }
        // Two seconds of frames let the store's events credit the balances and refresh the shop's
        // labels.
        Frames(2f);

        Assert.Equal(1800, gm.GetCoin());
        Assert.Equal(12, gm.GetDiamond());
        Assert.Equal("1800", shop.coinText.text);
        Assert.Equal("12", shop.diamondText.text);
        Assert.Contains("Amplitude: revenue kl900Coins x1 at 1000", output);
    }

    [Fact]
    public void AnswerContainerLaysOutAnswersAndRevealsOne()
    {
        AnswerContainer container = sm.wordSelector.answerContainer;
        // Five answers with index 2 revealed: the first is laid at x 405 and the last at x 0, and
        // their y positions mirror each other.
        container.Init(new[] { "باد", "سال", "نور", "بال", "بار" });
        container.ShowAnswer(2);

        Assert.Equal(5, container.transform.childCount);
        Transform first = container.transform.GetChild(0);
        Transform last = container.transform.GetChild(4);
        Assert.Equal(405f, first.localPosition.x, 2);
        Assert.Equal(-last.localPosition.y, first.localPosition.y, 2);
        Assert.Equal(0f, last.localPosition.x, 2);
        Assert.Equal(Shown("نور"), container.transform.GetChild(2).GetComponent<Answer>().answerText.text);
    }

    [Fact]
    public void SudokuTableMakesANineByNineGrid()
    {
        var table = new GameObject("SudokuTable").AddComponent<SudokuTable>();
        // The level grid's item prefab is reused as the cell prefab, set before any frame runs;
        // the 9 x 9 cells are 108 wide, from (475.2, 475.2) to x -475.2.
        table.numberItemPrefab = sm.levelGrid.levelItemPrefab;
        Frames(0.1f);

        Assert.Equal(81, table.transform.childCount);
        Assert.Equal(475.2f, table.transform.GetChild(0).localPosition.x, 2);
        Assert.Equal(475.2f, table.transform.GetChild(0).localPosition.y, 2);
        Assert.Equal(-475.2f, table.transform.GetChild(80).localPosition.x, 2);
        Assert.Equal(108f, ((RectTransform)table.transform.GetChild(80)).sizeDelta.x, 2);
        // Destroyed, so that the shared scene is left as it was.
        Object.Destroy(table.gameObject);
    }

    [Fact]
    public void TimerTextCountsUpUntilStopped()
    {
        GameObject timer = new GameObject("Timer");
        Text text = timer.AddComponent<Text>();
        TimerText timerText = timer.AddComponent<TimerText>();
        // One second of frames at 30 per second reads 01.0.
        Frames(1f);
        Assert.Equal("01.0", text.text);

        // After StopNow, further frames leave the timer's value unchanged.
        timerText.StopNow();
        float stopped = timerText.GetTimer();
        Frames(1f);
        Assert.Equal(stopped, timerText.GetTimer());
        Object.Destroy(timer);
    }

    [Fact]
    public void ShopItemInfoBuildsTheSameSkuAsTheStore()
    {
        // The sku is kl, then the amount, then Coins or Diamonds; the price plays no part in it.
        Assert.Equal("kl900Coins", new ShopItemInfo(ShopItemInfo.ShopItemType.Coin, 900, 1000).Sku);
        Assert.Equal("kl60Diamonds", new ShopItemInfo(ShopItemInfo.ShopItemType.Diamond, 60, 5000).Sku);
    }

    [Fact]
    public void AudioManagerPlaysEachSound()
    {
        AudioManager audio = gm.AudioManager;
        // Each play prints one Audio line, in the order of the calls.
        string output = Output(() =>
        {
            audio.PlayFinishLevelAudio();
            audio.PlayFinishPackAudio();
            audio.PlayCorrectAnswerAudio();
            audio.PlaySelectAnswerAudio();
            audio.PlayWrongAnswerAudio();
            audio.PlayWrongAnswer2Audio();
        });

        Assert.Equal("Audio: finishLevel|Audio: finishPack|Audio: correctAnswer|Audio: selectAnswer|Audio: wrongAnswer|Audio: wrongAnswer2|",
            output.Replace("\n", "|"));
    }

    [Fact]
    public void IsFirstTimeIsTrueOnlyAtTheFirstRead()
    {
        // For a fresh player, the first read is true and clears the flag, so the second read is
        // false.
        Assert.True(gm.IsFirstTime);
        Assert.False(gm.IsFirstTime);
    }
}
