/*
 * Shows the player's coin and gem totals, seeded from InventoryManager in Start and then kept
 * current by per-item listeners that are removed in OnDestroy; Init and Close play the enter and
 * exit transitions.
 */
using UnityEngine;
using UnityEngine.UI;

public class MoneyDisplay : AvUI
{
    private const int COINS_ITEM_ID = 501;
    private const int GEMS_ITEM_ID = 502;

    private Text mTxtCoins;
    private Text mTxtGems;

    protected override void Start()
    {
        base.Start();
        mTxtCoins = FindWidget<Text>("TxtTotalCoins");
        mTxtGems = FindWidget<Text>("TxtTotalGems");
        mTxtCoins.text = InventoryManager.pInstance.GetNumCoins().ToString();
        mTxtGems.text = InventoryManager.pInstance.GetNumGems().ToString();

        // Listeners receive the new total and the change; only the total is displayed, so the
        // delta is ignored.
        InventoryManager.pInstance.AddListener(COINS_ITEM_ID, Handle_OnUpdateCoins);
        InventoryManager.pInstance.AddListener(GEMS_ITEM_ID, Handle_OnUpdateGems);
    }

    /// <summary>
    /// Unregisters the same handlers added in Start so they are not invoked after this object is
    /// destroyed.
    /// </summary>
    protected override void OnDestroy()
    {
        InventoryManager.pInstance.RemoveListener(COINS_ITEM_ID, Handle_OnUpdateCoins);
        InventoryManager.pInstance.RemoveListener(GEMS_ITEM_ID, Handle_OnUpdateGems);
    }

    public override void Init(AvUiContainer container)
    {
        base.Init(container);
        GetComponent<UiTransition>().Enter();
    }

    private void Handle_OnUpdateCoins(int newValue, int delta)
    {
        mTxtCoins.text = newValue.ToString();
    }

    private void Handle_OnUpdateGems(int newValue, int delta)
    {
        mTxtGems.text = newValue.ToString();
    }

    public override void Close(bool showPrevious = false)
    {
        GetComponent<UiTransition>().Exit();
        base.Close(showPrevious);
    }
}
