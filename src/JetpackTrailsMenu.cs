using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds one menu entry per jetpack trail item; RefreshItems needs Init to have run first.
/// </summary>
public class JetpackTrailsMenu : AvUiMenu {

    List<TrailMenuItem> mMenuItems;


    public void Init() {
        // Creates a new list each call, so calling Init again adds duplicate entries to the menu.
        mMenuItems = new List<TrailMenuItem>();
        List<Item> items = ItemData.GetItemsByCategory(Category.JETPACK_TRAIL);

        foreach(Item item in items) {
            GameObject go = CreateMenuItem();
            TrailMenuItem shieldItem = go.GetComponent<TrailMenuItem>();
            shieldItem.Init(item, this);

            mMenuItems.Add(shieldItem);
        }

    }

    public void RefreshItems() {
        foreach(TrailMenuItem item in mMenuItems) {
            item.Refresh();
        }
    }
}
