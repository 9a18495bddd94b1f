using System.IO;
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using Xunit;

/// <summary>
/// Achievements and the leaderboard (J18) on the Google Play stand-in, which records what it is asked.
/// </summary>
public class AchievementTests : GameRun
{
    public AchievementTests()
    {
        // xUnit builds a new instance for each test, so this reset runs before every test.
        PlayGames.Reset();
    }

    private static int Asked(string request)
    {
        // Counts exact matches, so an achievement unlocked twice shows as 2 instead of passing
        // unnoticed.
        return PlayGames.Requests.Count(r => r == request);
    }

    private static EventTracker Tracker(string achievement)
    {
        // Looks the achievement up by its _name; the first match wins.
        return AchievementManager.pInstance._achievements.Find(a => a._name == achievement)._tracker;
    }

    // Buys the last upgrade row still for sale on the shop's upgrades tab (or the suit screen's ability upgrade),
    // three times: one upgrade to its max.
    private void BuyAnUpgradeToItsMax(string button = "BtnBuy")
    {
        // Each round is buy, confirm, acknowledge; three rounds give the count of 3 the tests
        // assert.
        for (int i = 0; i < 3; i++)
        {
            Tap(button);
            Tap("BtnYes");
            Tap("BtnOk");
        }
    }

    [Fact]
    public void J18_MenuButtonsReachTheServices_AnUpgradeBoughtToItsMaxUnlocksIGotThePowerOnce()
    {
        Boot();
        Tap("BtnAchievements");
        Tap("BtnLeaderboard");
        Assert.Equal(new[] { "sign in", "show achievements", "show leaderboard leaderboard_distance" }, PlayGames.Requests);

        // Coins for two upgrades of three purchases at 800, 2000 and 5000: 2 * 7800 = 15600.
        InventoryManager.pInstance.AddCoins(2 * (800 + 2000 + 5000));
        Tap("BtnShop");
        Tap("BtnTabUpgrades");
        BuyAnUpgradeToItsMax();
        Assert.Equal(3, InventoryManager.pInstance.GetCount(18));
        Assert.Equal(1, Asked("unlock CgkIach_i_got_the_power"));
        BuyAnUpgradeToItsMax();
        Assert.Equal(3, InventoryManager.pInstance.GetCount(17));
        // A second upgrade at its max leaves the count at 1, so the unlock is asked once per save.
        Assert.Equal(1, Asked("unlock CgkIach_i_got_the_power"));

        // On a new save, the suit screen's ability upgrade bought to its max unlocks it as well.
        Directory.Delete(mSaveFolder, true);
        // With the save folder deleted, this boot starts a new save.
        Boot();
        InventoryManager.pInstance.AddCoins(800 + 2000 + 5000);
        Tap("BtnSuitSelection");
        BuyAnUpgradeToItsMax("BtnUpgrade");
        Assert.Equal(3, InventoryManager.pInstance.GetCount(11));
        // The new save asks again, raising the total to 2.
        Assert.Equal(2, Asked("unlock CgkIach_i_got_the_power"));
        AssertNoExceptions();
    }

    [Fact]
    public void J18_ACollectTrackerCompletesAtItsCountOfCoinsAndUnlocks()
    {
        StartRun();
        // A run's coin groups alone fall short of 100, so the cheat panel adds a chest worth 60 in the suit's lane.
        OpenCheats();
        Engine.TypeText("60");
        Engine.Frame();
        Engine.ClickCaption("Spawn Coins");
        EventTracker coins = Tracker("CoinCollector");
        // Capped at 3000 frames, so a tracker that never completes fails the test instead of
        // hanging it.
        for (int i = 0; i < 3000 && !coins.IsEventComplete(); i++)
        {
            // Before each frame, the unlock has been asked exactly once if and only if the count
            // has reached 100.
            Assert.Equal(coins.GetSaveData()._completedCount >= 100, Asked("unlock CgkIach_coin_collector") == 1);
            Engine.Frame();
        }
        Assert.True(coins.IsEventComplete());
        Assert.Equal(1, Asked("unlock CgkIach_coin_collector"));
        AssertNoExceptions();
    }

    [Fact]
    public void J18_ATrackersProgressSurvivesANewBoot_TheBestDistanceGoesToTheLeaderboard()
    {
        StartRun();
        LevelManager level = GameManager.pInstance.pLevelManager;
        // At most 300 half-second steps, 150 seconds of play.
        for (int i = 0; i < 300 && !Screen().Contains("[ResultScreen]"); i++)
        {
            Engine.Seconds(0.5f);
        }
        Assert.Contains("[ResultScreen]", Screen());
        // Distance rounded to whole metres must match the tracker, the result text and the
        // submitted score.
        int travelled = Mathf.RoundToInt(level.pDistanceCovered);
        Assert.True(travelled > 0);
        Assert.Equal(travelled, Tracker("LongHaul").GetSaveData()._completedCount);
        Assert.Contains("TxtDistanceTravelledValue: \"" + travelled + " M\"", Screen());
        Assert.Equal(1, Asked("score " + travelled + " leaderboard_distance"));
        int deaths = Tracker("CrashAndBurn").GetSaveData()._completedCount;
        Assert.True(deaths > 0);

        Boot();
        Assert.Equal(travelled, Tracker("LongHaul").GetSaveData()._completedCount);
        Assert.Equal(deaths, Tracker("CrashAndBurn").GetSaveData()._completedCount);
    }

    [Fact]
    public void Achievements_AnUnlockedOneIsNotUnlockedAgainAfterANewBoot()
    {
        Boot();
        InventoryManager.pInstance.AddCoins(2 * (800 + 2000 + 5000));
        Tap("BtnShop");
        Tap("BtnTabUpgrades");
        BuyAnUpgradeToItsMax();
        Assert.Equal(1, Asked("unlock CgkIach_first_purchase"));

        // Same save: buying again must not repeat either unlock.
        Boot();
        Tap("BtnShop");
        Tap("BtnTabUpgrades");
        BuyAnUpgradeToItsMax();
        Assert.Equal(1, Asked("unlock CgkIach_i_got_the_power"));
        Assert.Equal(1, Asked("unlock CgkIach_first_purchase"));
    }
}
