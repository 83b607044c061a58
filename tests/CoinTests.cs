/*
 * Checks the coin and diamond balances of the GameManager running in the test process, with every
 * test starting from cleared PlayerPrefs; tampering is simulated by writing the stored keys
 * directly.
 */
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Coins and diamonds are kept three times, plainly and twice encoded.</summary>
public class CoinTests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so saved data is cleared and the home tab
    /// restored before each one.
    /// </summary>
    private readonly GameManager gm = InProcess.FreshGameManager();

    [Fact]
    public void NewPlayerHas900CoinsAnd2Diamonds()
    {
        Assert.Equal(900, gm.GetCoin());
        Assert.Equal(2, gm.GetDiamond());
    }

    [Fact]
    public void ChangedPlainCopyIsRepairedFromTheEncodedOnes()
    {
        gm.SetCoin(120);
        gm.SetDiamond(7);
        // Only the plain keys are overwritten, so the encoded copies still hold 120 and 7; the
        // getters return those and write them back.
        PlayerPrefs.SetInt("coin", 99999);
        PlayerPrefs.SetInt("diamond", 500);

        Assert.Equal(120, gm.GetCoin());
        Assert.Equal(120, PlayerPrefs.GetInt("coin"));
        Assert.Equal(7, gm.GetDiamond());
        Assert.Equal(7, PlayerPrefs.GetInt("diamond"));
    }

    [Fact]
    public void ChangedEncodedCopyZeroesTheBalance()
    {
        gm.SetCoin(120);
        gm.SetDiamond(7);
        // Overwriting the encoded keys instead makes the copies disagree, and the getters answer
        // that with zero.
        PlayerPrefs.SetInt("mkpcoin", 99999);
        PlayerPrefs.SetInt("bpdiamond", 500);

        Assert.Equal(0, gm.GetCoin());
        Assert.Equal(0, gm.GetDiamond());
    }
}
