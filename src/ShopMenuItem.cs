/*
 * Fills one shop row from an Item: name, cost, thumbnail loaded from Resources, and a currency
 * icon picked by the item's currency type. Upgrade items also show three slot images filled to
 * match the owned count from InventoryManager, with the cost replaced by the next level's price
 * from ItemData. Buy and Info clicks pass the stored item to the Shop.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopMenuItem : AvUI
{
	public Sprite _emptySlotImage;
	public Sprite _upgradedSlotImage;

	public Sprite _coinSprite;
	public Sprite _gemSprite;
	public Sprite _dollarSprite;

	Text mTxtName;
	Text mTxtCost;
	Image mImgThumbnail;
	Image mImgCurrency;

	AvButton mBtnBuy;
	AvButton mBtnInfo;

	RectTransform mUpgradeRect;
	Image mImgUpgradeSlot1;
	Image mImgUpgradeSlot2;
	Image mImgUpgradeSlot3;

	Item mItem;

	protected override void Awake ()
	{
		base.Awake();
	
		mTxtName = FindWidget<Text>("TxtItemName");
		mTxtCost = FindWidget<Text>("TxtCost");
		mImgThumbnail = FindWidget<Image>("ImgItemThumbnail");
		mImgCurrency = FindWidget<Image>("ImgCurrencyType");
		mBtnBuy = FindWidget<AvButton>("BtnBuy");
		mBtnInfo = FindWidget<AvButton>("BtnInfo");
		mUpgradeRect = transform.FindChild("UpgradeInfoRect").GetComponent<RectTransform>();
		mImgUpgradeSlot1 = FindWidget<Image>("ImgUpgradeSlot1");
		mImgUpgradeSlot2 = FindWidget<Image>("ImgUpgradeSlot2");
		mImgUpgradeSlot3 = FindWidget<Image>("ImgUpgradeSlot3");

		// Hidden by default; Init turns it on only for modifier upgrades.
		mUpgradeRect.gameObject.SetActive(false);
	}

	public void Init(Item item)
	{
		if(item != null) {
			mItem = item;

			mTxtName.text = item._name;
			mTxtCost.text = item._cost.ToString();

			mImgThumbnail.sprite = Resources.Load<Sprite>(item._thumbnailPath);

			mBtnInfo.gameObject.SetActive(true);

			// A currency type outside these three leaves the currency icon unchanged.
			if(item._currencyType == (int)CurrencyType.COIN) {
				mImgCurrency.sprite = _coinSprite;
			}
			else if(item._currencyType == (int)CurrencyType.GEM) {
				mImgCurrency.sprite = _gemSprite;
			}
			else if(item._currencyType == (int)CurrencyType.DOLLAR) {
				mImgCurrency.sprite = _dollarSprite;

			}

			if(item._categoryID == (int)Category.MODIFIER_UPGRADE) {
				mUpgradeRect.gameObject.SetActive(true);

				// Upgrades have three upgrade slots; the owned count from the inventory is the
				// number already bought.
				int maxUpgrades = ItemData.POWERUP_MAX_UPGRADE_COUNT;

				int currentUpgrades = InventoryManager.pInstance.GetCount(item._itemID);

				// At the cap all slots show as upgraded and the buy button is hidden, so no
				// further purchase is offered.
				if(currentUpgrades == maxUpgrades) {
					mImgUpgradeSlot1.sprite = _upgradedSlotImage;
					mImgUpgradeSlot2.sprite = _upgradedSlotImage;
					mImgUpgradeSlot3.sprite = _upgradedSlotImage;

					mBtnBuy.gameObject.SetActive(false);
				}
				else {
					// The next level's cost comes from an item parameter keyed by level number;
					// for example, owning 1 upgrade builds the key "Upgrade2_Cost".
					int upgradeNum = currentUpgrades + 1;
					string upgradeStr = "Upgrade#x#_Cost";
					string upgradeNumStr = upgradeStr.Replace(
						"#x#", upgradeNum.ToString());

					int upgradeCost = int.Parse(ItemData.GetParam(item._itemID, upgradeNumStr));
					mTxtCost.text = upgradeCost.ToString();

					// Owned slots are filled from the left; with 0 owned, every slot keeps
					// whatever sprite it already has.
					if(currentUpgrades == 2) {
						mImgUpgradeSlot1.sprite = _upgradedSlotImage;
						mImgUpgradeSlot2.sprite = _upgradedSlotImage;
					}
					else if(currentUpgrades == 1) {
						mImgUpgradeSlot1.sprite = _upgradedSlotImage;
					}
				}
			}

			Category itemCategory = (Category)item._categoryID;
			// IAP items hide the info button that was switched on above.
			if (Shop.pInstance.IsIAPItem(itemCategory) && item != null) {
				mBtnInfo.gameObject.SetActive(false);
			}
		}
	}

	protected override void OnClick(AvButton button)
	{
		base.OnClick(button);

		if(button == mBtnBuy) {
			Shop.pInstance.PurchaseItem(mItem);
		} else if(button == mBtnInfo) {
			Shop.pInstance.ShowInfo(mItem);
		}
	}
}
