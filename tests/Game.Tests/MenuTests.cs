using UnityEngine;
using Xunit;

public class MenuTests : GameRun
{
    [Fact]
    public void J1_BootReachesTheMenuWithTheEquippedSuit()
    {
        Boot();

        Assert.NotNull(MainMenu.pInstance);
        Assert.Equal(GameState.MENU, GameManager.pInstance.pCurrentGameState);
        Assert.Equal(PlayerData.pInstance.GetEquippedSuit(), ItemData.GetItemsByCategory(Category.SUIT)[0]._itemID);
        Assert.NotNull(MainMenu.pInstance.pCurrentSuit);
        Assert.DoesNotContain("[LoadingScreen]", Screen());
        Assert.Contains("BtnStartGame", Screen());
        Assert.DoesNotContain(mLog, l => l.StartsWith("[Exception]") || l.StartsWith("[Error]"));
    }
}
