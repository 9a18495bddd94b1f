using UnityEngine;

/// <summary>
/// Boots the game (data, store, Facebook, the menu scene), owns the game state and moves between
/// the menu and the level. Lives in the Boot scene and survives scene loads.
/// </summary>
public class GameManager : MonoBase
{
    private const string MENU_SCENE_NAME = "MainMenu";
    private const string LEVEL_SCENE_NAME = "Level";

    private static GameManager mInstance;

    private GameState mCurrentGameState = GameState.SPLASH;
    private GameState mPreviousGameState = GameState.SPLASH;

    public static GameManager pInstance
    {
        get
        {
            return mInstance;
        }
    }

    /// <summary>
    /// The level's LevelManager while a level is loaded (it sets and clears itself), else null.
    /// </summary>
    public LevelManager pLevelManager { get; set; }

    public GameState pCurrentGameState
    {
        get
        {
            return mCurrentGameState;
        }
    }

    /// <summary>
    /// The state before the last change: SPLASH on the first visit to the menu after boot.
    /// </summary>
    public GameState pPreviousGameState
    {
        get
        {
            return mPreviousGameState;
        }
    }


    // ======================================================================== //
    // Unity APIs.
    // ======================================================================== //
    private void Awake()
    {
        mInstance = this;
        DontDestroyOnLoad(gameObject);

        // Data first, so the other boot objects can read it from their Awake or Start.
        ItemData.Load();
        InventoryManager.Init();
        PlayerData.Init();

        IAPManager.Init();
        FBWrapper.Init();

        SceneMonitor._onSceneLoaded += Handle_onSceneLoaded;
        LevelManager._onLevelEnd += Handle_onLevelEnd;
    }

    private void Start()
    {
        // Every boot object is awake by now, UIManager included (the loading screen needs it).
        AvResourceLoader.LoadScene(MENU_SCENE_NAME);
    }

    private void OnDestroy()
    {
        SceneMonitor._onSceneLoaded -= Handle_onSceneLoaded;
        LevelManager._onLevelEnd -= Handle_onLevelEnd;

        if (mInstance == this)
        {
            mInstance = null;
        }
    }


    // ======================================================================== //
    // Public Methods.
    // ======================================================================== //
    public void StartGame()
    {
        // Missiles are per run: the player grants them again when the level starts.
        InventoryManager.pInstance.ResetMissiles();

        SetGameState(GameState.LOADING);
        AvResourceLoader.LoadScene(LEVEL_SCENE_NAME);
    }

    public void PauseGame()
    {
        SetGameState(GameState.PAUSED);
        Time.timeScale = 0.0f;
    }

    public void ResumeGame()
    {
        SetGameState(GameState.PLAYING);
        Time.timeScale = 1.0f;
    }

    /// <summary>
    /// Leaves the run for the menu; what the run earned is saved.
    /// </summary>
    public void QuitCurrentLevel()
    {
        Time.timeScale = 1.0f;
        InventoryManager.pInstance.SaveData();

        SetGameState(GameState.LOADING);
        AvResourceLoader.LoadScene(MENU_SCENE_NAME);
    }

    /// <summary>
    /// Starts the run over: the level is told, then its scene is loaded again.
    /// </summary>
    public void ResetCurrentLevel()
    {
        Time.timeScale = 1.0f;
        InventoryManager.pInstance.SaveData();

        pLevelManager.ResetLevel();
        StartGame();
    }

    /// <summary>
    /// Revives the player and goes on with the run, paying pNumGemsToContinue gems when useGems.
    /// </summary>
    public void ContinueGame(bool useGems)
    {
        if (useGems)
        {
            InventoryManager.pInstance.RemoveGems(pLevelManager.pNumGemsToContinue);
            InventoryManager.pInstance.SaveData();
        }

        pLevelManager.ContinueLevel();
    }

    /// <summary>
    /// The rewarded video's outcome: a shown video continues the run for free, else the run ends.
    /// </summary>
    public void RewardedAdCallback(bool shown)
    {
        if (shown)
        {
            ContinueGame(false);
        }
        else
        {
            UIManager.pInstance.ShowResultScreen();
        }
    }


    // ======================================================================== //
    // Private Methods.
    // ======================================================================== //
    private void SetGameState(GameState state)
    {
        mPreviousGameState = mCurrentGameState;
        mCurrentGameState = state;
    }

    private void Handle_onSceneLoaded(string sceneName)
    {
        if (sceneName == MENU_SCENE_NAME)
        {
            // The menu hides the loading screen itself, in MainMenu.Start.
            SetGameState(GameState.MENU);
        }
        else if (sceneName == LEVEL_SCENE_NAME)
        {
            SetGameState(GameState.PLAYING);
            LoadingScreen.Show(false);
        }
    }

    private void Handle_onLevelEnd()
    {
        SetGameState(GameState.COMPLETE);
    }
}
