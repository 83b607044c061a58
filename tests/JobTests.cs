/*
 * Drives the game as separate player sessions. Each test builds its own GameRun with a new folder,
 * so it starts as a new player with 900 coins and 2 diamonds; it queues commands, plays them in
 * one process and reads the output of chosen shows by index. A show placed after an action prints
 * the screen that action left, while an index minus one reads what the action itself printed, such
 * as sound or market lines. The tests share nothing, so their order does not matter.
 */
using System.Linq;
using Xunit;
using static GameRun;

/// <summary>The jobs, each run from the example program as a player runs it.</summary>
public class JobTests
{
    [Fact]
    public void StartOpensTheHomeScreenWithTheFirstPacksCard()
    {
        var run = new GameRun();
        int show = run.Add("show");
        run.Play();

        // run.Start is what was printed before any command, where the analytics, ad and store
        // startup lines appear.
        Assert.Contains("Amplitude: AppOpen", run.Start);
        Assert.Contains("Tapsell: initialized", run.Start);
        Assert.Contains("onSoomlaStoreInitialized", run.Start);
        Assert.True(Has(run[show], "HomePanel"));
        Assert.True(Has(run[show], "Title: " + Shown("آغاز")));
    }

    [Fact]
    public void TabsShowTheirPanels()
    {
        var run = new GameRun();
        // Tab 1 is packs, 2 is options and 0 is home.
        int packs = run.Add("press ScreenManager.SetCurrentTab 1", "show");
        int options = run.Add("press ScreenManager.SetCurrentTab 2", "show");
        int home = run.Add("press ScreenManager.SetCurrentTab 0", "show");
        run.Play();

        Assert.True(Has(run[packs], "PacksPanel") && !Has(run[packs], "HomePanel"));
        Assert.True(Has(run[options], "OptionsPanel") && !Has(run[options], "PacksPanel"));
        Assert.True(Has(run[home], "HomePanel") && !Has(run[home], "OptionsPanel"));
    }

    [Fact]
    public void HomeCardOpensItsPacksLevels()
    {
        var run = new GameRun();
        int show = run.Add("tap " + HomeCard, "show");
        run.Play();

        // A tap on the home card opens the pack's level grid at its first page.
        Assert.True(Has(run[show], "LevelsPanel") && !Has(run[show], "HomePanel"));
        Assert.True(Has(run[show], "PageTitle: " + Shown("گام اول")));
    }

    [Fact]
    public void PackListShowsEveryPackWithProgressOrPrice()
    {
        var run = new GameRun();
        int show = run.Add("press ScreenManager.SetCurrentTab 1", "show");
        run.Play();

        Assert.True(Has(run[show], "Title: " + Shown("آغاز")));
        Assert.True(Has(run[show], "Title: " + Shown("پیشرفت")));
        Assert.True(Has(run[show], "Description: " + Shown("واژه های بیشتر")));
        // The free pack shows its level count and the paid pack its price of 4 diamonds, which the
        // unlock tests compare with the balance.
        Assert.True(Has(run[show], "Progress: Levels: 10"));
        Assert.True(Has(run[show], "Price: Diamonds: 4"));
    }

    [Fact]
    public void FreePackOpensItsLevelsAndLockedPackTheUnlockDialog()
    {
        var run = new GameRun();
        int free = run.Add("press ScreenManager.SetCurrentTab 1", "tap Canvas/HomeScreen/PacksPanel/PackList/0", "show");
        // The back key returns from the free pack's levels to the packs tab, so the locked pack
        // can be tapped next.
        int locked = run.Add("back", "tap Canvas/HomeScreen/PacksPanel/PackList/1", "show");
        run.Play();

        Assert.True(Has(run[free], "LevelsPanel") && !Has(run[free], "UnlockPackDialog"));
        Assert.True(Has(run[locked], "UnlockPackDialog") && !Has(run[locked], "LevelsPanel"));
    }

    [Fact]
    public void UnlockDialogWithTooFewDiamondsOffersTheShop()
    {
        var run = new GameRun();
        int dialog = run.Add("press ScreenManager.SetCurrentTab 1", "tap Canvas/HomeScreen/PacksPanel/PackList/1", "show");
        int hidden = run.Add("press UnlockPackDialog.HideDialog", "show");
        // The dialog is opened again after HideDialog, and then sends the player to the shop.
        int shop = run.Add("tap Canvas/HomeScreen/PacksPanel/PackList/1", "press UnlockPackDialog.GoToShopPanel", "show");
        run.Play();

        // A new player's 2 diamonds are below the price of 4, so the dialog shows its buy part and
        // not its unlock part.
        Assert.True(Has(run[dialog], "Diamond: 2") && Has(run[dialog], "BuyDiamondPanel") && !Has(run[dialog], "UnlockPanel"));
        Assert.False(Has(run[hidden], "UnlockPackDialog"));
        Assert.True(Has(run[shop], "ShopPanel") && !Has(run[shop], "UnlockPackDialog"));
    }

    [Fact]
    public void LevelGridStartsOpenLevelsOnlyAndGoesBack()
    {
        var run = new GameRun();
        // For a new player, level 1 is locked: the tap leaves the grid open, showing the number
        // and a lock, with no game panel.
        int grid = run.Add("tap " + HomeCard, "tap " + Levels + "1", "show");
        int button = run.Add("press ScreenManager.BackFromLevelsPanel", "show");
        // The back key and the back button both return home, because the grid was opened from the
        // home card.
        int key = run.Add("tap " + HomeCard, "back", "show");
        int level = run.Add("tap " + HomeCard, "tap " + Levels + "0", "show");
        run.Play();

        Assert.True(Has(run[grid], "Number: 1") && Has(run[grid], "Lock") && !Has(run[grid], "GamePanel"));
        Assert.True(Has(run[button], "HomePanel") && !Has(run[button], "LevelsPanel"));
        Assert.True(Has(run[key], "HomePanel") && !Has(run[key], "LevelsPanel"));
        Assert.True(Has(run[level], "GamePanel") && Has(run[level], "Title: 5" + Shown(" از ") + "1 - " + Shown("آغاز")));
    }

    [Fact]
    public void DraggingAColumnSpellsAnAnswerOrNot()
    {
        var run = new GameRun();
        int start = run.Add("tap " + HomeCard, "tap " + Levels + "0", "show");
        // Column 1 dragged by 187 spells a core answer; column 0 dragged by -187 then spells a
        // word that is not an answer.
        int correct = run.Add("drag " + Columns + "1 187", "show");
        int wrong = run.Add("drag " + Columns + "0 -187", "show");
        int back = run.Add("back", "show");
        run.Play();

        Assert.True(Has(run[start], "Timer: 01.5") && Has(run[start], "Progress: 0%"));
        // The sounds are printed by the drag commands, read at index minus one; progress rises
        // from 0% to 38% on the correct answer and stays at 38% on the wrong one.
        Assert.Contains("Audio: correctAnswer", run[correct - 1]);
        Assert.True(Has(run[correct], "UserAnswer: " + Shown("سال")) && Has(run[correct], "Progress: 38%") && Has(run[correct], "Timer: 04.5"));
        Assert.Contains("Audio: selectAnswer", run[wrong - 1]);
        Assert.True(Has(run[wrong], "UserAnswer: " + Shown("نال")) && Has(run[wrong], "Progress: 38%"));
        Assert.True(Has(run[back], "LevelsPanel") && !Has(run[back], "GamePanel"));
    }

    [Fact]
    public void HintsSellALetterOrTheWholeWord()
    {
        var run = new GameRun();
        // A letter hint costs 30 coins, 900 to 870, and reveals one letter; the whole word costs
        // 60 more, 870 to 810, and is scrolled to and played as a correct answer.
        int letter = run.Add("tap " + HomeCard, "tap " + Levels + "0", "press HintWord.ShowLetter", "show");
        int word = run.Add("press HintWord.ShowWord", "show");
        run.Play();

        Assert.True(Has(run[letter], "Coin: 870"));
        // Exactly one Text line under HintWord means that a single letter is revealed.
        Assert.Single(Under(run[letter], "HintWord"), l => l.StartsWith("Text: "));
        Assert.Contains("Scroll to word", run[word - 1]);
        Assert.Contains("Audio: correctAnswer", run[word - 1]);
        Assert.True(Has(run[word], "Coin: 810"));
    }

    [Fact]
    public void RewardedAdsInTheGameAndTheShopGiveCoins()
    {
        var run = new GameRun();
        // Each rewarded ad adds 25 coins: 900 to 925 in the game, then 925 to 950 in the shop
        // opened from the hint.
        int hint = run.Add("tap " + HomeCard, "tap " + Levels + "0", "press HintWord.ShowAd", "show");
        int shop = run.Add("press HintWord.ShowShopPanel", "press ShopPanel.ShowAd", "show");
        run.Play();

        Assert.True(Has(run[hint], "Coin: 925"));
        Assert.True(Has(run[shop], "Coin: 950"));
    }

    [Fact]
    public void ShopListsItsPacksAnswersUnpaidAndGoesBack()
    {
        var run = new GameRun();
        int shop = run.Add("press ScreenManager.ShowShopPanelInHomeScreen", "show");
        // Without the paid answer the market cancels the purchase, so the coins stay at 900.
        int buy = run.Add("tap Canvas/HomeScreen/ShopPanel/ShopItem0", "show");
        int home = run.Add("back", "show");
        // Opened from the game, the shop's back button returns to the game panel rather than home.
        int game = run.Add("tap " + HomeCard, "tap " + Levels + "0", "press HintWord.ShowShopPanel", "press ShopPanel.OnBackButtonPressed", "show");
        run.Play();

        Assert.True(Has(run[shop], "Coin: 900") && Has(run[shop], "Diamond: 2") && !Has(run[shop], "HomePanel"));
        Assert.True(Has(run[shop], "Title: 40000") && Has(run[shop], "Price: 30000") && Has(run[shop], "Title: 140"));
        Assert.Contains("onMarketPurchaseCancelled", run[buy - 1]);
        Assert.True(Has(run[buy], "Coin: 900"));
        Assert.True(Has(run[home], "HomePanel") && !Has(run[home], "ShopPanel"));
        Assert.True(Has(run[game], "GamePanel") && !Has(run[game], "ShopPanel"));
    }

    [Fact]
    public void HelpOpensFromHomeAndGameAndGoesBack()
    {
        var run = new GameRun();
        int help = run.Add("press ScreenManager.ShowHelpPanelInHomeScreen", "show");
        int home = run.Add("press ScreenManager.BackFromHelpPanel", "show");
        int gameHelp = run.Add("tap " + HomeCard, "tap " + Levels + "0", "press ScreenManager.ShowHelpPanelInGameScreen", "show");
        int game = run.Add("press ScreenManager.BackFromHelpPanel", "show");
        run.Play();

        Assert.True(Has(run[help], "HelpPanel") && !Has(run[help], "HomePanel"));
        Assert.True(Has(run[home], "HomePanel") && !Has(run[home], "HelpPanel"));
        Assert.True(Has(run[gameHelp], "HelpPanel") && !Has(run[gameHelp], "GamePanel"));
        Assert.True(Has(run[game], "GamePanel") && !Has(run[game], "HelpPanel"));
    }

    [Fact]
    public void ShareSendsTheScreenshot()
    {
        var run = new GameRun();
        // No show follows the share press, so run[share] is the press's own output: the screenshot
        // check and the intent.
        int share = run.Add("tap " + HomeCard, "tap " + Levels + "0", "press WordSelector.ShareScreenShot");
        run.Play();

        Assert.Contains("File exist : True", run[share]);
        Assert.Matches(@"startActivity: android.content.Intent .*setType\(image/\*\).*EXTRA_STREAM, android.net.Uri\(java.io.File\(\S+/MyImage.png\)", run[share]);
    }
}
