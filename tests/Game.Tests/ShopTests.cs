using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The shop (J14): tabs, buying with the confirmation, upgrade levels, the info box, and the coin and gem packs
/// sold through the store stand-in (unpaid unless a test sets Store.Pays).
/// </summary>
public class ShopTests : GameRun
{
    // Rows share their widget names: the row that shows the item is picked by its place, as a finger on it would.
    private void TapRow(string itemName, string button)
    {
        ShopMenuItem[] rows = Shop.pInstance.GetComponentsInChildren<ShopMenuItem>();
        int row = System.Array.FindIndex(rows, r => r.GetComponentsInChildren<Text>().Any(t => t.name == "TxtItemName" && t.text == itemName));
        Assert.True(Engine.Tap(button, row + 1), itemName);
        Engine.Frame();
    }

    [Fact]
    public void J14_TabsListTheirItems_BuyingAsksFirst_UpgradesCountLevels_InfoShows_APackEndsUnpaid()
    {
        Boot();
        Inventory.AddCoins(1000);
        Tap("BtnShop");
        Assert.Contains("BtnTabUpgrades: button (disabled)", Screen());
        Assert.Contains("TxtItemName: \"Missile Rack\"", Screen());
        Assert.Contains("ImgUpgradeSlot3", Screen());

        // The last row is the Midas Touch upgrade; one level bought shows the next level's price.
        Tap("BtnBuy");
        Assert.Contains("TxtContent: \"Do you want to buy Midas Touch Upgrade for 800 Coin(s)?\"", Screen());
        Tap("BtnYes");
        Assert.Equal(200, Inventory.GetNumCoins());
        Assert.Equal(1, Inventory.GetCount(18));
        Assert.Contains("TxtTotalCoins: \"200\"", Screen());
        Tap("BtnOk");
        Assert.Contains("TxtItemName: \"Midas Touch Upgrade\"\n  ImgCurrencyType\n  TxtCost: \"2000\"", Screen());

        Tap("BtnInfo");
        Assert.Contains("[InfoBox]\n  TxtTitle: \"Midas Touch Upgrade\"\n  TxtDescription: \"Midas Touch lasts longer", Screen());
        Tap("BtnClose");
        Assert.DoesNotContain("[InfoBox]", Screen());

        // Packs have no info button and go to the store, which does not pay here.
        Tap("BtnTabCurrency");
        Assert.Contains("TxtItemName: \"Pile of Coins\"", Screen());
        Assert.DoesNotContain("BtnInfo", Screen());
        TapRow("Pile of Coins", "BtnBuy");
        Assert.Contains("TxtContent: \"Purchase failed!\"", Screen());
        Assert.Equal(200, Inventory.GetNumCoins());
        Assert.Contains("[Shop]", Screen());
        AssertNoExceptions();
    }

    [Fact]
    public void Store_APaidPackGrantsWhatItsItemSaysAndKeepsIt()
    {
        Boot();
        Tap("BtnShop");
        Tap("BtnTabCurrency");
        Store.Pays = true;
        TapRow("Pile of Coins", "BtnBuy");
        Assert.Contains("TxtContent: \"Purchase successful!\"", Screen());
        Tap("BtnOk");
        Tap("BtnBuy");
        Assert.Equal(5000, Inventory.GetNumCoins());
        Assert.Equal(1000, Inventory.GetNumGems());
        Assert.Contains("TxtTotalGems: \"1000\"", Screen());

        Boot();
        Assert.Equal(5000, Inventory.GetNumCoins());
        Assert.Equal(1000, Inventory.GetNumGems());
    }

    [Fact]
    public void Shop_NotEnoughCoinsOrNoOrBackLeaveEverythingAsItWas()
    {
        Boot();
        Inventory.AddCoins(799);
        Tap("BtnShop");
        Tap("BtnBuy");
        Assert.Contains("TxtContent: \"You do not have enough coins to make this purchase.\"", Screen());
        Assert.DoesNotContain("BtnYes", Screen());
        Tap("BtnOk");

        Inventory.AddCoins(1);
        Tap("BtnBuy");
        Tap("BtnNo");
        Tap("BtnBuy");
        Engine.PressKey(KeyCode.Escape);
        Engine.Frame();
        Assert.DoesNotContain("[AvDialogBox]", Screen());
        Assert.Contains("[Shop]", Screen());
        Assert.Equal(800, Inventory.GetNumCoins());
        Assert.Equal(0, Inventory.GetCount(18));
    }

    [Fact]
    public void Shop_AnUpgradeLevelCostsThePriceItsRowAndDialogShow()
    {
        Boot();
        Inventory.AddCoins(7800);
        Tap("BtnShop");
        Tap("BtnTabUpgrades");
        foreach (int price in new[] { 800, 2000, 5000 })
        {
            int coins = Inventory.GetNumCoins();
            Tap("BtnBuy");
            Assert.Contains("for " + price + " Coin(s)?", Screen());
            Tap("BtnYes");
            Tap("BtnOk");
            Assert.Equal(coins - price, Inventory.GetNumCoins());
        }
        Assert.Equal(3, Inventory.GetCount(18));
    }
}
