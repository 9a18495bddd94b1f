using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// Suit selection screen. Steps through the suits on the main menu's suit preview, buys a suit with
/// coins or gems after a confirmation, equips an owned one, and holds the ability upgrade panel, the
/// jetpack trails menu and the trail purchase dialog.
/// </summary>
public class SuitSelection : AvUI
{
    /// <summary>
    /// Raised after a suit is paid for, with the suit's item id.
    /// </summary>
    public static event OnSuitPurchase _onSuitPurchase;

    public JetpackTrailsMenu _jetpackTrailsMenu;
    public JetpackPurchaseUI _jetpackPurchaseUI;
    public AbilityUpgradeUI _abilityUpgradeUI;

    public Sprite _coinSprite;
    public Sprite _gemSprite;

    private AvButton mBtnBack;
    private AvButton mBtnPrevSuit;
    private AvButton mBtnNextSuit;
    private AvButton mBtnBuySuit;
    private AvButton mBtnEquipSuit;

    private Text mTxtSuitName;
    private Text mTxtSuitDescription;
    private Text mTxtSuitCost;
    private Image mImgSuitCurrency;
    private Image mImgSuitEquipped;

    private List<Item> mSuits;
    private int mSuitIndex;
    private Item mItemInCart;

    private static SuitSelection mInstance;

    public static SuitSelection pInstance
    {
        get
        {
            return mInstance;
        }
    }

    protected override void Awake()
    {
        base.Awake();

        mInstance = this;

        mBtnBack = FindWidget<AvButton>("BtnBack");
        mBtnPrevSuit = FindWidget<AvButton>("BtnPrevSuit");
        mBtnNextSuit = FindWidget<AvButton>("BtnNextSuit");
        mBtnBuySuit = FindWidget<AvButton>("BtnBuySuit");
        mBtnEquipSuit = FindWidget<AvButton>("BtnEquipSuit");

        mTxtSuitName = FindWidget<Text>("TxtSuitName");
        mTxtSuitDescription = FindWidget<Text>("TxtSuitDescription");
        mTxtSuitCost = FindWidget<Text>("TxtSuitCost");
        mImgSuitCurrency = FindWidget<Image>("ImgSuitCurrency");
        mImgSuitEquipped = FindWidget<Image>("ImgSuitEquipped");
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        mInstance = null;
    }

    public override void Init(AvUiContainer container)
    {
        base.Init(container);

        // Runs once per screen instance; the menu adds one entry per trail.
        _jetpackTrailsMenu.Init();
        _jetpackTrailsMenu.SetVisible(true, true);

        _jetpackPurchaseUI.SetVisible(false, true);

        // Start on the equipped suit.
        mSuits = ItemData.GetItemsByCategory(Category.SUIT);
        int equippedSuit = PlayerData.pInstance.GetEquippedSuit();
        mSuitIndex = System.Math.Max(0, mSuits.FindIndex(x => x._itemID == equippedSuit));

        ShowSuit();
    }

    protected override void OnClick(AvButton button)
    {
        base.OnClick(button);

        if(button == mBtnBack)
        {
            CloseSuitSelection();
        }
        else if(button == mBtnPrevSuit)
        {
            mSuitIndex = (mSuitIndex + mSuits.Count - 1) % mSuits.Count;
            ShowSuit();
        }
        else if(button == mBtnNextSuit)
        {
            mSuitIndex = (mSuitIndex + 1) % mSuits.Count;
            ShowSuit();
        }
        else if(button == mBtnBuySuit)
        {
            PurchaseSuit(mSuits[mSuitIndex]);
        }
        else if(button == mBtnEquipSuit)
        {
            PlayerData.pInstance.SetEquippedSuit(mSuits[mSuitIndex]._itemID);
            RefreshSuit();
        }
    }

    /// <summary>
    /// Back closes the trail purchase dialog if it is open, otherwise the screen.
    /// </summary>
    protected override void OnBackButtonPressed()
    {
        if(_jetpackPurchaseUI.pIsVisible)
        {
            HideJetpackPurchaseUI();
        }
        else
        {
            CloseSuitSelection();
        }
    }

    public void ShowJetpackPurchaseUI(Item item)
    {
        _jetpackPurchaseUI.Show(item);

        // The suit on display wears the trail while the dialog is open.
        MainMenu.pInstance.PlayJetpackPreviewAnim(true, item._itemID);
    }

    public void HideJetpackPurchaseUI()
    {
        _jetpackPurchaseUI.SetVisible(false, true);

        MainMenu.pInstance.PlayJetpackPreviewAnim(false);
    }

    /// <summary>
    /// Puts the current suit on the menu's preview, where the robot checks it, and fills in its
    /// details.
    /// </summary>
    private void ShowSuit()
    {
        MainMenu.pInstance.CreateSuitPreview(mSuits[mSuitIndex]._itemID);
        MainMenu.pInstance.ShowRobotCheckSuitAnim();

        RefreshSuit();
    }

    private void RefreshSuit()
    {
        Item suit = mSuits[mSuitIndex];

        bool isEquipped = (PlayerData.pInstance.GetEquippedSuit() == suit._itemID);
        // The equipped suit counts as owned even without an inventory entry.
        bool isOwned = isEquipped || (InventoryManager.pInstance.GetCount(suit._itemID) > 0);

        mTxtSuitName.text = suit._name;
        mTxtSuitDescription.text = suit._description;
        mTxtSuitCost.text = suit._cost.ToString();
        mImgSuitCurrency.sprite = (suit._currencyType == (int)CurrencyType.COIN) ? _coinSprite : _gemSprite;

        mTxtSuitCost.gameObject.SetActive(!isOwned);
        mImgSuitCurrency.gameObject.SetActive(!isOwned);
        mBtnBuySuit.gameObject.SetActive(!isOwned);
        mBtnEquipSuit.gameObject.SetActive(isOwned && !isEquipped);
        mImgSuitEquipped.gameObject.SetActive(isEquipped);

        // Only an owned suit's ability can be upgraded.
        if(isOwned)
        {
            _abilityUpgradeUI.Show(MainMenu.pInstance.pCurrentSuit._skill);
        }
        else
        {
            _abilityUpgradeUI.SetVisible(false, true);
        }
    }

    private void PurchaseSuit(Item suit)
    {
        CurrencyType currencyType = (CurrencyType)suit._currencyType;

        // Any currency other than coins is paid in gems.
        bool canAfford = false;
        if(currencyType == CurrencyType.COIN)
        {
            canAfford = (InventoryManager.pInstance.GetNumCoins() >= suit._cost);
        }
        else
        {
            canAfford = (InventoryManager.pInstance.GetNumGems() >= suit._cost);
        }

        if(canAfford)
        {
            // Held until the confirmation dialog answers.
            mItemInCart = suit;

            string message = SuitSelectionStrings.BUY_CONFIRM_STRING_TEMPLATE;
            message = message.Replace(SuitSelectionStrings.ITEM_NAME_PLACEHOLDER, suit._name);
            message = message.Replace(SuitSelectionStrings.COST_PLACEHOLDER, suit._cost.ToString());
            message = message.Replace(SuitSelectionStrings.CURRENCY_TYPE_PLACEHOLDER,
                (currencyType == CurrencyType.COIN) ? SuitSelectionStrings.CURRENCY_COINS : SuitSelectionStrings.CURRENCY_GEMS);

            Utilities.ShowConfirmationDB(string.Empty, message, OnConfirmBuy);
        }
        else
        {
            string message = (currencyType == CurrencyType.COIN) ? SuitSelectionStrings.INSUFFICIENT_COINS : SuitSelectionStrings.INSUFFICIENT_GEMS;
            Utilities.ShowNotificationDB(SuitSelectionStrings.PURCHASE_FAILED, message);
        }
    }

    private void OnConfirmBuy()
    {
        InventoryManager.pInstance.AddItem(mItemInCart._itemID);

        if(mItemInCart._currencyType == (int)CurrencyType.COIN)
        {
            InventoryManager.pInstance.RemoveCoins((int)mItemInCart._cost);
            AudioManager.pInstance.PlayCoinPurchaseSfx();
        }
        else
        {
            InventoryManager.pInstance.RemoveGems((int)mItemInCart._cost);
            AudioManager.pInstance.PlayCreditPurchaseSfx();
        }

        InventoryManager.pInstance.SaveData();

        if(_onSuitPurchase != null)
        {
            _onSuitPurchase(mItemInCart._itemID);
        }

        mItemInCart = null;

        Utilities.ShowNotificationDB(string.Empty, SuitSelectionStrings.PURCHASE_SUCCESSFUL);

        RefreshSuit();
    }

    /// <summary>
    /// Back to the menu: the preview shows the equipped suit again and the menu's buttons are
    /// enabled.
    /// </summary>
    private void CloseSuitSelection()
    {
        Close(false);

        MainMenu.pInstance.CreateSuitPreview(PlayerData.pInstance.GetEquippedSuit());
        MainMenu.pInstance.ResetButtons();
    }
}
