/*
 * Boots by hand, without Boot's dismissal of the first-launch screens, so the very first frame can
 * be read. It checks the loading screen with a non-empty tip, then, a second later, the menu in
 * the MENU state with the first suit equipped and its model under _SuitsParent.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class MenuTests : GameRun
{
    [Fact]
    public void J1_BootShowsTheLoadingScreenWithATipThenTheMenuWithTheEquippedSuit()
    {
        Engine.Reset();
        Engine.SaveFolder = mSaveFolder;
        Engine.Log = line => mLog.Add(line);
        Engine.LoadScene("Boot");
        Engine.Frame();
        // The pattern requires a non-empty TxtTip text before any later bracketed screen name.
        Assert.Matches("\\[LoadingScreen\\][^\\[]*TxtTip: \"[^\"]+\"", Screen());

        Engine.Seconds(1);
        Assert.NotNull(MainMenu.pInstance);
        Assert.Equal(GameState.MENU, GameManager.pInstance.pCurrentGameState);
        int suit = PlayerData.pInstance.GetEquippedSuit();
        Assert.Equal(ItemData.GetItemsByCategory(Category.SUIT)[0]._itemID, suit);
        Assert.StartsWith(Path.GetFileName(ItemData.GetItem(suit)._resPath), MainMenu.pInstance.pCurrentSuit.name);
        Assert.Equal("_SuitsParent", MainMenu.pInstance.pCurrentSuit.transform.parent.name);
        Assert.DoesNotContain("[LoadingScreen]", Screen());
        Assert.Contains("BtnStartGame: button", Screen());
        AssertNoExceptions();
    }
}
