/*
 * End-of-run screen that, in Start, reads distance and coins from the current LevelManager, shows
 * or hides the new-best images using ScoreManager, saves inventory and then raises the static
 * _onShowResultScreen event. Restart and home hand off to GameManager; restart closes with
 * showPrevious true while home and back close plainly.
 */
using UnityEngine;
using UnityEngine.UI;

public class ResultScreen : AvUI
{
    private const float REVIVE_SCREEN_TIME = 10.0f;

    private AvButton mBtnRestart = null;
    private AvButton mBtnHome = null;
    private AvButton mBtnFacebook = null;
    private AvButton mBtnTwitter = null;
    private AvButton mBtnGooglePlus = null;
    private Text mTxtDistanceTravelled = null;
    private Text mTxtCoinsCollected = null;
    private Image mImgNewHighScoreBgShine = null;
    private Image mImgNewHighScore = null;
    private LevelManager mLevelManager = null;
    private Player mPlayerController = null;

    /// <summary>
    /// Static, so subscribers hear about each result screen shown without holding a reference to an
    /// instance.
    /// </summary>
    public static event OnShowResultScreen _onShowResultScreen;

    protected override void Start()
    {
        base.Start();
        mBtnRestart  = FindWidget<AvButton>("BtnRestart");
        mBtnHome  = FindWidget<AvButton>("BtnHome");
        mTxtDistanceTravelled  = FindWidget<Text>("TxtDistanceTravelledValue");
        mImgNewHighScoreBgShine  = FindWidget<Image>("ImgNewBestBgShine");
        mImgNewHighScore  = FindWidget<Image>("ImgNewBest");
        mTxtCoinsCollected  = FindWidget<Text>("TxtCoinsCollected");

        mLevelManager = GameManager.pInstance.pLevelManager;
        mPlayerController = mLevelManager.pPlayerController;

        // The f0 format rounds to a whole number, so 123.6 becomes "124 M".
        mTxtDistanceTravelled.text = mLevelManager.pDistanceCovered.ToString("f0") + " M";
        mTxtCoinsCollected.text = mLevelManager.pCoinsCollected.ToString();
        if (ScoreManager.pInstance.IsNewHighScore())
        {
            mImgNewHighScore.gameObject.SetActive(true);
            mImgNewHighScoreBgShine.gameObject.SetActive(true);
        }
        else
        {
            mImgNewHighScore.gameObject.SetActive(false);
            mImgNewHighScoreBgShine.gameObject.SetActive(false);
        }

        // Inventory SaveData is called before the event fires, so listeners run after it.
        InventoryManager.pInstance.SaveData();
        if (_onShowResultScreen != null)
            _onShowResultScreen();
    }

    protected override void OnClick(AvButton button)
    {
        base.OnClick(button);

        if (button == mBtnRestart)
        {
            GameManager.pInstance.ResetCurrentLevel();
            // Passing true asks the base Close to show the previous UI, unlike the home and back
            // paths.
            Close(true);
        }
        else if (button == mBtnHome)
        {
            GameManager.pInstance.QuitCurrentLevel();
            Close();
        }
    }

    protected override void OnBackButtonPressed()
    {
        GameManager.pInstance.QuitCurrentLevel();
        Close();
    }
}
