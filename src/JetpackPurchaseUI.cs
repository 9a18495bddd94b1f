/*
 * Purchase popup for a jetpack trail. Show fills the title, description, cost and a coin or gem
 * icon from the item. The buy button attempts the purchase and then hides the popup through
 * SuitSelection whether or not it succeeded. A successful purchase adds the item, deducts the
 * matching currency, plays a sound, saves the inventory, equips the trail, refreshes the trails
 * menu and raises _onJetpackPurchase with the item ID. An unaffordable one shows a failure notice
 * naming the currency.
 */
using UnityEngine;
using UnityEngine.UI;

public class JetpackPurchaseUI : AvUI {

    public Sprite _coinSprite;
    public Sprite _gemSprite;
    /// <summary>
    /// Static, so subscribers hear of purchases from any instance; it is raised only after the save
    /// and equip steps.
    /// </summary>
    public static event OnJetpackTrailPurchase _onJetpackPurchase;

    Text mTxtTitle;
    Text mTxtDescription;
    Text mTxtCost;
    AvButton mBtnClose;
    AvButton mBtnBuy;
    Image mImgCurrency;

    Item mItem;

    protected override void Awake () {
        base.Awake();

        mTxtTitle = FindWidget<Text>("TxtTitle");
        mTxtDescription = FindWidget<Text>("TxtDescription");
        mTxtCost = FindWidget<Text>("TxtCost");
        mBtnClose = FindWidget<AvButton>("BtnClose");
        mBtnBuy = FindWidget<AvButton>("BtnBuy");

        mImgCurrency = FindWidget<Image>("ImgCurrencyType");

    }

    protected override void OnClick (AvButton button) {
        base.OnClick(button);

        if(button == mBtnClose) {
            SuitSelection.pInstance.HideJetpackPurchaseUI();
        } else if(button == mBtnBuy) {

            PurchaseItem();
            SuitSelection.pInstance.HideJetpackPurchaseUI();
        }

    }

    public void Show(Item item) {
        mItem = item;

        mTxtTitle.text = mItem._name;
        mTxtDescription.text = mItem._description;
        mTxtCost.text = mItem._cost.ToString();

        // An item whose currency type is neither coin nor gem keeps the previously shown icon.
        if(mItem._currencyType == (int)CurrencyType.COIN) {
            mImgCurrency.sprite = _coinSprite;
        } else if(mItem._currencyType == (int)CurrencyType.GEM) {
            mImgCurrency.sprite = _gemSprite;
        }

        SetVisible(true, true);
    }

    void PurchaseItem() {

        CurrencyType currencyType = (CurrencyType)mItem._currencyType;

        bool canPurchase = false;
        if(currencyType == CurrencyType.COIN) {
            canPurchase = InventoryManager.pInstance.GetNumCoins() >= mItem._cost;

        } else {
            canPurchase = InventoryManager.pInstance.GetNumGems() >= mItem._cost;
        }

        if(canPurchase) {
            // The item is added before the currency is removed, and one SaveData call afterwards
            // persists both.
            InventoryManager.pInstance.AddItem(mItem._itemID);

            if(mItem._currencyType == (int)CurrencyType.COIN) {
                InventoryManager.pInstance.RemoveCoins((int)mItem._cost);
                AudioManager.pInstance.PlayCoinPurchaseSfx();
            } else {
                InventoryManager.pInstance.RemoveGems((int)mItem._cost);
                AudioManager.pInstance.PlayCreditPurchaseSfx();
            }

            InventoryManager.pInstance.SaveData();

            PlayerData.pInstance.SetEquippedJetpack(mItem._itemID);
            Utilities.ShowNotificationDB(string.Empty, "Purchase successfull", null);

            SuitSelection.pInstance._jetpackTrailsMenu.RefreshItems();

            if(_onJetpackPurchase != null) {
                _onJetpackPurchase(mItem._itemID);
            }
        } else {

            string msg = currencyType == CurrencyType.COIN ? "You do not have enough coins to make this purchase." :
                "You do not have enough gems to make this purchase.";
            Utilities.ShowNotificationDB("Purchase failed!", msg, null);
        }

    }


}
