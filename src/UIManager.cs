using UnityEngine;

/// <summary>
/// Opens the game's screens through the UI container, each with the show type it needs: menu
/// panels replace one another over the main menu, the pause menu and dialogs are overlays, the
/// result screen replaces the revive screen. Lives in the Boot scene on the container's object,
/// which the container keeps across scene loads.
/// </summary>
public class UIManager : MonoBase
{
    public AvUiContainer _uiContainer;

    // Screen prefabs.
    public LoadingScreen _loadingScreen;
    public StoryScreen _storyScreen;
    public SettingsScreen _settingsScreen;
    public Shop _shop;
    public SuitSelection _suitSelection;
    public HelpScreen _helpScreen;
    public InfoScreen _infoScreen;
    public PauseMenu _pauseMenu;
    public ReviveScreen _reviveScreen;
    public ResultScreen _resultScreen;
    public SeasonalGift _seasonalGift;

    private static UIManager mInstance;

    // Open instances this class closes or waits on.
    private AvUI mLoadingScreen;
    private AvUI mStoryScreen;
    private AvUI mReviveScreen;
    private bool mShowGiftAfterStory;

    public static UIManager pInstance
    {
        get
        {
            return mInstance;
        }
    }


    // ======================================================================== //
    // Unity APIs.
    // ======================================================================== //
    private void Awake()
    {
        mInstance = this;

        StoryScreen._onStoryComicEnds += Handle_onStoryComicEnds;
    }

    private void OnDestroy()
    {
        StoryScreen._onStoryComicEnds -= Handle_onStoryComicEnds;

        if (mInstance == this)
        {
            mInstance = null;
        }
    }


    // ======================================================================== //
    // Public Methods.
    // ======================================================================== //
    /// <summary>
    /// Shown over everything while a scene loads; the loaded scene hides it. When the main menu
    /// hides it on the first launch, the story comic is shown.
    /// </summary>
    public void ShowLoadingScreen(bool show)
    {
        if (show)
        {
            mLoadingScreen = _uiContainer.ShowUI(_loadingScreen, UIShowType.OVERLAY);
            return;
        }

        if (mLoadingScreen != null)
        {
            mLoadingScreen.Close();
            mLoadingScreen = null;
        }

        if (GameManager.pInstance.pCurrentGameState == GameState.MENU && !PlayerData.pInstance.pFirstTimeLaunched && mStoryScreen == null)
        {
            mStoryScreen = _uiContainer.ShowUI(_storyScreen, UIShowType.OVERLAY);
        }
    }

    public void ShowSettings()
    {
        _uiContainer.ShowUI(_settingsScreen, UIShowType.CLOSE_ALL_UI);
    }

    public void ShowShop()
    {
        _uiContainer.ShowUI(_shop, UIShowType.CLOSE_ALL_UI);
    }

    public void ShowSuitSelection()
    {
        _uiContainer.ShowUI(_suitSelection, UIShowType.CLOSE_ALL_UI);
    }

    /// <summary>
    /// Replaces the settings screen; closing help shows settings again.
    /// </summary>
    public void ShowHelp()
    {
        _uiContainer.ShowUI(_helpScreen, UIShowType.CLOSE_PREVIOUS_UI);
    }

    public void ShowInfo()
    {
        _uiContainer.ShowUI(_infoScreen, UIShowType.CLOSE_PREVIOUS_UI);
    }

    /// <summary>
    /// Over the HUD; the caller pauses the game.
    /// </summary>
    public void ShowPauseMenu()
    {
        _uiContainer.ShowUI(_pauseMenu, UIShowType.OVERLAY);
    }

    /// <summary>
    /// The level asks for it when the player dies.
    /// </summary>
    public void ShowReviveScreen()
    {
        mReviveScreen = _uiContainer.ShowUI(_reviveScreen, UIShowType.OVERLAY);
    }

    /// <summary>
    /// Ends the level and shows the results in place of the revive screen.
    /// </summary>
    public void ShowResultScreen()
    {
        if (mReviveScreen != null)
        {
            mReviveScreen.Close();
            mReviveScreen = null;
        }

        GameManager.pInstance.pLevelManager.EndLevel();

        _uiContainer.ShowUI(_resultScreen, UIShowType.HIDE_ALL_UI);
    }

    /// <summary>
    /// While the story comic is open, the gift dialog waits for its end.
    /// </summary>
    public void ShowSeasonalGiftDialog()
    {
        if (mStoryScreen != null)
        {
            mShowGiftAfterStory = true;
            return;
        }

        _uiContainer.ShowUI(_seasonalGift, UIShowType.OVERLAY);
    }

    public void CloseAllUI()
    {
        _uiContainer.CloseAllUI();
    }


    // ======================================================================== //
    // Private Methods.
    // ======================================================================== //
    private void Handle_onStoryComicEnds()
    {
        mStoryScreen = null;

        if (mShowGiftAfterStory)
        {
            mShowGiftAfterStory = false;
            ShowSeasonalGiftDialog();
        }
    }
}
