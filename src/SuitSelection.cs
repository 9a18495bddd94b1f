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
            Item suit = mSuits[mSuitIndex];
            ConfirmPurchase(SuitSelectionStrings.BUY_CONFIRM_STRING_TEMPLATE, suit._name, suit._cost,
                (CurrencyType)suit._currencyType, () => OnConfirmBuy(suit));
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

    /// <summary>
    /// Asks to confirm paying cost for itemName (a SuitSelectionStrings template), or tells the
    /// player the currency is short; any currency other than coins is paid in gems. The ability
    /// upgrade panel buys through it too.
    /// </summary>
    public static void ConfirmPurchase(string template, string itemName, float cost, CurrencyType currencyType, DialogBoxCallback onConfirm)
    {
        bool isCoin = (currencyType == CurrencyType.COIN);
        int funds = isCoin ? InventoryManager.pInstance.GetNumCoins() : InventoryManager.pInstance.GetNumGems();

        if(funds >= cost)
        {
            string message = template.Replace(SuitSelectionStrings.ITEM_NAME_PLACEHOLDER, itemName);
            message = message.Replace(SuitSelectionStrings.COST_PLACEHOLDER, cost.ToString());
            message = message.Replace(SuitSelectionStrings.CURRENCY_TYPE_PLACEHOLDER,
                isCoin ? SuitSelectionStrings.CURRENCY_COINS : SuitSelectionStrings.CURRENCY_GEMS);

            Utilities.ShowConfirmationDB(string.Empty, message, onConfirm);
        }
        else
        {
            string message = isCoin ? SuitSelectionStrings.INSUFFICIENT_COINS : SuitSelectionStrings.INSUFFICIENT_GEMS;
            Utilities.ShowNotificationDB(SuitSelectionStrings.PURCHASE_FAILED, message);
        }
    }

    /// <summary>
    /// Adds one of the item, takes the cost in its currency (gems for any but coins) with the
    /// purchase sound, and saves.
    /// </summary>
    public static void Purchase(int itemID, int cost, CurrencyType currencyType)
    {
        InventoryManager.pInstance.AddItem(itemID);

        if(currencyType == CurrencyType.COIN)
        {
            InventoryManager.pInstance.RemoveCoins(cost);
            AudioManager.pInstance.PlayCoinPurchaseSfx();
        }
        else
        {
            InventoryManager.pInstance.RemoveGems(cost);
            AudioManager.pInstance.PlayCreditPurchaseSfx();
        }

        InventoryManager.pInstance.SaveData();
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

    private void OnConfirmBuy(Item suit)
    {
        Purchase(suit._itemID, (int)suit._cost, (CurrencyType)suit._currencyType);

        if(_onSuitPurchase != null)
        {
            _onSuitPurchase(suit._itemID);
        }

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
