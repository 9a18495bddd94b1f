using UnityEngine;
using System.Collections.Generic;

public class InventoryDelegates
{
    public delegate void OnItemCountUpdate(int newValue, int delta);
}

/// <summary>
/// Counts of what the player owns, per item id: coins, gems, missiles, bought items and upgrade
/// levels. Singleton in the style of IAPManager: pInstance stays null until Init runs.
/// Missiles are per run: they are never saved, and ResetMissiles clears them before a run.
/// </summary>
public class InventoryManager
{
    public const int COINS_ITEM_ID = 501;
    public const int GEMS_ITEM_ID = 502;
    public const int MISSILES_ITEM_ID = 104;

    private const string SAVE_KEY = "INVENTORY";

    static InventoryManager mInstance;

    private Dictionary<int, int> mItems;
    private Dictionary<int, InventoryDelegates.OnItemCountUpdate> mListeners;


    public static InventoryManager pInstance
    {
        get
        {
            return mInstance;
        }
    }


    InventoryManager()
    {
        mListeners = new Dictionary<int, InventoryDelegates.OnItemCountUpdate>();

        // The saved counts come back here; a first launch starts empty.
        mItems = GameSaveUtil.GetValue(SAVE_KEY) as Dictionary<int, int>;
        if (mItems == null)
        {
            mItems = new Dictionary<int, int>();
        }
    }

    /// <summary>
    /// Creates the instance and loads the saved counts. Run once at boot.
    /// </summary>
    public static void Init()
    {
        mInstance = new InventoryManager();
    }


    public int GetCount(int itemID)
    {
        int count = 0;
        mItems.TryGetValue(itemID, out count);
        return count;
    }

    /// <summary>
    /// Adds count of the item; with save set the inventory is saved at once.
    /// </summary>
    public void AddItem(int itemID, int count = 1, bool save = false)
    {
        SetCount(itemID, GetCount(itemID) + count);

        if (save)
        {
            SaveData();
        }
    }

    /// <summary>
    /// Removes up to count of the item (a count never goes below zero); with save set the
    /// inventory is saved at once.
    /// </summary>
    public void RemoveItem(int itemID, int count, bool save)
    {
        SetCount(itemID, Mathf.Max(0, GetCount(itemID) - count));

        if (save)
        {
            SaveData();
        }
    }

    public void AddCoins(int count)
    {
        AddItem(COINS_ITEM_ID, count);
    }

    public void RemoveCoins(int count)
    {
        RemoveItem(COINS_ITEM_ID, count, false);
    }

    public void AddGems(int count)
    {
        AddItem(GEMS_ITEM_ID, count);
    }

    public void RemoveGems(int count)
    {
        RemoveItem(GEMS_ITEM_ID, count, false);
    }

    public int GetNumCoins()
    {
        return GetCount(COINS_ITEM_ID);
    }

    public int GetNumGems()
    {
        return GetCount(GEMS_ITEM_ID);
    }

    public int GetNumMissiles()
    {
        return GetCount(MISSILES_ITEM_ID);
    }

    /// <summary>
    /// Clears the missiles left from the last run, so each run starts with only what the player
    /// grants it.
    /// </summary>
    public void ResetMissiles()
    {
        SetCount(MISSILES_ITEM_ID, 0);
    }

    /// <summary>
    /// The listener is called with (newValue, delta) on every change of the item's count.
    /// </summary>
    public void AddListener(int itemID, InventoryDelegates.OnItemCountUpdate listener)
    {
        InventoryDelegates.OnItemCountUpdate listeners = null;
        mListeners.TryGetValue(itemID, out listeners);
        mListeners[itemID] = listeners + listener;
    }

    public void RemoveListener(int itemID, InventoryDelegates.OnItemCountUpdate listener)
    {
        InventoryDelegates.OnItemCountUpdate listeners = null;
        if (mListeners.TryGetValue(itemID, out listeners))
        {
            mListeners[itemID] = listeners - listener;
        }
    }

    /// <summary>
    /// Saves every count but the missiles, which belong to the current run.
    /// </summary>
    public void SaveData()
    {
        Dictionary<int, int> items = new Dictionary<int, int>(mItems);
        items.Remove(MISSILES_ITEM_ID);

        GameSaveUtil.SetValue(SAVE_KEY, items);
    }


    private void SetCount(int itemID, int newValue)
    {
        int delta = newValue - GetCount(itemID);
        mItems[itemID] = newValue;

        InventoryDelegates.OnItemCountUpdate listeners = null;
        if (mListeners.TryGetValue(itemID, out listeners) && listeners != null)
        {
            listeners(newValue, delta);
        }
    }
}
