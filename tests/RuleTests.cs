/*
 * Exercises the game's screens, level data, hints, finish flow, pack unlocking and shop on the
 * game objects that the tests drive in process. Each test reads the current world model through
 * the fresh game manager and the shared screen manager, calls the methods a player's taps would
 * call, and then checks colours, positions, texts, coin and diamond counts and active panels.
 * Frames is called with a span of seconds between an action and any check on something that moves,
 * fades or switches panels. Output captures what a call writes, so that logged messages can be
 * asserted.
 */
using TapsellSDK;
using UnityEngine;
using Xunit;
using static GameRun;
using static InProcess;

/// <summary>The rules, branches and error paths that the jobs rest on, run in the test process.</summary>
public class RuleTests
{
    /// <summary>
    /// xUnit builds a new instance of the class for each test, so every test starts from its own
    /// game manager.
    /// </summary>
    private readonly GameManager gm = FreshGameManager();
    private readonly ScreenManager sm = Screens;
    /// <summary>
    /// This is a property rather than a stored field, so each read follows whatever world model the
    /// game manager currently holds.
    /// </summary>
    private WorldModel Cwm => gm.CurrentWorldModel;

    [Fact]
    public void TabColoursItsImageAndMovesTheArrow()
    {
        // Tab 1 puts the arrow at x 0 and tab 2 at minus 0.3 of the screen width; with an
        // 800-pixel screen that is -240.
        sm.SetCurrentTab(1);
        Frames(0.5f);
        Assert.Equal(sm.tabColorSelected, sm.packsTab.color);
        Assert.Equal(sm.tabColorNormal, sm.homeTab.color);
        Assert.Equal(0f, sm.arrowTransform.localPosition.x, 2);

        sm.SetCurrentTab(2);
        Frames(0.5f);
        Assert.Equal(sm.tabColorSelected, sm.optionsTab.color);
        Assert.Equal(sm.tabColorNormal, sm.packsTab.color);
        Assert.Equal(-0.3f * Screen.width, sm.arrowTransform.localPosition.x, 2);

        sm.SetCurrentTab(3);
        Frames(0.5f);
        Assert.True(sm.optionsPanelGO.activeSelf);
        Assert.Equal(sm.tabColorSelected, sm.optionsTab.color);
    }

    [Fact]
    public void WorldModelReadsPacksAndLevelsWithAndWithoutExtraAnswers()
    {
        // Pack prices are 0 and 4: pack 0 is free, and pack 1 costs 4 diamonds, which the unlock
        // dialog test relies on.
        Assert.Equal(2, Cwm.NumberOfPacks);
        Assert.Equal(new[] { 0, 4 }, Cwm.PackPriceArray);
        Assert.Equal("گام دوم/گام سوم", Cwm.PackPageTitleArray[1]);

        Cwm.CurrentPack = 0;
        Cwm.CurrentLevel = 0;
        // The first level of pack 0 has seven answers, of which the first three are core words and
        // the last four are extras. The finish panel tests index into this order.
        Assert.Equal(new[] { "باد", "سال", "نور", "بال", "بار", "سار", "نود" }, Cwm.CurrentLevelModel.AnswerArray);
        Assert.Equal(3, Cwm.CurrentLevelModel.NumberOfCoreWords);
        Assert.Equal(new[] { "بسن", "او", "دلر" }, Cwm.CurrentLevelModel.LetterSelectorArray);

        Cwm.CurrentPack = 1;
        Cwm.CurrentLevel = 0;
        Assert.Equal(new[] { "کتاب", "دوست", "سرما" }, Cwm.CurrentLevelModel.AnswerArray);
        Assert.Equal(3, Cwm.CurrentLevelModel.NumberOfCoreWords);
    }

    [Fact]
    public void PackIsUnlockedOnlyWhenBothOfItsKeysSaySo()
    {
        // Setting only this raw key must not unlock the pack; UnlockPack has to set the second key
        // as well.
        PlayerPrefs.SetInt("T-unlockpack01", 1);
        Assert.False(Cwm.IsPackUnlocked(1));

        Cwm.UnlockPack(1);
        Assert.True(Cwm.IsPackUnlocked(1));
        // Pack 0 still reports locked here, even though the pack list opens it, because its price
        // is 0.
        Assert.False(Cwm.IsPackUnlocked(0));
    }

    [Fact]
    public void StartingRowNeverSpellsAnAnswer()
    {
        // Every column of pack 1's first level starts at its middle letter, and that row spells دوست.
        WordSelector ws = OpenLevel(1, 0);

        // The progress text stays at 0% because the starting row is not counted as a found word.
        Assert.NotEqual(Shown("دوست"), ws.userAnsewrText.text);
        Assert.Equal("0%", ws.progressText.text);
    }

    [Fact]
    public void RepeatedAnswerCountsOnce()
    {
        WordSelector ws = OpenLevel(0, 0);
        LetterSelector middle = ws.transform.GetChild(1).GetComponent<LetterSelector>();
        // Swiping the middle column up once spells one answer, which moves the progress text to
        // 38%.
        middle.SwipeUp(1);
        Assert.Equal("38%", ws.progressText.text);

        middle.SwipeDown(1);
        // Spelling the same answer a second time still plays the answer sound but leaves the
        // progress unchanged.
        string again = Output(() => middle.SwipeUp(1));

        Assert.Equal(Shown("سال"), ws.userAnsewrText.text);
        Assert.Contains("Audio: selectAnswer", again);
        Assert.Equal("38%", ws.progressText.text);
    }

    [Fact]
    public void HintPanelSlidesInAndOut()
    {
        HintWord hint = OpenLevel(0, 0).hintWord;
        float y = hint.hintPanel.transform.position.y;

        // Each call toggles the panel, so the panel goes to the mirrored y and then comes back.
        hint.ShowHideHintPanel();
        Frames(0.5f);
        Assert.Equal(-y, hint.hintPanel.transform.position.y, 1);

        hint.ShowHideHintPanel();
        Frames(0.5f);
        Assert.Equal(y, hint.hintPanel.transform.position.y, 1);
    }

    [Fact]
    public void HintWithTooFewCoinsChargesNothingAndBringsOutTheShop()
    {
        HintWord hint = OpenLevel(0, 0).hintWord;
        // With 50 coins a word hint is refused, so it costs more than 50. A letter hint takes 30
        // coins, leaving 20, and a second letter hint with only 20 coins is refused.
        gm.SetCoin(50);

        hint.ShowWord();
        Frames(0.5f);
        Assert.Equal(50, gm.GetCoin());
        // When a hint is refused, the shop button slides in to 0.85 of the screen width.
        Assert.Equal(0.85f * Screen.width, hint.showShopPanelButton.transform.position.x, 1);

        hint.ShowLetter();
        Assert.Equal(20, gm.GetCoin());
        hint.ShowLetter();
        Assert.Equal(20, gm.GetCoin());

        hint.ShowShopPanel();
        Frames(1f);
        Assert.True(sm.shopPanelGO.activeInHierarchy);
        Assert.False(sm.gamePanelGO.activeSelf);
        Assert.Equal("20", sm.shopPanel.coinText.text);
    }

    [Fact]
    public void HintAdThatExpiresWithNoneToFollowTakesItsButtonAway()
    {
        HintWord hint = OpenLevel(0, 0).hintWord;
        Assert.Equal(0.85f * Screen.width, hint.adButton.transform.position.x, 1);

        // NoAdAvailable is static, so the finally block clears it even if an exception is thrown,
        // keeping it from leaking into other tests.
        Tapsell.NoAdAvailable = true;
        try
        {
            Tapsell.ExpireAds();
            Frames(0.5f);
        }
        finally
        {
            Tapsell.NoAdAvailable = false;
        }
        // With no ad to follow, the button moves off screen to 1.15 of the width.
        Assert.Equal(1.15f * Screen.width, hint.adButton.transform.position.x, 1);
    }

    [Fact]
    public void FinishPanelPaysTheFirstTimeOnlyAndGoesOnThreeWays()
    {
        FinishPanel finish = sm.finishPanel;
        OpenLevel(0, 0);
        string[] answers = Cwm.CurrentLevelModel.AnswerArray;
        int[] found = { 1, 1, 1, 0, 0, 0, 0 };

        // The first finish of level 0 adds 5 coins to the starting 900. Replaying the level pays
        // nothing and hides the coin panel, yet it still advances to level 1.
        finish.UpdateItems(answers, found);
        Assert.Equal(905, gm.GetCoin());
        Assert.True(finish.coinPanel.activeSelf);
        finish.ShowNextScene();
        Frames(1f);
        Assert.Equal(1, Cwm.CurrentLevel);
        Assert.False(sm.finishPanelGO.activeSelf);
        Assert.StartsWith("5" + Shown(" از ") + "2 ", sm.wordSelector.titleText.text);

        Cwm.CurrentLevel = 0;
        finish.UpdateItems(answers, found);
        Assert.Equal(905, gm.GetCoin());
        Assert.False(finish.coinPanel.activeSelf);
        Assert.Equal(1, Cwm.CurrentLevel);

        // Three increments unlock up to level 4, the last level of pack 0, so finishing it opens
        // the pack-finished panel.
        for (int i = 1; i < 4; i++)
        {
            Cwm.IncreaseLastLevelForPack(0);
        }
        Cwm.CurrentLevel = 4;
        finish.UpdateItems(Cwm.CurrentLevelModel.AnswerArray, found);
        finish.ShowNextScene();
        Frames(1f);
        Assert.True(sm.finishPackPanelGO.activeSelf);
        Assert.Equal(4, gm.GetDiamond());
        Assert.True(sm.finishPackPanel.xnButton.activeSelf);

        Cwm.CurrentPack = 0;
        Cwm.CurrentLevel = 4;
        // Finishing that last level again returns to the packs panel and moves the current pack on
        // to 1.
        finish.UpdateItems(Cwm.CurrentLevelModel.AnswerArray, found);
        finish.ShowNextScene();
        Frames(1f);
        Assert.True(sm.packsPanelGO.activeSelf);
        Assert.False(sm.finishPanelGO.activeSelf);
        Assert.Equal(1, Cwm.CurrentPack);
    }

    [Fact]
    public void FinishPanelDimsMissedWordsAndSeparatesOnlyFoundExtras()
    {
        FinishPanel finish = sm.finishPanel;
        OpenLevel(0, 0);
        string[] answers = Cwm.CurrentLevelModel.AnswerArray;

        // Core word 1 is missed, so it is shown at reduced alpha. Among the extras (indices 3 to
        // 6), only 3 and 5 are found, so only those two are listed, joined by " , ".
        finish.UpdateItems(answers, new[] { 1, 0, 1, 1, 0, 1, 0 });
        Assert.Contains("<color=#FFC34466>" + Shown("سال") + "</color>", finish.coreWordsText.text);
        Assert.Equal(Shown("بال") + " , " + Shown("سار"), finish.additionalWordsText.text.TrimEnd('\n'));
        Assert.True(finish.additionalWordsLablelGO.activeSelf);

        finish.UpdateItems(answers, new[] { 1, 1, 1, 0, 0, 0, 0 });
        // When no extra word is found, the extras label is hidden.
        Assert.False(finish.additionalWordsLablelGO.activeSelf);
    }

    [Fact]
    public void PackListOpensFreeAndUnlockedPacksAndOffersToUnlockLockedOnes()
    {
        sm.SetCurrentTab(ScreenManager.Tab.PACKS);
        sm.packList.OnItemClick(0);
        Frames(1f);
        Assert.True(sm.levelsPanelGO.activeSelf);

        sm.SetCurrentTab(ScreenManager.Tab.PACKS);
        // Pack 1 is still locked, so clicking it opens the unlock dialog instead of the levels
        // panel.
        sm.packList.OnItemClick(1);
        Frames(1f);
        Assert.True(sm.unlockPackDialogGO.activeSelf);
        Assert.False(sm.levelsPanelGO.activeSelf);

        sm.HideUnlockPackDialog();
        Cwm.UnlockPack(1);
        sm.packList.OnItemClick(1);
        Frames(1f);
        Assert.True(sm.levelsPanelGO.activeSelf);
        Assert.False(sm.unlockPackDialogGO.activeSelf);
        // The list's height is 0.176 of the screen width per pack, which gives twice that for two
        // packs.
        Assert.Equal(2 * 0.176f * Screen.width, sm.packList.parentGameObject.GetComponent<RectTransform>().sizeDelta.y, 1);
    }

    [Fact]
    public void PageTurnedBackBeforeTheSlideEndsStaysShown()
    {
        LevelGrid grid = sm.levelGrid;
        Cwm.CurrentPack = 1;
        sm.ShowLevelsPanel();
        Frames(1f);

        string output = Output(() =>
        {
            // Turning back within 0.1 seconds must not throw, and it must leave the first page's
            // item shown while item 5 stays hidden.
            grid.OnNextPageButtonClicked();
            Frames(0.1f);
            grid.OnPrevPageButtonClicked();
            Frames(1f);
        });
        Assert.DoesNotContain("Exception", output);
        Assert.True(grid.transform.GetChild(0).gameObject.activeSelf);
        Assert.False(grid.transform.GetChild(5).gameObject.activeSelf);
    }

    [Fact]
    public void DiamondsEqualToThePriceAreEnoughToUnlock()
    {
        UnlockPackDialog dialog = sm.unlockPackDialog;
        Cwm.CurrentPack = 1;
        // Three diamonds are one short of the price of 4, so the dialog shows the buy panel. At
        // exactly 4 it shows the unlock panel, and unlocking spends all 4.
        gm.SetDiamond(3);
        dialog.UpdateItems();
        Assert.True(dialog.buyDiamondPanel.activeSelf);
        Assert.False(dialog.unlockPanel.activeSelf);

        gm.SetDiamond(4);
        dialog.UpdateItems();
        Assert.True(dialog.unlockPanel.activeSelf);
        Assert.False(dialog.buyDiamondPanel.activeSelf);

        dialog.UnlockPack();
        Assert.Equal(0, gm.GetDiamond());
        Assert.True(Cwm.IsPackUnlocked(1));
    }

    [Fact]
    public void ShopAddsOnlyAmountsThatItsStepsDivide()
    {
        ShopPanel shop = sm.shopPanel;
        sm.ShowShopPanelInHomeScreen();
        Frames(1f);

        // The amount must divide evenly by the step count. 25 over 10 steps is refused and logged,
        // while 30 over 10 adds 3 per step, taking 900 to 930.
        string refused = Output(() => shop.AddCoin(25, 10));
        Assert.Contains("ADD COIN - amount and loops are not true", refused);
        Assert.Equal(900, gm.GetCoin());

        shop.AddCoin(30, 10);
        Frames(2f);
        Assert.Equal(930, gm.GetCoin());
        Assert.Equal("930", shop.coinText.text);
    }
}
