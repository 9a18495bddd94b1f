using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Settings (J16): sound and music, joystick sensitivity, the share bonus, help and info; and the seasonal gift's
/// share (J17). The Facebook stand-in answers at once; FBStandIn makes the next login or share fail or cancel.
/// </summary>
public class SettingsTests : GameRun
{
    public SettingsTests()
    {
        FBStandIn.Reset();
    }

    [Fact]
    public void J16_SoundMusicSensitivity_ShareBonusOnce_HelpAndInfoCloseBackToSettings()
    {
        Boot();
        Tap("BtnSettings");
        Assert.Contains("TxtSoundOn: \"Sound: On\"", Screen());
        Tap("BtnSoundOn");
        Tap("BtnMusicOn");
        Assert.Equal(0.0f, PlayerData.pInstance.pSFXVolume);
        Assert.Equal(0.0f, PlayerData.pInstance.pMusicVolume);
        Assert.Contains("TxtSoundOff: \"Sound: Off\"", Screen());
        Assert.Contains("TxtMusicOff: \"Music: Off\"", Screen());
        Tap("BtnSoundOff");
        Assert.Equal(1.0f, PlayerData.pInstance.pSFXVolume);

        // The slider has no drag here: its value is set as a drag to its end would.
        GameObject.Find("Slider").GetComponent<Slider>().value = 1.0f;
        Assert.Equal(PlayerData.pInstance.pMaxJoystickSensitivity, PlayerData.pInstance.pJoystickSensitivity);

        Assert.Contains("TxtFacebookShare: \"Share on Facebook / And get 5 gems\"", Screen());
        Tap("BtnFacebook");
        Assert.Equal(5, Inventory.GetNumGems());
        Assert.Contains("TxtContent: \"Thanks for sharing! You got 5 gems.\"", Screen());
        Assert.Contains("TxtFacebookShare: \"Share on Facebook\"", Screen());
        Tap("BtnClose");
        Tap("BtnFacebook");
        Assert.Equal(2, FBStandIn.ShareCount);
        Assert.Equal(5, Inventory.GetNumGems());

        Tap("BtnHelp");
        Assert.Contains("[HelpScreen]", Screen());
        Assert.DoesNotContain("[SettingsScreen]", Screen());
        Tap("BtnClose");
        Assert.Contains("[SettingsScreen]", Screen());
        Tap("BtnInfo");
        Assert.Contains("BtnPrivacyPolicy", Screen());
        Tap("BtnClose");
        Assert.DoesNotContain("[InfoScreen]", Screen());
        Assert.Contains("[SettingsScreen]", Screen());

        // The same joystick drag in a run steers harder with the slider at its right end than at its left end.
        float strong = SteerInARunWithTheSlider(1.0f);
        Boot();
        Tap("BtnSettings");
        float weak = SteerInARunWithTheSlider(0.0f);
        Assert.True(weak > 0 && strong > 2 * weak);
        AssertNoExceptions();
    }

    // From the settings screen: the slider at value, then into a run where one joystick drag steers the suit; how
    // far up the screen it went.
    private static float SteerInARunWithTheSlider(float value)
    {
        GameObject.Find("Slider").GetComponent<Slider>().value = value;
        Engine.PressKey(KeyCode.Escape);
        Engine.Frame();
        Play();
        float y = Camera.main.WorldToViewportPoint(ThePlayer.transform.position).y;
        Assert.True(Engine.Drag("VirtualJoystick", 0, 60));
        Engine.Frame();
        return Camera.main.WorldToViewportPoint(ThePlayer.transform.position).y - y;
    }

    [Fact]
    public void J17_TheGiftsSharePays2000CoinsAnd100GemsOnce()
    {
        Boot(false);
        while (Engine.Tap("BtnNext")) Engine.Frame();
        Assert.Contains("[SeasonalGift]", Screen());
        Tap("BtnFacebook");
        Assert.Equal(2000, Inventory.GetNumCoins());
        Assert.Equal(100, Inventory.GetNumGems());
        Assert.DoesNotContain("[SeasonalGift]", Screen());
        Assert.Contains("TxtContent: \"Thanks for sharing! You got 2000 coins and 100 gems.\"", Screen());
        Tap("BtnClose");

        Boot(false);
        Assert.DoesNotContain("[SeasonalGift]", Screen());
        Assert.Equal(2000, Inventory.GetNumCoins());
        Assert.Equal(100, Inventory.GetNumGems());
        AssertNoExceptions();
    }

    [Fact]
    public void Share_ACancelledFailedOrUnloggedShareDoesNotPay_ALaterOneStillDoes()
    {
        Boot();
        Tap("BtnSettings");
        FBStandIn.NextLogin = FBStandIn.Outcome.Fail;
        Tap("BtnFacebook");
        FBStandIn.NextShare = FBStandIn.Outcome.Cancel;
        Tap("BtnFacebook");
        FBStandIn.NextShare = FBStandIn.Outcome.Fail;
        Tap("BtnFacebook");
        Assert.Equal(0, Inventory.GetNumGems());
        Assert.DoesNotContain("[GemsRewardDialogBox(Clone)]", Screen());
        Assert.Contains("And get 5 gems", Screen());

        Tap("BtnFacebook");
        Assert.Equal(5, Inventory.GetNumGems());
    }

    [Fact]
    public void Share_TheBonusStaysPaidAfterANewBoot_TheGiftKeepsItsOwn()
    {
        Boot();
        Tap("BtnSettings");
        Tap("BtnFacebook");
        Boot();
        Tap("BtnSettings");
        Assert.Contains("TxtFacebookShare: \"Share on Facebook\"", Screen());
        Tap("BtnFacebook");
        Assert.Equal(5, Inventory.GetNumGems());

        // The settings bonus does not use up the gift, whose failed share leaves it open for the next boot.
        Boot(false);
        Assert.Contains("[SeasonalGift]", Screen());
        FBStandIn.NextShare = FBStandIn.Outcome.Fail;
        Tap("BtnFacebook");
        Assert.Contains("[SeasonalGift]", Screen());
        Assert.Equal(0, Inventory.GetNumCoins());
        Tap("BtnClose");
        Boot(false);
        Assert.Contains("[SeasonalGift]", Screen());
    }

    [Fact]
    public void Settings_TheSliderShowsTheSavedSensitivityAfterANewBoot()
    {
        Boot();
        Tap("BtnSettings");
        Slider slider = GameObject.Find("Slider").GetComponent<Slider>();
        float sensitivity = Utilities.Remap(0.75f, slider.minValue, slider.maxValue,
            PlayerData.pInstance.pMinJoystickSensitivity, PlayerData.pInstance.pMaxJoystickSensitivity);
        slider.value = 0.75f;
        Assert.Equal(sensitivity, PlayerData.pInstance.pJoystickSensitivity, 0.001f);

        Boot();
        Assert.Equal(sensitivity, PlayerData.pInstance.pJoystickSensitivity, 0.001f);
        Tap("BtnSettings");
        Assert.Contains("Slider: slider 0.75", Screen());
    }
}
