/*
 * Rebuilds the shop list for a tab: it clears existing rows, gathers items from each category in
 * order, and creates one initialized row per item.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShopContentsMenu : AvUiMenu
{
	public void OnShopTabSelected(Category[] categories)
	{
		ClearItems();
		
		if(categories.Length == 0) {
			return;
		}
		
		List<Item> itemsToAdd = new List<Item>();
		foreach(var category in categories) {
			List<Item> items = ItemData.GetItemsByCategory(category);
			// Categories with no item list are skipped.
			if(items != null) {
				itemsToAdd.AddRange(items);
			}
		}
		
		foreach(var item in itemsToAdd) {
			GameObject menuItem = CreateMenuItem();
			ShopMenuItem shopMenuItem = menuItem.GetComponent<ShopMenuItem>();
			shopMenuItem.Init(item);
		}
	}

	public void ClearCurrentItems()
	{
		ClearItems();
	}
}
