/*
 * One entry in the trail list. Awake finds the child widgets, and Init binds an Item and the
 * owning menu, loads the thumbnail and calls Refresh. Refresh shows or hides the equip button and
 * the equipped marker from the inventory count and the player's equipped ID. Buy opens the
 * purchase UI. Equip plays a preview, stores this item as equipped and has the menu refresh every
 * entry.
 */
using UnityEngine;
using UnityEngine.UI;

//--------------------------------------------
// Item thumbnail selection class
//--------------------------------------------
public class TrailMenuItem : AvUI
{
    private Image mImgThumbnail;
    private Image mImgEquipped;

    private AvButton mBtnBuy;
    private AvButton mBtnEquip;
    private Text mTxtCost;

    private Item mItem;
    private JetpackTrailsMenu mTrailsMenu;

    //--------------------------------------------
    // Initialize item
    //--------------------------------------------
    protected override void Awake()
    {
        base.Awake();

        mImgThumbnail = FindWidget<Image>("ImgThumbnail");
        mImgEquipped = FindWidget<Image>("ImgEquipped");
        mBtnBuy = FindWidget<AvButton>("BtnBuy");
        mBtnEquip = FindWidget<AvButton>("BtnEquip");
    }

    /// <summary>
    /// Needs Awake to have run, since it uses the found widgets; a null item leaves the entry
    /// unbound and unchanged.
    /// </summary>
    public void Init(Item item, JetpackTrailsMenu menu)
    {
        if (item != null)
        {
            mItem = item;
            mTrailsMenu = menu;

            // The path is a Resources path; if no sprite is found there, the thumbnail is left
            // without a sprite.
            mImgThumbnail.sprite = Resources.Load<Sprite>(mItem._thumbnailPath);

            Refresh();
        }
    }

    public void Refresh()
    {
        int equippedItem = PlayerData.pInstance.GetEquippedJetpack();
        // An item counts as owned when its inventory count is above zero.
        bool hasItem = (InventoryManager.pInstance.GetCount(mItem._itemID) > 0);
        if (hasItem)
        {
            mBtnBuy.gameObject.SetActive(false);
            // For an owned item, exactly one of the equip button and the equipped marker is shown.
            bool isEquipped = (equippedItem == mItem._itemID);
            mBtnEquip.gameObject.SetActive(!isEquipped);
            mImgEquipped.gameObject.SetActive(isEquipped);
        }
        else
        {
            // An unowned item shows neither the equip button nor the equipped marker.
            mBtnEquip.gameObject.SetActive(false);
            mImgEquipped.gameObject.SetActive(false);
        }
    }

    //--------------------------------------------
    // Handle Click
    //--------------------------------------------
    protected override void OnClick(AvButton button)
    {
        base.OnClick(button);
        if (button == mBtnBuy)
        {
            SuitSelection.pInstance.ShowJetpackPurchaseUI(mItem);
        }
        else if (button == mBtnEquip)
        {
            // play an fx of equipping the item
            MainMenu.pInstance.PlayJetpackPreviewAnim(true, mItem._itemID, false);
            PlayerData.pInstance.SetEquippedJetpack(mItem._itemID);
            // Refreshing the whole menu rather than this entry lets the previously equipped entry
            // show its equip button again.
            mTrailsMenu.RefreshItems();
        }
    }
}
