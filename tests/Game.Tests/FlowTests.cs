/*
 * Walks whole player journeys through the game on the test engine: first launch and the story,
 * pause and its buttons, death, revive and results, what a second Boot keeps from the save, and
 * the back key. The tests move the game with Tap on named widgets and with Engine.Seconds or
 * Frame, and read state from both the screen description and the game's singletons. Several tests
 * Boot a second time on the same save folder, which GameRun keeps for the whole test, to check
 * what was persisted. AssertNoExceptions at the end fails on any exception, error or assert line
 * logged during the test.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// The game's flow as a player meets it: first launch, pause, death and results, saved progress, the back key.
/// </summary>
public class FlowTests : GameRun
{
    /// <summary>Flies on until the obstacles have worn the health down and the revive screen shows.</summary>
    private void PlayUntilDeath()
    {
        // Half-second steps, up to 300 of them, give the run up to 150 seconds to end; the loop
        // stops as soon as the revive screen is drawn.
        for (int i = 0; i < 300 && !Screen().Contains("[ReviveScreen]"); i++)
        {
            Engine.Seconds(0.5f);
        }
        Assert.Contains("[ReviveScreen]", Screen());
        // The run stops playing while the revive screen waits for a choice.
        Assert.False(Level.pIsPlaying);
    }

    [Fact]
    public void J2_FirstLaunchShowsTheStoryThenTheGift_ASecondBootNoStory()
    {
        // Boot(false) skips the helper's dismissal of the story and the gift, so the first-launch
        // screens stay up for the test to step through.
        Boot(false);
        Assert.Contains("[StoryScreen]", Screen());
        Assert.Contains("ImgPage01", Screen());
        // The gift waits until the story is finished.
        Assert.DoesNotContain("[SeasonalGift]", Screen());

        Tap("BtnNext");
        Assert.Contains("ImgPage02", Screen());
        Assert.DoesNotContain("ImgPage01", Screen());

        Tap("BtnNext");
        Assert.DoesNotContain("[StoryScreen]", Screen());
        Assert.Contains("[SeasonalGift]", Screen());
        Tap("BtnClose");
        Assert.DoesNotContain("[SeasonalGift]", Screen());

        // The same save: no story; the gift is offered on each boot until it has been rewarded.
        Boot(false);
        Assert.DoesNotContain("[StoryScreen]", Screen());
        Assert.Contains("[SeasonalGift]", Screen());
        AssertNoExceptions();
    }

    [Fact]
    public void J12_PauseStopsTimeAndItsButtonsResumeRestartGoHomeAndFlipTheVolumes()
    {
        StartRun();

        Tap("BtnPause");
        Assert.Contains("[PauseMenu]", Screen());
        Assert.Equal(GameState.PAUSED, GameManager.pInstance.pCurrentGameState);
        // Time and distance are sampled on entering pause; after two seconds they must be
        // unchanged.
        float elapsed = Level.pElapsedTime;
        float distance = Level.pDistanceCovered;
        Engine.Seconds(2);
        Assert.Equal(elapsed, Level.pElapsedTime);
        Assert.Equal(distance, Level.pDistanceCovered);

        // Each sound button sets its volume to 0 and is swapped for its opposite, so On becomes
        // Off.
        Tap("BtnSoundOn");
        Assert.Equal(0f, PlayerData.pInstance.pSFXVolume);
        Assert.Contains("BtnSoundOff: button", Screen());
        Assert.DoesNotContain("BtnSoundOn: button", Screen());
        Tap("BtnMusicOn");
        Assert.Equal(0f, PlayerData.pInstance.pMusicVolume);
        // Tapping Off brings the music back to full volume, 1.
        Tap("BtnMusicOff");
        Assert.Equal(1f, PlayerData.pInstance.pMusicVolume);
        Assert.Contains("BtnMusicOn: button", Screen());

        Tap("BtnResume");
        // A second of play after Resume lets the elapsed time grow past the paused value.
        Engine.Seconds(1);
        Assert.DoesNotContain("[PauseMenu]", Screen());
        Assert.Equal(GameState.PLAYING, GameManager.pInstance.pCurrentGameState);
        Assert.True(Level.pElapsedTime > elapsed);

        // Restart builds a new LevelManager, so the old reference must no longer be the current
        // one.
        LevelManager firstRun = Level;
        Tap("BtnPause");
        Tap("BtnRestart");
        Engine.Seconds(1);
        Assert.NotSame(firstRun, Level);
        Assert.Equal(GameState.PLAYING, GameManager.pInstance.pCurrentGameState);
        Assert.DoesNotContain("[PauseMenu]", Screen());
        Assert.Contains("[HUD]", Screen());
        // The restarted run must be playing again after four more seconds.
        Engine.Seconds(4);
        Assert.True(Level.pIsPlaying);

        Tap("BtnPause");
        Tap("BtnHome");
        Engine.Seconds(1);
        Assert.Equal(GameState.MENU, GameManager.pInstance.pCurrentGameState);
        Assert.Contains("BtnStartGame: button", Screen());
        Assert.DoesNotContain("[HUD]", Screen());
        // Going home is not a boot, so the gift does not come back.
        Assert.DoesNotContain("[SeasonalGift]", Screen());
        AssertNoExceptions();
    }

    [Fact]
    public void J13_DeathOffersARevive_GemsAndVideoContinue_TimeoutShowsTheResults()
    {
        Boot();
        // EnterCommand opens the console, adds 7 gems and closes it again, all before the run
        // starts.
        EnterCommand("addgems 7");
        Play();

        PlayUntilDeath();
        Assert.Contains("TxtGemsOnHand: \"7\"", Screen());
        // The revive costs 5 gems, so with 7 on hand the gem button works and leaves 2.
        Assert.Contains("TxtRequiredGems: \"5\"", Screen());
        Tap("BtnUseGem");
        Assert.DoesNotContain("[ReviveScreen]", Screen());
        Assert.Equal(2, InventoryManager.pInstance.GetNumGems());
        Assert.True(Level.pIsPlaying);

        // Too few gems: the gem button is disabled and a tap on it changes nothing.
        PlayUntilDeath();
        Assert.Contains("BtnUseGem: button (disabled)", Screen());
        Tap("BtnUseGem");
        Assert.Contains("[ReviveScreen]", Screen());
        Assert.Equal(2, InventoryManager.pInstance.GetNumGems());
        // The video revive costs no gems.
        Tap("BtnWatchVideoAd");
        Assert.DoesNotContain("[ReviveScreen]", Screen());
        Assert.Equal(2, InventoryManager.pInstance.GetNumGems());
        Assert.True(Level.pIsPlaying);

        PlayUntilDeath();
        // On the third death no revive is taken, and after 6 seconds the revive screen gives way
        // to the results.
        Engine.Seconds(6);
        string results = Screen();
        Assert.DoesNotContain("[ReviveScreen]", results);
        // The distance is shown rounded to whole metres with an " M" suffix, for example 123.6
        // shows as "124 M".
        Assert.Contains("TxtDistanceTravelledValue: \"" + Level.pDistanceCovered.ToString("f0") + " M\"", results);
        Assert.Contains("TxtCoinsCollected: \"" + Level.pCoinsCollected + "\"", results);
        // The first run on this save is always a new best.
        Assert.Contains("ImgNewBest", results);
        Assert.Equal(GameState.COMPLETE, GameManager.pInstance.pCurrentGameState);
        int coins = InventoryManager.pInstance.GetNumCoins();
        Assert.True(coins > 0);

        Tap("BtnHome");
        Engine.Seconds(1);
        Assert.Equal(GameState.MENU, GameManager.pInstance.pCurrentGameState);
        Assert.Contains("BtnStartGame: button", Screen());

        // A fresh Boot on the same save folder must reload the coins and the 2 remaining gems.
        Boot();
        Assert.Equal(coins, InventoryManager.pInstance.GetNumCoins());
        Assert.Equal(2, InventoryManager.pInstance.GetNumGems());
        AssertNoExceptions();
    }

    [Fact]
    public void J21_ASecondBootKeepsMoneyItemsEquippedSuitAndTrailVolumesAndFlags()
    {
        Boot();
        // The money pays for the purchases tapped below.
        EnterCommand("addcoins 20000");
        EnterCommand("addgems 100");

        // A second suit bought and equipped; a trail bought in its purchase box (and so equipped); music off.
        foreach (string widget in new[] { "BtnSuitSelection", "BtnNextSuit", "BtnBuySuit", "BtnYes", "BtnOk", "BtnEquipSuit",
            "BtnBuy", "BtnBuy", "BtnOk", "BtnBack", "BtnSettings", "BtnMusicOn" })
        {
            Tap(widget);
        }

        int suit = PlayerData.pInstance.GetEquippedSuit();
        int trail = PlayerData.pInstance.GetEquippedJetpack();
        int coins = InventoryManager.pInstance.GetNumCoins();
        int gems = InventoryManager.pInstance.GetNumGems();
        // The first item of each category is the default, so ids that differ from it show that a
        // new suit and a new trail are equipped.
        Assert.NotEqual(ItemData.GetItemsByCategory(Category.SUIT)[0]._itemID, suit);
        Assert.NotEqual(ItemData.GetItemsByCategory(Category.JETPACK_TRAIL)[0]._itemID, trail);
        Assert.True(coins < 20000 && gems < 100);

        // Boot(false) leaves the first-launch screens alone, and the story must not show because
        // the save remembers it was seen.
        Boot(false);
        Assert.DoesNotContain("[StoryScreen]", Screen());
        Assert.Equal(coins, InventoryManager.pInstance.GetNumCoins());
        Assert.Equal(gems, InventoryManager.pInstance.GetNumGems());
        Assert.Equal(1, InventoryManager.pInstance.GetCount(suit));
        Assert.Equal(1, InventoryManager.pInstance.GetCount(trail));
        Assert.Equal(suit, PlayerData.pInstance.GetEquippedSuit());
        Assert.Equal(trail, PlayerData.pInstance.GetEquippedJetpack());
        // Only the music was turned off; the effects stay at full volume.
        Assert.Equal(0f, PlayerData.pInstance.pMusicVolume);
        Assert.Equal(1f, PlayerData.pInstance.pSFXVolume);
        // The menu's suit object is named after the file name of the equipped item's resource
        // path.
        Assert.StartsWith(Path.GetFileName(ItemData.GetItem(suit)._resPath), MainMenu.pInstance.pCurrentSuit.name);
        AssertNoExceptions();
    }

    [Fact]
    public void SavedData_AValueOfATypeTheGameNeverSavesIsRefused()
    {
        Boot();
        // The save layer accepts a System.Version value but throws when reading it back.
        GameSaveUtil.SetValue("SOME_KEY", new System.Version(1, 0));
        // xUnit's Throws demands the exact type, so the read must throw a plain System.Exception
        // and not a subclass.
        Assert.Throws<System.Exception>(() => GameSaveUtil.GetValue("SOME_KEY"));
    }

    [Fact]
    public void J22_BackClosesTheTopScreen_PausesARun_AsksToExitOnTheMenu()
    {
        Boot();

        Tap("BtnSettings");
        Assert.Contains("[SettingsScreen]", Screen());
        // Escape is the back key; on the settings screen it closes just that screen.
        Engine.PressKey(KeyCode.Escape);
        Engine.Frame();
        Assert.DoesNotContain("[SettingsScreen]", Screen());
        // The newline straight after "button" shows the settings button is drawn without a
        // "(disabled)" suffix.
        Assert.Contains("BtnSettings: button\n", Screen());

        // A dialog's No, and back on a dialog, close it without quitting.
        Engine.PressKey(KeyCode.Escape);
        Engine.Frame();
        Assert.Contains("Are you sure you want to exit", Screen());
        Tap("BtnNo");
        Assert.DoesNotContain("[AvDialogBox]", Screen());
        // One Escape opens the exit question again and the next closes it, without requesting a
        // quit.
        Engine.PressKey(KeyCode.Escape);
        Engine.Frame();
        Engine.PressKey(KeyCode.Escape);
        Engine.Frame();
        Assert.DoesNotContain("[AvDialogBox]", Screen());
        Assert.False(Engine.QuitRequested);

        // A notification's Ok closes it and leaves the shop open.
        Tap("BtnShop");
        // The first Buy in the shop raises a notification dialog with an Ok button.
        Tap("BtnBuy");
        Assert.Contains("BtnOk: button", Screen());
        Tap("BtnOk");
        Assert.DoesNotContain("[AvDialogBox]", Screen());
        Assert.Contains("[Shop]", Screen());
        // With the dialog gone, the back key closes the shop itself.
        Engine.PressKey(KeyCode.Escape);
        Engine.Frame();
        Assert.DoesNotContain("[Shop]", Screen());

        Play();
        // In a run the back key pauses, and pressing it again resumes.
        Engine.PressKey(KeyCode.Escape);
        Engine.Frame();
        Assert.Contains("[PauseMenu]", Screen());
        Assert.Equal(GameState.PAUSED, GameManager.pInstance.pCurrentGameState);
        Engine.PressKey(KeyCode.Escape);
        Engine.Frame();
        Assert.DoesNotContain("[PauseMenu]", Screen());
        Assert.Equal(GameState.PLAYING, GameManager.pInstance.pCurrentGameState);

        Tap("BtnPause");
        Tap("BtnHome");
        Engine.Seconds(1);
        // Back on the menu opens the exit question, and Yes there asks the engine to quit.
        Engine.PressKey(KeyCode.Escape);
        Engine.Frame();
        Tap("BtnYes");
        Assert.True(Engine.QuitRequested);
        AssertNoExceptions();
    }

    [Fact]
    public void Results_AVideoNotShownEndsTheRun_RestartRunsAfresh_AShorterRunShowsNoNewBest()
    {
        StartRun();
        PlayUntilDeath();
        // The first death is revived by video, so this run gets a second life.
        Tap("BtnWatchVideoAd");
        PlayUntilDeath();
        // The ads stand-in always plays the video to the end; this is its outcome when it could not be shown.
        GameManager.pInstance.RewardedAdCallback(false);
        // The callback with false ends the run without a revive; one frame later the results are
        // up.
        Engine.Frame();
        // This run's distance is the best to beat later.
        float best = Level.pDistanceCovered;
        Assert.DoesNotContain("[ReviveScreen]", Screen());
        Assert.Contains("ImgNewBest", Screen());
        Assert.Equal(GameState.COMPLETE, GameManager.pInstance.pCurrentGameState);

        // Restart from the results starts a fresh run, which is playing again 3.5 seconds later.
        Tap("BtnRestart");
        Engine.Seconds(1);
        Assert.Equal(GameState.PLAYING, GameManager.pInstance.pCurrentGameState);
        Assert.DoesNotContain("[ResultScreen]", Screen());
        Assert.Contains("[HUD]", Screen());
        Engine.Seconds(3.5f);
        Assert.True(Level.pIsPlaying);

        // One life against the first run's two.
        PlayUntilDeath();
        // After the 6-second revive timeout, the results show a shorter distance and no new-best
        // image.
        Engine.Seconds(6);
        Assert.True(Level.pDistanceCovered < best);
        Assert.Contains("[ResultScreen]", Screen());
        Assert.DoesNotContain("ImgNewBest", Screen());
        Tap("BtnHome");
        Engine.Seconds(1);
        AssertNoExceptions();
    }

    [Fact]
    public void QuittingARun_KeepsItsCoins_ButMissilesArePerRun_NeverCarriedOrSaved()
    {
        StartRun();
        // A run starts with missiles already in the inventory.
        int start = InventoryManager.pInstance.GetNumMissiles();
        Assert.True(start > 0);
        // Firing one lowers the HUD's count by one.
        Tap("BtnMissile");
        Assert.Contains("TxtMissileCount: \"" + (start - 1) + "\"", Screen());
        // Twenty seconds of flight collect coins that are kept when the run is quit.
        Engine.Seconds(20);

        Tap("BtnPause");
        Tap("BtnHome");
        Engine.Seconds(1);
        Play();
        // The next run starts with the full missile count again, not the lowered one.
        Assert.Contains("TxtMissileCount: \"" + start + "\"", Screen());
        int coins = InventoryManager.pInstance.GetNumCoins();
        Assert.True(coins > 0);
        Tap("BtnPause");
        Tap("BtnHome");
        Engine.Seconds(1);

        Boot();
        Assert.Equal(coins, InventoryManager.pInstance.GetNumCoins());
        // After a reboot the coins remain, but the missile count is zero because missiles are
        // never saved.
        Assert.Equal(0, InventoryManager.pInstance.GetNumMissiles());
        AssertNoExceptions();
    }

    [Fact]
    public void InventoryListeners_GetTheNewValueAndTheDelta_ACountNeverGoesBelowZero()
    {
        Boot();
        List<string> calls = new List<string>();
        // The listener receives the new total and the change, recorded as "total/change".
        InventoryManager.pInstance.AddListener(InventoryManager.GEMS_ITEM_ID, (newValue, delta) => calls.Add(newValue + "/" + delta));
        EnterCommand("addgems 7");
        // Removing 10 gems when only 7 are held stops at zero, so the change reported is -7, not
        // -10.
        InventoryManager.pInstance.RemoveGems(10);
        Engine.Frame();

        Assert.Equal(new[] { "7/7", "0/-7" }, calls);
        Assert.Contains("TxtTotalGems: \"0\"", Screen());
    }
}
