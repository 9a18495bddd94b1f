/*
 * Drives the settings panel: it reads sound, music and joystick sensitivity from PlayerData on
 * Start, writes changes back through PlayerData's update methods, and redraws the toggle buttons
 * and share text after each click. The two bools mIsSFXOn and mIsMusicOn mirror the stored volumes
 * and decide which button of each pair is visible. A successful Facebook share grants a one-time
 * gem reward, guarded by a flag kept in GameSaveUtil under FBSHARE_BONUS_REWARDED_KEY.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsScreen : AvUI
{

	/// <summary>
	/// Save key whose stored bool records that the share bonus was paid; a missing value counts as
	/// not paid.
	/// </summary>
	private const string FBSHARE_BONUS_REWARDED_KEY = "FBSHARE_BONUS_REWARDED";
	private const int FBSHARE_GEM_REWARD_COUNT = 5;

	public GemsRewardDialogBox _gemsRewardDB;

	AvButton mBtnSoundOn;
	AvButton mBtnSoundOff;
	AvButton mBtnMusicOn;
	AvButton mBtnMusicOff;
	AvButton mBtnFacebook;
	Text mTxtFacebookShare;
	bool mIsSFXOn;
	bool mIsMusicOn;
	AvButton mBtnHelp;
	AvButton mBtnInfo;
	Slider mSliderJoystickSensitivity;

	protected override void Start ()
	{
		base.Start();

		mBtnSoundOn = FindWidget<AvButton>("BtnSoundOn");
		mBtnSoundOff = FindWidget<AvButton>("BtnSoundOff");
		mBtnMusicOn = FindWidget<AvButton>("BtnMusicOn");
		mBtnMusicOff = FindWidget<AvButton>("BtnMusicOff");
		mBtnFacebook = FindWidget<AvButton>("BtnFacebook");
		mTxtFacebookShare = FindWidget<Text>("TxtFacebookShare");
		mBtnHelp = FindWidget<AvButton>("BtnHelp");
		mBtnInfo = FindWidget<AvButton>("BtnInfo");
		mSliderJoystickSensitivity = FindWidget<Slider>("Slider");

		// Any volume above zero counts as on; only 0 or below shows the off button.
		if(PlayerData.pInstance.pSFXVolume > 0f) {
			mIsSFXOn = true;
		} else {
			mIsSFXOn = false;
		}

		if(PlayerData.pInstance.pMusicVolume > 0f) {
			mIsMusicOn = true;
		} else {
			mIsMusicOn = false;
		}
		
		// The stored sensitivity lives in PlayerData's min–max range, so it is mapped into the
		// slider's own range here; OnSliderChange maps it back the other way.
		if(mSliderJoystickSensitivity) {
			mSliderJoystickSensitivity.value = Utilities.Remap(
				PlayerData.pInstance.pJoystickSensitivity,
				PlayerData.pInstance.pMinJoystickSensitivity, 
				PlayerData.pInstance.pMaxJoystickSensitivity,
				mSliderJoystickSensitivity.minValue,
				mSliderJoystickSensitivity.maxValue
			);
		}

		UpdateUI();
	}

	protected override void Update ()
	{
		base.Update();
	}

	protected override void OnClick (AvButton button)
	{
		base.OnClick (button);

		if(button == mBtnHelp) {
			UIManager.pInstance.ShowHelp();
		} else if(button == mBtnInfo) {
			UIManager.pInstance.ShowInfo();
		} else if(button == mBtnSoundOn) {
			PlayerData.pInstance.UpdateSFXVolume(0f);
			mIsSFXOn = false;
		} else if(button == mBtnSoundOff) {
			PlayerData.pInstance.UpdateSFXVolume(1f);
			mIsSFXOn = true;
		} else if(button == mBtnMusicOn) {
			PlayerData.pInstance.UpdateMusicVolume(0f);
			mIsMusicOn = false;
		} else if(button == mBtnMusicOff) {
			PlayerData.pInstance.UpdateMusicVolume(1f);
			mIsMusicOn = true;
		} else if(button == mBtnFacebook) {
			// This only starts the share; any reward is granted later in OnShareSuccess.
			FBWrapper.ShareGameLink(OnShareSuccess);
		}

		UpdateUI();
	}

	void UpdateUI()
	{
		if(mIsSFXOn) {
			mBtnSoundOn.gameObject.SetActive(true);
			mBtnSoundOff.gameObject.SetActive(false);
		} else {
			mBtnSoundOn.gameObject.SetActive(false);
			mBtnSoundOff.gameObject.SetActive(true);
		}

		if(mIsMusicOn) {
			mBtnMusicOn.gameObject.SetActive(true);
			mBtnMusicOff.gameObject.SetActive(false);
		} else {
			mBtnMusicOn.gameObject.SetActive(false);
			mBtnMusicOff.gameObject.SetActive(true);
		}

		bool isBonusRewarded = false;
		object fbShareBonusKeyValue = GameSaveUtil.GetValue(FBSHARE_BONUS_REWARDED_KEY);
		if(fbShareBonusKeyValue != null) {
			isBonusRewarded = (bool)fbShareBonusKeyValue;
		}

		string fbText = (isBonusRewarded ? "Share on Facebook" : "Share on Facebook\nAnd get 5 gems");
		mTxtFacebookShare.text = fbText;
	}

	public void OnSliderChange()
	{
		float sensitivity = Utilities.Remap(mSliderJoystickSensitivity.value, mSliderJoystickSensitivity.minValue, mSliderJoystickSensitivity.maxValue,
									PlayerData.pInstance.pMinJoystickSensitivity, PlayerData.pInstance.pMaxJoystickSensitivity);
		PlayerData.pInstance.UpdateJoystickSensitivity(sensitivity);
	}

	void OnShareSuccess(bool success) {
		if(success) {
			bool isBonusRewarded = false;
			object fbShareBonusKeyValue = GameSaveUtil.GetValue(FBSHARE_BONUS_REWARDED_KEY);
			if(fbShareBonusKeyValue != null) {
				isBonusRewarded = (bool)fbShareBonusKeyValue;
			}

			// The flag is written before the gems are added, so a later successful share finds it
			// set and pays nothing.
			if(!isBonusRewarded) {
				GameObject newGemDialog = Instantiate(_gemsRewardDB.gameObject);
				GemsRewardDialogBox gemDB = newGemDialog.GetComponent<GemsRewardDialogBox>();
				
				gemDB.Show(FBSHARE_GEM_REWARD_COUNT);
				
				GameSaveUtil.SetValue(FBSHARE_BONUS_REWARDED_KEY, true);
				
				InventoryManager.pInstance.AddGems(FBSHARE_GEM_REWARD_COUNT);
				InventoryManager.pInstance.SaveData();

				// Refreshes the button text, which drops the gem offer now that the flag is true.
				UpdateUI();
			}
			
		}
	}

	protected override void OnBackButtonPressed ()
	{
		UIManager.pInstance.CloseAllUI();
		MainMenu.pInstance.ResetButtons();
	}
}
