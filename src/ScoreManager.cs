using UnityEngine;

/// <summary>
/// Keeps the best distance (saved). During a run the level's HighScoreIndicator shows once when the
/// distance passes the old best; at level end a better distance becomes the best and goes to the
/// leaderboard. Kept across scene loads.
/// </summary>
public class ScoreManager : MonoBase
{
    private const string BEST_DISTANCE_KEY = "BEST_DISTANCE";

    private float mBestDistance;
    private bool mIsNewHighScore;
    // The level whose run has shown the indicator; a restart loads a new level.
    private LevelManager mIndicatorShownIn;

    private static ScoreManager mInstance;
    public static ScoreManager pInstance
    {
        get { return mInstance; }
    }

    void Awake()
    {
        mInstance = this;
        DontDestroyOnLoad(gameObject);

        object value = GameSaveUtil.GetValue(BEST_DISTANCE_KEY);
        mBestDistance = (value != null) ? (float)value : 0;
    }

    void OnEnable()
    {
        LevelManager._onLevelEnd += Handle_onLevelEnd;
    }

    void OnDisable()
    {
        LevelManager._onLevelEnd -= Handle_onLevelEnd;
    }

    void Update()
    {
        // Until level end mBestDistance is the best before this run. With no best yet (0) there is
        // nothing to pass.
        LevelManager levelManager = GameManager.pInstance.pLevelManager;
        if (levelManager != null && levelManager != mIndicatorShownIn && levelManager.pIsPlaying
            && mBestDistance > 0 && levelManager.pDistanceCovered > mBestDistance)
        {
            mIndicatorShownIn = levelManager;
            HighScoreIndicator highScoreIndicator = FindObjectOfType<HighScoreIndicator>(true);
            if (highScoreIndicator != null)
            {
                highScoreIndicator.Show();
            }
        }
    }

    /// <summary>
    /// True when the last run that ended beat the best distance before it.
    /// </summary>
    public bool IsNewHighScore()
    {
        return mIsNewHighScore;
    }

    private void Handle_onLevelEnd()
    {
        float distance = GameManager.pInstance.pLevelManager.pDistanceCovered;
        mIsNewHighScore = distance > mBestDistance;
        if (mIsNewHighScore)
        {
            mBestDistance = distance;
            GameSaveUtil.SetValue(BEST_DISTANCE_KEY, mBestDistance);
            // Rounded as the result screen shows it.
            AvGameServices.ReportScore(Mathf.RoundToInt(distance));
        }
    }
}
