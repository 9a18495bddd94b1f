/*
 * Timed offer to continue after a run ends: while visible, a progress bar drains over _reviveTime
 * seconds, and once it is empty the result screen is requested. The player can instead spend gems,
 * enabled only when the inventory holds at least the level's required count, or watch a rewarded
 * ad whose outcome goes to GameManager's callback.
 */
using UnityEngine;
using UnityEngine.UI;

public class ReviveScreen : AvUI
{
    /// <summary>
    /// Countdown length in seconds, set in the inspector; the fill ratio divides by it.
    /// </summary>
    public float _reviveTime = 0.0f;

    private AvButton mBtnUseGemToContinue = null;
    private AvButton mBtnWatchVideoAd = null;
    private Image mImgProgressBarFill = null;
    private Text mTxtGemsOnHand = null;
    private Text mTxtRequiredGemsToContinue = null;
    private float mElapsedDuration = 0.0f;

    protected override void Start()
    {
        base.Start();
        mImgProgressBarFill = FindWidget<Image>("ImgProgressBarFilled");
        mTxtGemsOnHand = FindWidget<Text>("TxtGemsOnHand");
        mBtnUseGemToContinue = FindWidget<AvButton>("BtnUseGem");
        mBtnWatchVideoAd = FindWidget<AvButton>("BtnWatchVideoAd");
        mTxtRequiredGemsToContinue = FindWidget<Text>("TxtRequiredGems");

        mTxtGemsOnHand.text = InventoryManager.pInstance.GetNumGems().ToString();
        mTxtRequiredGemsToContinue.text = GameManager.pInstance.pLevelManager.pNumGemsToContinue.ToString();

        // Exactly enough gems counts, so 3 owned with 3 required enables the button.
        if (InventoryManager.pInstance.GetNumGems() >= GameManager.pInstance.pLevelManager.pNumGemsToContinue)
        {
            mBtnUseGemToContinue.interactable = true;
        }
        else
        {
            mBtnUseGemToContinue.interactable = false;
        }
    }

    protected override void Update()
    {
        base.Update();
        if (pIsVisible)
        {
            mElapsedDuration += Time.deltaTime;
            // Fill is remaining time over total; with _reviveTime 5 and 2 seconds elapsed it is
            // 0.6, reaching 0 at 5 seconds.
            mImgProgressBarFill.fillAmount = (_reviveTime - mElapsedDuration) / _reviveTime;

            if (mImgProgressBarFill.fillAmount <= 0)
            {
                UIManager.pInstance.ShowResultScreen();
            }
        }
    }

    protected override void OnClick(AvButton button)
    {
        base.OnClick(button);

        if (button == mBtnUseGemToContinue)
        {
            GameManager.pInstance.ContinueGame(true);
            AudioManager.pInstance.PlayCreditPurchaseSfx();
            Close(true);
        }
        else if (button == mBtnWatchVideoAd)
        {
            AvGameServices.ShowRewardedAd(new RewardedAdResult(GameManager.pInstance.RewardedAdCallback));
            Close(true);
        }
    }
}
