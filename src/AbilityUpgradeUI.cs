using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Panel of the suit selection screen showing the shown suit's ability and its next upgrade. The
/// owned count of the skill's upgrade item is the upgrade level; buying one more raises it.
/// </summary>
public class AbilityUpgradeUI : AvUI
{
    /// <summary>
    /// Raised after an upgrade is paid for, with the skill's upgrade item id.
    /// </summary>
    public static event OnAbilityUpgrade _onAbilityUpgrade;

    public Sprite _coinSprite;
    public Sprite _gemSprite;

    private Text mTxtAbilityName;
    private Text mTxtAbilityLevel;
    private Text mTxtUpgradeInfo;
    private Text mTxtUpgradeCost;
    private Image mImgUpgradeCurrency;
    private AvButton mBtnUpgrade;

    private Skill mSkill;
    private int mUpgradeCost;


    protected override void Awake()
    {
        base.Awake();

        mTxtAbilityName = FindWidget<Text>("TxtAbilityName");
        mTxtAbilityLevel = FindWidget<Text>("TxtAbilityLevel");
        mTxtUpgradeInfo = FindWidget<Text>("TxtUpgradeInfo");
        mTxtUpgradeCost = FindWidget<Text>("TxtUpgradeCost");
        mImgUpgradeCurrency = FindWidget<Image>("ImgUpgradeCurrency");
        mBtnUpgrade = FindWidget<AvButton>("BtnUpgrade");
    }

    /// <summary>
    /// Shows the panel for this skill (the skill of the suit on display).
    /// </summary>
    public void Show(Skill skill)
    {
        mSkill = skill;

        Refresh();

        SetVisible(true, true);
    }

    public void Refresh()
    {
        int upgradeItemID = mSkill._upgradeItemID;
        int level = Skill.GetCurrentUpgradeLevel(upgradeItemID);

        mTxtAbilityName.text = mSkill._name;
        mTxtAbilityLevel.text = level + "/" + ItemData.GetMaxCount(upgradeItemID);

        // -1 means fully upgraded.
        mUpgradeCost = Skill.GetNextUpgradeCost(upgradeItemID);
        bool canUpgrade = (mUpgradeCost != -1);

        mTxtUpgradeCost.gameObject.SetActive(canUpgrade);
        mImgUpgradeCurrency.gameObject.SetActive(canUpgrade);
        mBtnUpgrade.gameObject.SetActive(canUpgrade);

        if(!canUpgrade)
        {
            mTxtUpgradeInfo.text = SuitSelectionStrings.UPGRADES_COMPLETED;
            return;
        }

        // The next upgrade is the one after the owned count.
        SkillUpgrade upgrade = mSkill._upgrades[level];
        mTxtUpgradeInfo.text = GetUpgradeInfo(upgrade);
        mTxtUpgradeCost.text = mUpgradeCost.ToString();

        mImgUpgradeCurrency.sprite = (GetCurrencyType() == CurrencyType.COIN) ? _coinSprite : _gemSprite;
    }

    protected override void OnClick(AvButton button)
    {
        base.OnClick(button);

        if(button == mBtnUpgrade)
        {
            CurrencyType currencyType = GetCurrencyType();

            bool canAfford = false;
            if(currencyType == CurrencyType.COIN)
            {
                canAfford = (InventoryManager.pInstance.GetNumCoins() >= mUpgradeCost);
            }
            else
            {
                canAfford = (InventoryManager.pInstance.GetNumGems() >= mUpgradeCost);
            }

            if(canAfford)
            {
                string message = SuitSelectionStrings.UPGRADE_CONFIRM_STRING_TEMPLATE;
                message = message.Replace(SuitSelectionStrings.ITEM_NAME_PLACEHOLDER, mSkill._name);
                message = message.Replace(SuitSelectionStrings.COST_PLACEHOLDER, mUpgradeCost.ToString());
                message = message.Replace(SuitSelectionStrings.CURRENCY_TYPE_PLACEHOLDER,
                    (currencyType == CurrencyType.COIN) ? SuitSelectionStrings.CURRENCY_COINS : SuitSelectionStrings.CURRENCY_GEMS);

                Utilities.ShowConfirmationDB(string.Empty, message, OnConfirmUpgrade);
            }
            else
            {
                string message = (currencyType == CurrencyType.COIN) ? SuitSelectionStrings.INSUFFICIENT_COINS : SuitSelectionStrings.INSUFFICIENT_GEMS;
                Utilities.ShowNotificationDB(SuitSelectionStrings.PURCHASE_FAILED, message);
            }
        }
    }

    private void OnConfirmUpgrade()
    {
        int upgradeItemID = mSkill._upgradeItemID;

        // One more of the upgrade item is one more level.
        InventoryManager.pInstance.AddItem(upgradeItemID);

        if(GetCurrencyType() == CurrencyType.COIN)
        {
            InventoryManager.pInstance.RemoveCoins(mUpgradeCost);
            AudioManager.pInstance.PlayCoinPurchaseSfx();
        }
        else
        {
            InventoryManager.pInstance.RemoveGems(mUpgradeCost);
            AudioManager.pInstance.PlayCreditPurchaseSfx();
        }

        InventoryManager.pInstance.SaveData();

        if(_onAbilityUpgrade != null)
        {
            _onAbilityUpgrade(upgradeItemID);
        }

        Utilities.ShowNotificationDB(string.Empty, SuitSelectionStrings.PURCHASE_SUCCESSFUL);

        Refresh();
    }

    /// <summary>
    /// The upgrade item's currency; anything but coins counts as gems.
    /// </summary>
    private CurrencyType GetCurrencyType()
    {
        return (CurrencyType)ItemData.GetItem(mSkill._upgradeItemID)._currencyType;
    }

    private string GetUpgradeInfo(SkillUpgrade upgrade)
    {
        string info = string.Empty;
        switch(upgrade._type)
        {
            case SkillUpgradeType.DURATION:
                info = SuitSelectionStrings.UPGRADE_INFO_DURATION;
                break;

            case SkillUpgradeType.ENERGY_CONSUMPTION:
                info = SuitSelectionStrings.UPGRADE_INFO_ENERGY_USAGE;
                break;

            case SkillUpgradeType.COOLDOWN_REDUCTION:
                info = SuitSelectionStrings.UPGRADE_INFO_COOLDOWN;
                break;
        }

        // Reductions are stored as negative values; the text already says "reduces".
        return info.Replace(SuitSelectionStrings.VALUE_PLACEHOLDER, Mathf.Abs(upgrade._value).ToString());
    }
}
