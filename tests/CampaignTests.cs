/*
 * Plays one long game run in a single process and checks parts of its output from several tests.
 * The nested Campaign fixture first queues every command, keeping the index that Add or Spell
 * returns for each output a test needs, and then calls Play once. xUnit builds the fixture a
 * single time and hands it to each test through the constructor. A second run reuses the first
 * run's folder after that process has exited, so it starts from the saved progress. The order of
 * commands matters, because later steps rely on the coins, diamonds and unlocks that earlier steps
 * earned.
 */
using Xunit;
using static GameRun;

/// <summary>
/// One player's way through the free pack, into the paid one, and back to the game the next
/// day: the jobs that need a finished level or pack.
/// </summary>
public class CampaignTests : IClassFixture<CampaignTests.Campaign>
{
    public class Campaign
    {
        /// <summary>
        /// Each index names a command whose output a test reads through Run[index]; most of them
        /// point at a show placed right after an action.
        /// </summary>
        public readonly GameRun Run = new GameRun();
        /// <summary>
        /// Built only after Run has finished, so the saved data it starts from holds the whole
        /// campaign.
        /// </summary>
        public readonly GameRun NextStart;
        public readonly int FirstFinish, AfterAd, NextLevel, RateDialog, Rate, PackFinished, PackAd, PacksTab,
            UnlockDialog, Unlocked, NextPage, PrevPage, BackKey, Replayed, AfterReplay;

        public Campaign()
        {
            // The home card opens the free pack's level grid and the first cell opens level 0;
            // Spell then queues the drags that spell every core answer of that level.
            Run.Add("tap " + HomeCard, "tap " + Levels + "0");
            Run.Spell(0, 0);
            FirstFinish = Run.Add("show");
            // The finish panel's rewarded ad, after which CoinPlus reads +30 where it read +5 and
            // the XnButton is gone.
            AfterAd = Run.Add("press FinishPanel.ShowAd", "show");
            NextLevel = Run.Add("press FinishPanel.ShowNextScene", "show");
            // Levels 1 to 4 finish the rest of pack 0; the going-on press after level 4 is left to
            // PackFinished below, so that its output can be kept.
            for (int level = 1; level < 5; level++)
            {
                Run.Spell(0, level);
                // Going on from level index 2, the third level, opens the fourth, where the rating
                // dialog shows. Rate is the index of HideDialog, so Rate - 1 is the output of the
                // rate press.
                if (level == 2)
                {
                    RateDialog = Run.Add("press FinishPanel.ShowNextScene", "show");
                    Rate = Run.Add("press GameManager.Rate", "press RateDialog.HideDialog");
                }
                else if (level < 4)
                {
                    // Levels 1 and 3 just go on; nothing from them is checked.
                    Run.Add("press FinishPanel.ShowNextScene");
                }
            }
            // Going on after the pack's last level shows the pack finish panel with its diamonds
            // instead of a next level.
            PackFinished = Run.Add("press FinishPanel.ShowNextScene", "show");
            PackAd = Run.Add("press FinishPackPanel.ShowAd", "show");
            PacksTab = Run.Add("press ScreenManager.HideFinishPackPanel", "show");
            // Item 1 is the paid pack; with Diamond: 10 against a price of 4, the dialog offers
            // unlocking rather than buying diamonds.
            UnlockDialog = Run.Add("tap Canvas/HomeScreen/PacksPanel/PackList/1", "show");
            Unlocked = Run.Add("press UnlockPackDialog.UnlockPack", "show");
            NextPage = Run.Add("press LevelGrid.OnNextPageButtonClicked", "show");
            PrevPage = Run.Add("press LevelGrid.OnPrevPageButtonClicked", "show");
            // On a grid opened from the packs tab, the back key returns to the packs tab, not
            // home.
            BackKey = Run.Add("back", "show");
            // Level index 4 of the finished free pack is opened and solved again, to check that a
            // replay pays no coins and leads to the packs tab without the finish panel.
            Run.Add("tap Canvas/HomeScreen/PacksPanel/PackList/0", "tap " + Levels + "4");
            Run.Spell(0, 4);
            Replayed = Run.Add("show");
            AfterReplay = Run.Add("press FinishPanel.ShowNextScene", "show");
            Run.Play();

            // Same folder, new process: the second run reads what the first one saved. Its
            // commands at index 0 and 2 are the shows that the restart test reads.
            NextStart = new GameRun { Folder = Run.Folder };
            NextStart.Add("show", "press ScreenManager.SetCurrentTab 1", "show");
            NextStart.Play();
        }
    }

    private readonly Campaign c;

    public CampaignTests(Campaign campaign)
    {
        c = campaign;
    }

    [Fact]
    public void FinishingALevelShowsItsWordsPaysOnceAndGoesOn()
    {
        string finish = c.Run[c.FirstFinish];
        // Core words are joined by five spaces and extra words by " , ", each passed through Shown
        // so the text matches the label's shaping.
        Assert.True(Has(finish, "CoreWords: " + Shown("باد") + "     " + Shown("سال") + "     " + Shown("نور")));
        Assert.True(Has(finish, "AdditionalWords: " + Shown("بال") + " , " + Shown("نود")));
        // Only the shape of the time line is checked, not its value.
        Assert.Matches(@"Time: \S+ \d+ : \S+", finish);
        Assert.True(Has(finish, "CoinPlus: +5"));
        Assert.True(Has(c.Run[c.NextLevel], "Title: 5" + Shown(" از ") + "2 - " + Shown("آغاز")));

        Assert.False(Has(c.Run[c.Replayed], "CoinPanel"));
        // After the replay, going on lands on the packs panel and not on a finish panel.
        Assert.True(Has(c.Run[c.AfterReplay], "PacksPanel") && !Has(c.Run[c.AfterReplay], "FinishPanel"));
    }

    [Fact]
    public void FinishingThePackGivesDiamondsAndGoesToThePacks()
    {
        Assert.True(Has(c.Run[c.PackFinished], "FinishPackPanel") && Has(c.Run[c.PackFinished], "DiamondPlus: +2"));
        Assert.True(Has(c.Run[c.PacksTab], "PacksPanel") && !Has(c.Run[c.PacksTab], "FinishPackPanel"));
        Assert.True(Has(c.Run[c.PacksTab], "Progress: Done %: 100"));
    }

    [Fact]
    public void RewardedAdsMultiplyTheLevelsCoinsAndThePacksDiamonds()
    {
        Assert.True(Has(c.Run[c.FirstFinish], "XnButton"));
        // The XnButton offer is gone once it has been used.
        Assert.True(Has(c.Run[c.AfterAd], "CoinPlus: +30") && !Has(c.Run[c.AfterAd], "XnButton"));
        Assert.True(Has(c.Run[c.PackFinished], "XnButton"));
        Assert.True(Has(c.Run[c.PackAd], "DiamondPlus: +8"));
        // The diamond balance as read in the unlock dialog, after the pack reward and its ad.
        Assert.True(Has(c.Run[c.UnlockDialog], "Diamond: 10"));
    }

    [Fact]
    public void EnoughDiamondsUnlockThePaidPack()
    {
        Assert.True(Has(c.Run[c.UnlockDialog], "UnlockPanel") && !Has(c.Run[c.UnlockDialog], "BuyDiamondPanel"));
        Assert.True(Has(c.Run[c.Unlocked], "LevelsPanel") && Has(c.Run[c.Unlocked], "Title: " + Shown("پیشرفت")));
        Assert.False(Has(c.Run[c.Unlocked], "UnlockPackDialog"));
    }

    [Fact]
    public void LevelGridTurnsItsPages()
    {
        // The first page after unlocking has a next button and no previous one; the next page has
        // the reverse, so that page is the last.
        Assert.True(Has(c.Run[c.Unlocked], "PageTitle: " + Shown("گام دوم")) && Has(c.Run[c.Unlocked], "NextPage") && !Has(c.Run[c.Unlocked], "PrevPage"));
        Assert.True(Has(c.Run[c.NextPage], "PageTitle: " + Shown("گام سوم")) && Has(c.Run[c.NextPage], "PrevPage") && !Has(c.Run[c.NextPage], "NextPage"));
        Assert.True(Has(c.Run[c.PrevPage], "PageTitle: " + Shown("گام دوم")));
        // The back key from the grid returns to the packs panel it was opened from.
        Assert.True(Has(c.Run[c.BackKey], "PacksPanel") && !Has(c.Run[c.BackKey], "LevelsPanel"));
    }

    [Fact]
    public void RateDialogShowsOnTheFourthLevelAndRateOpensTheStore()
    {
        // RateDialog - 1 is the press that went on to the fourth level; the analytics line is
        // printed by that press, not by the show.
        Assert.Contains("Amplitude: ShowRateDialogInLevel", c.Run[c.RateDialog - 1]);
        Assert.True(Has(c.Run[c.RateDialog], "RateDialog"));
        // The rate press starts an Android intent with ACTION_EDIT and a store details URI; the
        // app id is matched loosely.
        Assert.Matches(@"startActivity: android.content.Intent setAction\(\S+ACTION_EDIT\) setData\(android.net.Uri\(bazaar://details\?id=\S+\)\)", c.Run[c.Rate - 1]);
    }

    [Fact]
    public void ProgressSurvivesARestart()
    {
        // NextStart[0] is the first show after the restart: home, with the free pack still 100
        // percent done.
        Assert.True(Has(c.NextStart[0], "HomePanel") && Has(c.NextStart[0], "Progress: Done %: 100"));
        string packs = c.NextStart[2];
        // Entries 7 to 11 of the lines under PackList are the paid pack's card: its title, its
        // description, empty Progress and Price labels, and the progress bar.
        Assert.Equal(new[] { "Title: " + Shown("پیشرفت"), "Description: " + Shown("واژه های بیشتر"), "Progress:", "Price:", "ProgressBar" },
            Under(packs, "PackList")[7..12]);
    }
}
