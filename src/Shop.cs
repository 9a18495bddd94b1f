/*
 * Runs an in-game shop screen where tab buttons choose which item categories the contents menu
 * lists. Coin and gem packs go to IAPManager. Other items are checked against the player's coin or
 * gem balance, confirmed in a dialog, then paid for. The item being bought is held in mItemInCart
 * from PurchaseItem until the confirmation callback OnConfirmBuy, which deducts the price, saves
 * inventory, raises _onItemPurchased and refreshes the current tab. A static instance is set in
 * Awake and cleared in OnDestroy.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;

public class Shop : AvUI
{
    [Serializable]
    public class ShopTab
    {
        public AvButton _button;

        public Category[] _categories;
    }

    private const string PURCHASE_FAILED = "Purchase failed!";
    
    private const string INSUFFICIENT_COINS = "You do not have enough coins to make this purchase.";

    private const string INSUFFICIENT_GEMS = "You do not have enough gems to make this purchase.";

    /// <summary>
    /// ShowBuyConfirmation swaps each underscore-wrapped placeholder for the item name, its cost
    /// from GetCost, and a currency name.
    /// </summary>
    private const string BUY_CONFIRM_STRING_TEMPLATE = "Do you want to buy _ITEM_NAME_ for _COST_ _CURRENCY_TYPE_?";

    /// <summary>
    /// Raised with the item ID by OnConfirmBuy only, after a coin or gem purchase has been saved.
    /// </summary>
    public static event ShopDelegates.OnItemPurchased _onItemPurchased;

    public System.Collections.Generic.List<ShopTab> _shopTabs;

    public ShopContentsMenu _contentsMenu;

    public AvButton _defaultShopTab;

    /// <summary>
    /// OnConfirmBuy reselects this tab so the contents menu is rebuilt after a purchase.
    /// </summary>
    private ShopTab mCurrentTab;

    public static Shop pInstance
    {
        get { return mInstance; }
    }

    public InfoBoxUI _itemInfoUI;

    /// <summary>
    /// Set by PurchaseItem, cleared when the player can't afford the item and at the end of
    /// OnConfirmBuy.
    /// </summary>
    private Item mItemInCart;

    private static Shop mInstance = null;

    protected override void Awake()
    {
        base.Awake();

        mInstance = this;
    }

    protected override void Start()
    {
        base.Start();

        // Only the tab whose button matches _defaultShopTab is selected; if none matches, no tab
        // is shown at start.
        foreach (ShopTab shopTab in _shopTabs)
        {
            if (shopTab._button == _defaultShopTab)
            {
                SelectTab(shopTab);

                break;
            }
        }
    }

    protected override void OnDestroy()
    {
        mInstance = null;

        base.OnDestroy();
    }

    public bool IsIAPItem(Category category)
    {
        if(category == Category.COIN ||
           category == Category.GEM)
        {
            return true;
        }

        return false;
    }

    public override void Init(AvUiContainer container)
    {
        base.Init(container);
        
        _itemInfoUI.SetVisible(false,true);
        
        this.GetComponent<UiTransition>().Enter();
    }

    protected override void OnClick( AvButton button )
    {
        base.OnClick(button);
        
        foreach (ShopTab shopTab in _shopTabs)
        {
            if (shopTab._button == button)
            {
                // All tab buttons are re-enabled so that SelectTab can disable just the chosen
                // one.
                _shopTabs.ForEach(x => x._button.interactable = true);

                SelectTab(shopTab);

                break;
            }
        }
    }

    public void SelectTab(ShopTab tab)
    {
        mCurrentTab = tab;

        _contentsMenu.OnShopTabSelected(tab._categories);

        // The disabled button marks the active tab and stops it from being clicked again.
        tab._button.interactable = false;
    }

    public void PurchaseItem(Item item)
    {
        Category category = (Category)item._categoryID;
        
        if (IsIAPItem(category))
        {
            // The price of an IAP item is handled by IAPManager, so its _cost field is expected to
            // be zero.
            Debug.Assert(item._cost == 0, "IAP Item cost in the DB should be 0");

            if(item != null)
            {
                mItemInCart = item;

                IAPManager.pInstance.BuyProduct(item);
            }
        }
        else
        { 
            if(item != null)
            {
                mItemInCart = item;

                CurrencyType currencyType = (CurrencyType)item._currencyType;

                bool canAffordItem = false;

                // Any currency type other than COIN is checked against gems. For example, a
                // 50-coin item with 40 coins owned shows INSUFFICIENT_COINS and empties the cart.
                if(currencyType == CurrencyType.COIN)
                {
                    canAffordItem = (InventoryManager.pInstance.GetNumCoins() >= GetCost(item));
                }
                else
                {
                    canAffordItem = (InventoryManager.pInstance.GetNumGems() >= GetCost(item));
                }
                
                if(canAffordItem)
                {
                    ShowBuyConfirmation();
                }

                else
                {
                    string message = (currencyType == CurrencyType.COIN) ? INSUFFICIENT_COINS : INSUFFICIENT_GEMS;

                    Utilities.ShowNotificationDB(PURCHASE_FAILED, message);

                    mItemInCart = null;       
                }           
            }
        }     
    }

    public void ShowBuyConfirmation()
    {
        string message = BUY_CONFIRM_STRING_TEMPLATE;

        message = message.Replace("_ITEM_NAME_", mItemInCart._name);

        message = message.Replace("_COST_", GetCost(mItemInCart).ToString());

        CurrencyType currencyType = (CurrencyType)mItemInCart._currencyType;

        string currencyName = (currencyType == CurrencyType.COIN) ? "Coin(s)" : "Gem(s)";

        message = message.Replace("_CURRENCY_TYPE_", currencyName);

        // OnConfirmBuy runs only if the player confirms, and until then mItemInCart stays set.
        Utilities.ShowConfirmationDB(string.Empty,message,OnConfirmBuy);
    }

    /// <summary>
    /// An upgrade costs the price of the level about to be bought; anything else its item's cost.
    /// </summary>
    float GetCost(Item item)
    {
        float cost = item._cost;

        if((Category)item._categoryID == Category.MODIFIER_UPGRADE)
        {
            // The price comes from the item's next level. For example, owning 2 levels builds the
            // key "Upgrade3_Cost", and its value is parsed with int.Parse, which throws on a
            // non-integer string.
            int count = InventoryManager.pInstance.GetCount(item._itemID);

            int nextCount = count + 1;

            string param = "Upgrade#x#_Cost";

            string actualParam = param.Replace("#x#", nextCount.ToString());

            cost = int.Parse(ItemData.GetParam(item._itemID,actualParam));
        }

        return cost;
    }

    void OnConfirmBuy()
    {
        // The cost must be read before AddItem, because for upgrades GetCost depends on the
        // current count and would otherwise return the next level's price.
        int cost = (int)GetCost(mItemInCart);

        InventoryManager.pInstance.AddItem(mItemInCart._itemID);

        if(mItemInCart._currencyType == (int)CurrencyType.COIN)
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

        if(_onItemPurchased != null)
        {
            _onItemPurchased(mItemInCart._itemID);
        }

        // The count is read after AddItem, so reaching _maxCount means this purchase bought the
        // final level.
        if((Category)mItemInCart._categoryID == Category.MODIFIER_UPGRADE)
        {
            int count = InventoryManager.pInstance.GetCount(mItemInCart._itemID);

            if(count == mItemInCart._maxCount)
            {
                AchievementManager.pInstance.UnlockAchievement("IGotThePower");
            }
        }

        mItemInCart = null;

        Utilities.ShowNotificationDB(string.Empty,"Purchase successfull");

        SelectTab( mCurrentTab );
    }

    public void ShowInfo(Item item)
    {
        _itemInfoUI.Show(item._name,item._description);
    }

    protected override void OnBackButtonPressed()
    {
        // The first back press only hides an open info box, and a later press closes the shop and
        // resets the main menu buttons.
        if (_itemInfoUI.pIsVisible)
        {
            _itemInfoUI.SetVisible(false,true);
        }
        else
        {
            Close(false);
            
            MainMenu.pInstance.ResetButtons();
        }
    }
}
