/*
 * Pause overlay offering resume, home and restart, each handing off to GameManager and then
 * closing, plus on/off toggles for sound effects and music. Each toggle is a pair of buttons with
 * only one active at a time; mIsSFXOn and mIsMusicOn hold the state, are seeded from PlayerData
 * volumes in Start, flipped in OnClick, and UpdateUI activates the matching button of each pair.
 */
using UnityEngine;

public class PauseMenu : AvUI 
{
    private AvButton mBtnResume = null;
    private AvButton mBtnHome = null;
    private AvButton mBtnRestart = null;
    private AvButton mBtnSoundOn = null;
    private AvButton mBtnSoundOff = null;
    private AvButton mBtnMusicOn = null;
    private AvButton mBtnMusicOff = null;
    private bool mIsSFXOn = false;
    private bool mIsMusicOn = false;

    protected override void Start()
    {
        base.Start();
        mBtnResume = FindWidget<AvButton>("BtnResume");
        mBtnHome = FindWidget<AvButton>("BtnHome");
        mBtnRestart = FindWidget<AvButton>("BtnRestart");
        mBtnSoundOn = FindWidget<AvButton>("BtnSoundOn");
        mBtnSoundOff = FindWidget<AvButton>("BtnSoundOff");
        mBtnMusicOn = FindWidget<AvButton>("BtnMusicOn");
        mBtnMusicOff = FindWidget<AvButton>("BtnMusicOff");

        if (PlayerData.pInstance != null)
        {
            // Any volume above zero counts as on; 0.3 gives true, 0 gives false.
            if (PlayerData.pInstance.pSFXVolume > 0)
                mIsSFXOn = true;
            else
                mIsSFXOn = false;

            if (PlayerData.pInstance.pMusicVolume > 0)
                mIsMusicOn = true;
            else
                mIsMusicOn = false;

            // UpdateUI runs here only when PlayerData exists; otherwise both button pairs keep the
            // active states the scene gives them.
            UpdateUI();
        }
    }

    protected override void OnClick(AvButton button)
    {
        base.OnClick(button);

        if (button == mBtnResume)
        {
            GameManager.pInstance.ResumeGame();
            Close();
        }
        else if (button == mBtnHome)
        {
            GameManager.pInstance.QuitCurrentLevel();
            Close();
        }
        else if (button == mBtnRestart)
        {
            GameManager.pInstance.ResetCurrentLevel();
            Close();
        }
        else if (button == mBtnSoundOn)
        {
            // The on button mutes to 0 and the off button sets full volume 1, so a level between
            // the two is replaced once toggled; the flag changes even when PlayerData is null.
            PlayerData.pInstance?.UpdateSFXVolume(0);
            mIsSFXOn = false;
        }
        else if (button == mBtnSoundOff)
        {
            PlayerData.pInstance?.UpdateSFXVolume(1);
            mIsSFXOn = true;
        }
        else if (button == mBtnMusicOn)
        {
            PlayerData.pInstance?.UpdateMusicVolume(0);
            mIsMusicOn = false;
        }
        else if (button == mBtnMusicOff)
        {
            PlayerData.pInstance?.UpdateMusicVolume(1);
            mIsMusicOn = true;
        }

        // Runs after every click, including resume, home and restart, so the toggle buttons always
        // match the flags.
        UpdateUI();
    }

    private void UpdateUI()
    {
        if (mIsSFXOn)
        {
            mBtnSoundOn.gameObject.SetActive(true);
            mBtnSoundOff.gameObject.SetActive(false);
        }
        else
        {
            mBtnSoundOn.gameObject.SetActive(false);
            mBtnSoundOff.gameObject.SetActive(true);
        }

        if (mIsMusicOn)
        {
            mBtnMusicOn.gameObject.SetActive(true);
            mBtnMusicOff.gameObject.SetActive(false);
        }
        else
        {
            mBtnMusicOn.gameObject.SetActive(false);
            mBtnMusicOff.gameObject.SetActive(true);
        }
    }

    protected override void OnBackButtonPressed()
    {
        GameManager.pInstance.ResumeGame();
        Close();
    }
}
