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

    private void Refresh()
    {
        int upgradeItemID = mSkill._upgradeItemID;
        int level = Skill.GetCurrentUpgradeLevel(upgradeItemID);

        mTxtAbilityName.text = mSkill._name;
        mTxtAbilityLevel.text = level + "/" + ItemData.GetMaxCount(upgradeItemID);

        // -1 means fully upgraded.
        int cost = Skill.GetNextUpgradeCost(upgradeItemID);
        bool canUpgrade = (cost != -1);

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
        mTxtUpgradeCost.text = cost.ToString();

        mImgUpgradeCurrency.sprite = (GetCurrencyType() == CurrencyType.COIN) ? _coinSprite : _gemSprite;
    }

    protected override void OnClick(AvButton button)
    {
        base.OnClick(button);

        if(button == mBtnUpgrade)
        {
            // The button shows only while there is a next upgrade.
            int cost = Skill.GetNextUpgradeCost(mSkill._upgradeItemID);
            SuitSelection.ConfirmPurchase(SuitSelectionStrings.UPGRADE_CONFIRM_STRING_TEMPLATE, mSkill._name, cost,
                GetCurrencyType(), () => OnConfirmUpgrade(cost));
        }
    }

    private void OnConfirmUpgrade(int cost)
    {
        int upgradeItemID = mSkill._upgradeItemID;

        // One more of the upgrade item is one more level.
        SuitSelection.Purchase(upgradeItemID, cost, GetCurrencyType());

        // As in the shop, the upgrade that reaches the item's max count unlocks the achievement.
        if(Skill.GetCurrentUpgradeLevel(upgradeItemID) == ItemData.GetMaxCount(upgradeItemID))
        {
            AchievementManager.pInstance.UnlockAchievement("IGotThePower");
        }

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
