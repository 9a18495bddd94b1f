/*
 * Declares the callback signature that receives a purchased item's integer ID.
 */
using UnityEngine;

public class ShopDelegates {
	public delegate void OnItemPurchased(int itemID);
}
