/// <summary>
/// Callback signatures used across the game; the int parameters carry item, suit or skill item ids,
/// and the bools report an outcome.
/// </summary>
public delegate void DialogBoxCallback();

public delegate void FacebookShareDelegate(bool success);

public delegate void InitCompleteCallback();

public delegate void OnAbilityUpgrade(int skillItemID);

public delegate void OnJetpackTrailPurchase(int itemID);

public delegate void OnJoystickHelpClosed();

public delegate void OnShowResultScreen();

public delegate void OnSuitPurchase(int suitID);

public delegate void RewardedAdResult(bool shown);
