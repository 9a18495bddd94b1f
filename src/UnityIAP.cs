using UnityEngine;
using UnityEngine.Purchasing;

using System.Collections.Generic;


/// <summary>
/// Sells the coin and gem packs through the store. A pack is the COIN or GEM item whose productId
/// matches; a paid purchase adds that item's "count" param of coins or gems and saves.
/// </summary>
public class UnityIAP : IStoreListener
{
    private const string PACK_COUNT_PARAM = "count";

    private static UnityIAP mInstance;

    public static UnityIAP pInstance
    {
        get
        {
            return mInstance;
        }
    }


    /// <summary>
    /// Each call replaces the instance and registers it with the store again.
    /// </summary>
    public static void Init()
    {
        mInstance = new UnityIAP();

        Store.Initialize(mInstance);
    }

    public void BuyProductID(string productId)
    {
        AvDebug.Log("Buying product " + productId);

        // The answer comes back through OnPurchased or OnPurchaseFailed.
        Store.Purchase(productId);
    }

    public void OnPurchased(string productId)
    {
        Item pack = GetPack(Category.COIN, productId);
        if(pack != null)
        {
            InventoryManager.pInstance.AddCoins(GetPackCount(pack));
        }
        else
        {
            pack = GetPack(Category.GEM, productId);
            InventoryManager.pInstance.AddGems(GetPackCount(pack));
        }

        InventoryManager.pInstance.SaveData();

        AudioManager.pInstance.PlayCreditPurchaseSfx();

        Utilities.ShowNotificationDB(string.Empty, SuitSelectionStrings.PURCHASE_SUCCESSFUL);
    }

    public void OnPurchaseFailed(string productId, PurchaseFailureReason reason)
    {
        AvDebug.Log("Purchase of " + productId + " failed: " + reason);

        Utilities.ShowNotificationDB(string.Empty, SuitSelectionStrings.PURCHASE_FAILED);
    }

    private Item GetPack(Category category, string productId)
    {
        List<Item> packs = ItemData.GetItemsByCategory(category);

        return packs.Find(x => x._productID == productId);
    }

    private int GetPackCount(Item pack)
    {
        return int.Parse(ItemData.GetParam(pack._itemID, PACK_COUNT_PARAM));
    }
}
