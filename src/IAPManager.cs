/*
 * Singleton wrapper over UnityIAP. Init creates the instance, whose constructor initialises
 * UnityIAP, and BuyProduct requests a purchase by the item's product ID.
 */
using UnityEngine;


public class IAPManager
{
    static IAPManager mInstance;


    #region Public methods

    public static IAPManager pInstance
    {
        get
        {
            // Null until Init has been called.
            return mInstance;
        }
    }
    #endregion


    IAPManager()
    {
        UnityIAP.Init();
    }

    public static void Init()
    {
        mInstance = new IAPManager();
    }

    public void BuyProduct(Item item)
    {        
        UnityIAP.pInstance.BuyProductID(item._productID);
    }
}
