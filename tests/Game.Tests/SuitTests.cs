/*
 * Each test boots to the main menu, taps buttons by name and asserts on the text that Screen()
 * dumps of the visible UI, while coins and gems come from Inventory and the equipped suit and
 * trail come from PlayerData. MainMenu's current suit is the one on display, which can differ from
 * the equipped one until Equip is tapped. Play then starts a run from the menu, and the tests
 * check that ThePlayer's suit carries what was equipped or upgraded.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// Suit selection (J15): browsing, buying and equipping suits, upgrading a suit's ability, and the jetpack trails
/// with their purchase dialog; what is equipped is what the next run wears.
/// </summary>
public class SuitTests : GameRun
{
    // The trail model at the first normal exhaust position of a suit.
    private static string TrailOn(MiningSuit suit)
    {
        // The trail model is the last child of the exhaust position, so its name, which ends in
        // "(Clone)", shows which trail the suit wears.
        Transform jet = suit._exhaustJets.Find(x => x._type == ExhaustType.NORMAL)._positions[0];
        return jet.GetChild(jet.childCount - 1).name;
    }

    [Fact]
    public void J15_BuyAndEquipASuitAndUpgradeItsAbility_TheNextRunWearsIt()
    {
        Boot();
        // 6000 coins cover the 5000 suit and the 800 upgrade: 6000 - 5000 leaves 1000, then 1000 -
        // 800 leaves 200.
        Inventory.AddCoins(6000);
        Tap("BtnSuitSelection");
        Assert.Contains("TxtSuitName: \"Chrono Suit\"", Screen());
        Assert.Contains("TxtSuitEquipped: \"Equipped\"", Screen());

        Tap("BtnNextSuit");
        Assert.Contains("TxtSuitName: \"Ghost Suit\"", Screen());
        Assert.Contains("TxtSuitCost: \"5000\"", Screen());
        Assert.Equal(202, MainMenu.pInstance.pCurrentSuit._id);
        Tap("BtnBuySuit");
        Assert.Contains("TxtContent: \"Do you want to buy Ghost Suit for 5000 Coin(s)?\"", Screen());
        Tap("BtnYes");
        Tap("BtnOk");
        Assert.Equal(1000, Inventory.GetNumCoins());
        Tap("BtnEquipSuit");
        Assert.Equal(202, PlayerData.pInstance.GetEquippedSuit());
        Assert.Contains("TxtSuitEquipped: \"Equipped\"", Screen());

        Assert.Contains("TxtAbilityName: \"Phase\"\n  TxtAbilityLevelLabel: \"Upgrades:\"\n  TxtAbilityLevel: \"0/3\"\n"
            + "  TxtUpgradeInfo: \"Increases duration by 1\"", Screen());
        Tap("BtnUpgrade");
        Assert.Contains("TxtContent: \"Do you want to upgrade Phase for 800 Coin(s)?\"", Screen());
        Tap("BtnYes");
        Tap("BtnOk");
        Assert.Contains("TxtAbilityLevel: \"1/3\"", Screen());
        Assert.Equal(200, Inventory.GetNumCoins());

        Tap("BtnBack");
        Assert.DoesNotContain("[SuitSelection]", Screen());
        Assert.Contains("BtnSuitSelection: button\n", Screen());
        Play();
        MiningSuit worn = ThePlayer.pCurrentSuit;
        Assert.Equal(202, worn._id);
        // This is the Phase ability's base 4 seconds plus one second from the single upgrade
        // level.
        Assert.Equal(4 + 1, worn._skill.pAbilityDuration);
        AssertNoExceptions();
    }

    [Fact]
    public void J15_BuyATrailFromItsPreviewAndEquipOne_TheNextRunWearsIt()
    {
        Boot();
        // This is exactly Golden Flame's 50 gem price, so the balance ends at 0.
        Inventory.AddGems(50);
        Tap("BtnSuitSelection");

        // The last trail's Buy opens its dialog, and the suit on show wears the trail meanwhile.
        Tap("BtnBuy");
        Assert.Contains("[JetpackPurchaseUI]\n  TxtTitle: \"Golden Flame\"", Screen());
        Assert.Contains("TxtCost: \"50\"", Screen());
        Assert.Equal("GoldFlame(Clone)", TrailOn(MainMenu.pInstance.pCurrentSuit));
        Tap("BtnBuy");
        Assert.Contains("TxtContent: \"Purchase successfull\"", Screen());
        Tap("BtnOk");
        Assert.Equal(0, Inventory.GetNumGems());
        // Buying a trail also equips it, so item 304 is equipped before any Equip tap.
        Assert.Equal(304, PlayerData.pInstance.GetEquippedJetpack());

        // Blue Flame's Equip is now the only one; then Golden Flame's.
        Tap("BtnEquip");
        // With 304 worn, the first Equip button belongs to Blue Flame, item 301.
        Assert.Equal(301, PlayerData.pInstance.GetEquippedJetpack());
        Assert.Equal("BlueFlame(Clone)", TrailOn(MainMenu.pInstance.pCurrentSuit));
        Tap("BtnEquip");
        Assert.Equal(304, PlayerData.pInstance.GetEquippedJetpack());

        Tap("BtnBack");
        Play();
        Assert.Equal("GoldFlame(Clone)", TrailOn(ThePlayer.pCurrentSuit));
        AssertNoExceptions();
    }

    [Fact]
    public void Suits_NotEnoughFundsOrNoLeaveEverythingAsItWas_GemSuitsCostGems()
    {
        Boot();
        Tap("BtnSuitSelection");
        Tap("BtnUpgrade");
        Assert.Contains("TxtContent: \"You do not have enough coins to make this purchase.\"", Screen());
        Tap("BtnOk");
        // The first Buy opens the trail's dialog, and the second tries the purchase with no gems.
        Tap("BtnBuy");
        Tap("BtnBuy");
        Assert.Contains("TxtContent: \"You do not have enough gems to make this purchase.\"", Screen());
        Tap("BtnOk");

        // Browsing back from the first suit wraps to the last, a gem suit.
        Inventory.AddGems(249);
        Tap("BtnPrevSuit");
        Assert.Contains("TxtSuitName: \"Midas Suit\"", Screen());
        Tap("BtnBuySuit");
        Assert.Contains("TxtContent: \"You do not have enough gems to make this purchase.\"", Screen());
        Tap("BtnOk");
        Inventory.AddGems(1);
        Tap("BtnBuySuit");
        Tap("BtnNo");
        // Declining the dialog grants nothing and leaves the gems, the equipped suit and the
        // equipped trail unchanged.
        Assert.Equal(0, Inventory.GetCount(208) + Inventory.GetCount(304) + Inventory.GetCount(11));
        Assert.Equal(250, Inventory.GetNumGems());
        Assert.DoesNotContain("[AbilityUpgrade]", Screen());
        Assert.Equal(201, PlayerData.pInstance.GetEquippedSuit());
        Assert.Equal(301, PlayerData.pInstance.GetEquippedJetpack());
        Assert.Contains("BtnBuySuit: button", Screen());

        Tap("BtnBuySuit");
        Tap("BtnYes");
        Assert.Equal(1, Inventory.GetCount(208));
        Assert.Equal(0, Inventory.GetNumGems());
    }

    [Fact]
    public void AbilityUpgrade_EachLevelCostsItsPrice_AndStopsAtTheMax()
    {
        Boot();
        // 800 + 2000 + 5000 = 7800 coins, the three level prices, so the balance must reach
        // exactly zero.
        Inventory.AddCoins(800 + 2000 + 5000);
        Tap("BtnSuitSelection");
        foreach (int price in new[] { 800, 2000, 5000 })
        {
            Assert.Contains("TxtUpgradeCost: \"" + price + "\"", Screen());
            Tap("BtnUpgrade");
            Tap("BtnYes");
            Tap("BtnOk");
        }
        Assert.Equal(0, Inventory.GetNumCoins());
        Assert.Contains("TxtAbilityLevel: \"3/3\"\n  TxtUpgradeInfo: \"Fully upgraded\"", Screen());
        // At 3/3 the upgrade button is no longer shown at all.
        Assert.DoesNotContain("BtnUpgrade", Screen());
    }
}
