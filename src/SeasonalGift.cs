/*
 * Gift panel whose share button calls FBWrapper.ShareSeasonalGift with OnShareSuccess as the
 * callback. On a successful share it checks a saved flag and, only if it is not yet set, spawns a
 * SeasonalRewardDialog copy, grants fixed gems and coins, saves and closes; back closes all UI and
 * resets the main menu buttons.
 */
using UnityEngine;
using UnityEngine.UI;

public class SeasonalGift : AvUI
{
    public SeasonalRewardDialog _seasonalRewardDB = null;

    private AvButton mBtnFacebook = null;
    private AvButton mBtnClose = null;

    private const string SEASONAL_GIFT_REWARDED_KEY = "SEASONAL_GIFT_REWARDED";
    private const int SEASONAL_COIN_REWARD_COUNT = 2000;
    private const int SEASONAL_GEM_REWARD_COUNT = 100;

    protected override void Start()
    {
        base.Start();

        mBtnFacebook = FindWidget<AvButton>("BtnFacebook");
        mBtnClose = FindWidget<AvButton>("BtnClose");
    }

    protected override void Update()
    {
        base.Update();
    }

    protected override void OnClick(AvButton button)
    {
        base.OnClick(button);
        if (button == mBtnFacebook)
        {
            FBWrapper.ShareSeasonalGift(OnShareSuccess);
        }
        else if (button == mBtnClose)
        {
            Close();
        }
    }

    private void UpdateUI()
    {
    }

    private void OnShareSuccess(bool success)
    {
        if (success)
        {
            bool alreadyRewarded = false;
            // A missing key yields null here, which counts as not yet rewarded.
            object value = GameSaveUtil.GetValue(SEASONAL_GIFT_REWARDED_KEY);
            if (value != null)
            {
                alreadyRewarded = (bool)value;
            }

            if (!alreadyRewarded)
            {
                // A new copy is instantiated from the referenced dialog each time, and its Show
                // fills in the two counts.
                GameObject seasonalRewardObj = GameObject.Instantiate(_seasonalRewardDB.gameObject);
                SeasonalRewardDialog seasonalReward = seasonalRewardObj.GetComponent<SeasonalRewardDialog>();
                seasonalReward.Show(SEASONAL_GEM_REWARD_COUNT, SEASONAL_COIN_REWARD_COUNT);
                // The flag is set before the inventory is credited, so a repeated success callback
                // finds it true and grants nothing more.
                GameSaveUtil.SetValue(SEASONAL_GIFT_REWARDED_KEY, true);
                InventoryManager.pInstance.AddGems(SEASONAL_GEM_REWARD_COUNT);
                InventoryManager.pInstance.AddCoins(SEASONAL_COIN_REWARD_COUNT);
                InventoryManager.pInstance.SaveData();
                Close();
            }
        }
    }

    protected override void OnBackButtonPressed()
    {
        UIManager.pInstance.CloseAllUI();
        MainMenu.pInstance.ResetButtons();
    }
}
