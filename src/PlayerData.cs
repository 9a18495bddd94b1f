using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The player's choices and settings: equipped suit and jetpack trail, the first-time flag, the
/// volumes and the joystick sensitivity. Each change is saved at once through GameSaveUtil; volume
/// changes are applied by AudioManager.
/// Singleton in the style of IAPManager: pInstance stays null until Init runs.
/// </summary>
public class PlayerData
{
    private const string EQUIPPED_SUIT_KEY = "EQUIPPED_SUIT";
    private const string EQUIPPED_JETPACK_KEY = "EQUIPPED_JETPACK";
    private const string FIRST_TIME_LAUNCHED_KEY = "FIRST_TIME_LAUNCHED";
    private const string SFX_VOLUME_KEY = "SFX_VOLUME";
    private const string MUSIC_VOLUME_KEY = "MUSIC_VOLUME";
    private const string JOYSTICK_SENSITIVITY_KEY = "JOYSTICK_SENSITIVITY";

    private const float MIN_JOYSTICK_SENSITIVITY = 0.5f;
    private const float MAX_JOYSTICK_SENSITIVITY = 2.0f;
    private const float DEFAULT_JOYSTICK_SENSITIVITY = 1.0f;

    static PlayerData mInstance;

    private int mEquippedSuit;
    private int mEquippedJetpack;
    private bool mFirstTimeLaunched;
    private float mSFXVolume;
    private float mMusicVolume;
    private float mJoystickSensitivity;


    public static PlayerData pInstance
    {
        get
        {
            return mInstance;
        }
    }

    /// <summary>
    /// True once the first launch is over (the story comic was seen to its end).
    /// </summary>
    public bool pFirstTimeLaunched
    {
        get
        {
            return mFirstTimeLaunched;
        }
    }

    public float pSFXVolume
    {
        get
        {
            return mSFXVolume;
        }
    }

    public float pMusicVolume
    {
        get
        {
            return mMusicVolume;
        }
    }

    public float pJoystickSensitivity
    {
        get
        {
            return mJoystickSensitivity;
        }
    }

    public float pMinJoystickSensitivity
    {
        get
        {
            return MIN_JOYSTICK_SENSITIVITY;
        }
    }

    public float pMaxJoystickSensitivity
    {
        get
        {
            return MAX_JOYSTICK_SENSITIVITY;
        }
    }


    PlayerData()
    {
        mFirstTimeLaunched = (bool)Load(FIRST_TIME_LAUNCHED_KEY, false);
        mSFXVolume = (float)Load(SFX_VOLUME_KEY, 1.0f);
        mMusicVolume = (float)Load(MUSIC_VOLUME_KEY, 1.0f);
        mJoystickSensitivity = (float)Load(JOYSTICK_SENSITIVITY_KEY, DEFAULT_JOYSTICK_SENSITIVITY);

        // At first launch the first suit and the first jetpack trail are equipped and owned.
        object suit = GameSaveUtil.GetValue(EQUIPPED_SUIT_KEY);
        mEquippedSuit = (suit != null) ? (int)suit : GetDefaultItem(Category.SUIT);

        object jetpack = GameSaveUtil.GetValue(EQUIPPED_JETPACK_KEY);
        mEquippedJetpack = (jetpack != null) ? (int)jetpack : GetDefaultItem(Category.JETPACK_TRAIL);
    }

    /// <summary>
    /// Creates the instance and loads the saved data. Run once at boot, after ItemData.Load and
    /// InventoryManager.Init.
    /// </summary>
    public static void Init()
    {
        mInstance = new PlayerData();
    }


    public int GetEquippedSuit()
    {
        return mEquippedSuit;
    }

    public void SetEquippedSuit(int suitID)
    {
        mEquippedSuit = suitID;
        GameSaveUtil.SetValue(EQUIPPED_SUIT_KEY, mEquippedSuit);
    }

    public int GetEquippedJetpack()
    {
        return mEquippedJetpack;
    }

    public void SetEquippedJetpack(int jetpackID)
    {
        mEquippedJetpack = jetpackID;
        GameSaveUtil.SetValue(EQUIPPED_JETPACK_KEY, mEquippedJetpack);
    }

    public void SetFirstTimeLaunched(bool launched)
    {
        mFirstTimeLaunched = launched;
        GameSaveUtil.SetValue(FIRST_TIME_LAUNCHED_KEY, mFirstTimeLaunched);
    }

    public void UpdateSFXVolume(float volume)
    {
        mSFXVolume = volume;
        GameSaveUtil.SetValue(SFX_VOLUME_KEY, mSFXVolume);
        AudioManager.pInstance.UpdateVolumes();
    }

    public void UpdateMusicVolume(float volume)
    {
        mMusicVolume = volume;
        GameSaveUtil.SetValue(MUSIC_VOLUME_KEY, mMusicVolume);
        AudioManager.pInstance.UpdateVolumes();
    }

    public void UpdateJoystickSensitivity(float sensitivity)
    {
        mJoystickSensitivity = Mathf.Clamp(sensitivity, MIN_JOYSTICK_SENSITIVITY, MAX_JOYSTICK_SENSITIVITY);
        GameSaveUtil.SetValue(JOYSTICK_SENSITIVITY_KEY, mJoystickSensitivity);
    }


    private static object Load(string key, object defaultValue)
    {
        object value = GameSaveUtil.GetValue(key);
        return (value != null) ? value : defaultValue;
    }

    /// <summary>
    /// The first item of the category, given to the player (and saved) if not owned yet.
    /// </summary>
    private static int GetDefaultItem(Category category)
    {
        List<Item> items = ItemData.GetItemsByCategory(category);
        int itemID = items[0]._itemID;

        if (InventoryManager.pInstance.GetCount(itemID) == 0)
        {
            InventoryManager.pInstance.AddItem(itemID, 1, true);
        }

        return itemID;
    }
}
