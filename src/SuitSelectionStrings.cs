/*
 * Holds fixed user-facing messages and templates for shop purchases and upgrade info, plus the
 * placeholder tokens that callers replace in the templates.
 */
using UnityEngine;

public class SuitSelectionStrings
{
	public const string PURCHASE_FAILED = "Purchase failed!";	
	public const string PURCHASE_SUCCESSFUL = "Purchase successful!";
	public const string INSUFFICIENT_COINS = "You do not have enough coins to make this purchase.";
	public const string INSUFFICIENT_GEMS = "You do not have enough gems to make this purchase.";
	/// <summary>
	/// For example, replacing the three placeholders with "Shield", "100" and CURRENCY_COINS gives
	/// "Do you want to buy Shield for 100 Coin(s)?".
	/// </summary>
	public const string BUY_CONFIRM_STRING_TEMPLATE = "Do you want to buy _ITEM_NAME_ for _COST_ _CURRENCY_TYPE_?";
	public const string UPGRADE_CONFIRM_STRING_TEMPLATE = "Do you want to upgrade _ITEM_NAME_ for _COST_ _CURRENCY_TYPE_?";
	public const string CURRENCY_COINS = "Coin(s)";
	public const string CURRENCY_GEMS = "Gem(s)";
	
	/// <summary>
	/// The _VALUE_ token is filled in via VALUE_PLACEHOLDER.
	/// </summary>
	public const string UPGRADE_INFO_COOLDOWN = "Reduces cooldown by _VALUE_";
	public const string UPGRADE_INFO_DURATION = "Increases duration by _VALUE_";
	public const string UPGRADE_INFO_ENERGY_USAGE = "Reduces energy usage by _VALUE_";
	public const string UPGRADES_COMPLETED = "Fully upgraded";


	public const string ITEM_NAME_PLACEHOLDER = "_ITEM_NAME_";
	public const string COST_PLACEHOLDER = "_COST_";
	public const string CURRENCY_TYPE_PLACEHOLDER = "_CURRENCY_TYPE_";
	public const string VALUE_PLACEHOLDER = "_VALUE_";
}
