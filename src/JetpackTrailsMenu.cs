/*
 * Builds one menu entry per jetpack-trail item from ItemData, initialising each with its item and
 * this menu. The entries are kept so RefreshItems can update every one.
 */
using System.Collections.Generic;
using UnityEngine;

public class JetpackTrailsMenu : AvUiMenu {

    List<TrailMenuItem> mMenuItems;


    public void Init() {
        mMenuItems = new List<TrailMenuItem>();
        List<Item> items = ItemData.GetItemsByCategory(Category.JETPACK_TRAIL);

        foreach(Item item in items) {
            GameObject go = CreateMenuItem();
            TrailMenuItem trailItem = go.GetComponent<TrailMenuItem>();
            trailItem.Init(item, this);

            mMenuItems.Add(trailItem);
        }

    }

    public void RefreshItems() {
        foreach(TrailMenuItem item in mMenuItems) {
            item.Refresh();
        }
    }
}
