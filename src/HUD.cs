/*
 * Drives the in-level heads-up display. Start looks up the named widgets. Init subscribes to
 * level, player, modifier, boss and inventory events and resets the readouts. Update then
 * refreshes distance, cooldowns, the ability meter and button tints each frame. Health, energy and
 * boss-health bars are x scales animated by AnimateMeter, each with a stored coroutine and
 * previous percentage so a new update can stop and snap the running animation. Reset stops all
 * coroutines and removes every subscription Init made, and a level reset runs Reset then Init.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;

public class HUD : AvUI {

    const float METER_ANIM_DURATION = 1.6f; // duration for animating the meter

    /// <summary>
    /// Parent of the boss health bar; Init and battle end hide it, and it is shown once the boss
    /// reaches IDLE.
    /// </summary>
    public RectTransform _bossHealthUI;
    /// <summary>
    /// Turned on while an EMP modifier is active and off when it ends.
    /// </summary>
    public Image[] _buttonEmpAnims;

    Text mTxtDistance;
    Text mTxtCoins;
    Image mHealthFill;
    Image mEnergyFill;
    Image mImgMissileCd;
    Image mImgAbilityCd;
    Image mImgAbilityInUseMeter;
    Image mImgSkillIcon;
    Image mImgBossHealthFill;
    Image mImgBossThumbnail;

    AvButton mBtnPauseGame;
    AvButton mBtnUseAbility;
    AvButton mBtnUseMissile;

    Text mTxtMissileCount;

    Text mTxtDebugTime;
    Text mTxtDebugSpeed;

    Text mTxtMissileCd;
    Text mTxtAbilityCd;

    Animator mModifierAnim;



    Player mPlayerController;
    LevelManager mLevelManager;

    /// <summary>
    /// Kept so the next update can stop this bar's animation before starting another; the energy
    /// and boss fields serve their own bars the same way.
    /// </summary>
    IEnumerator mHealthMeterCoroutine;
    IEnumerator mEnergyMeterCoroutine;
    IEnumerator mBossHealthMeterCoroutine;

    /// <summary>
    /// Makes the end-of-modifier flicker play once per activation; cleared when a modifier with a
    /// UI animation activates.
    /// </summary>
    bool mModifierWarningTriggered;

    /// <summary>
    /// False until Init runs, so Update skips its work while the level manager and player
    /// references are still unset.
    /// </summary>
    bool mInitialized;

    /// <summary>
    /// Last target fraction sent to each bar, used to snap the bar when its animation is
    /// interrupted.
    /// </summary>
    float mPrevHealthPercent = 0;
    float mPrevEnergyPercent = 0;
    float mBossPrevHealthPercent = 0;

    protected override void Start () {

        base.Start();

        mInitialized = false;


        mTxtDistance = FindWidget<Text>("TxtDistance");
        mTxtCoins = FindWidget<Text>("TxtCoins");

        mHealthFill = FindWidget<Image>("ImgHealthFill");
        mEnergyFill = FindWidget<Image>("ImgEnergyFill");

        mImgMissileCd = FindWidget<Image>("ImgMissileCooldown");
        mImgAbilityCd = FindWidget<Image>("ImgAbilityCooldown");

        mImgAbilityInUseMeter = FindWidget<Image>("ImgAbilityInUseMeter");

        mImgSkillIcon = FindWidget<Image>("ImgSkillIcon");

        mBtnPauseGame = FindWidget<AvButton>("BtnPause");

        mBtnUseAbility = FindWidget<AvButton>("BtnAbility");
        mBtnUseMissile = FindWidget<AvButton>("BtnMissile");

        mTxtMissileCount = FindWidget<Text>("TxtMissileCount");

        mTxtDebugTime = FindWidget<Text>("TxtDebugTime");
        mTxtDebugSpeed = FindWidget<Text>("TxtDebugSpeed");

        mTxtMissileCd = FindWidget<Text>("TxtMissileCooldown");
        mTxtAbilityCd = FindWidget<Text>("TxtAbilityCooldown");

        mImgBossHealthFill = FindWidget<Image>("ImgBossHealthFill");

        mImgBossThumbnail = FindWidget<Image>("ImgBossIcon");

        Image modifierAnim = FindWidget<Image>("ModifierAnim");
        mModifierAnim = modifierAnim.GetComponent<Animator>();
        // Hidden until a modifier that has a UI animation activates.
        mModifierAnim.gameObject.SetActive(false);

    }

    protected override void Update () {
        base.Update();

        if(!mInitialized) {
            return;
        }

        UpdateDistance();
        UpdateCooldowns();
        UpdateAbilityInUseMeter();

        // Debug labels are written only when their widgets were found.
        if(mTxtDebugTime != null) {
            mTxtDebugTime.text = "Time : " + mLevelManager.pElapsedTime.ToString("f0");
        }

        if(mTxtDebugSpeed != null) {
            mTxtDebugSpeed.text = "Speed : " + mLevelManager.pCurrentGameSpeed.ToString("f1");
        }


        // Grey when energy is below the skill's cost or no missiles remain; this tint is separate
        // from the interactable flags set in UpdateCooldowns.
        mBtnUseAbility.image.color = mPlayerController.pCurrentEnergy < mPlayerController.pCurrentSuit._skill._energyCost ? Color.grey : Color.white;
        mBtnUseMissile.image.color = InventoryManager.pInstance.GetNumMissiles() > 0 ? Color.white : Color.grey;

    }

    /// <summary>
    /// Each call adds every handler again, so a second Init needs a Reset first, as
    /// Handle_onLevelReset does. Widgets from Start must already exist.
    /// </summary>
    public void Init () {

        mLevelManager = GameManager.pInstance.pLevelManager;
        mLevelManager._onLevelReset += Handle_onLevelReset;
        mLevelManager._onCoinsCollectedInLevel += Handle_onCoinsCollectedInLevel;
        mLevelManager._onTransitionBegin += Handle_onTransitionBegin;
        mLevelManager._onTransitionEnd += Handle_onTransitionEnd;

        mPlayerController = mLevelManager.pPlayerController;
        Player._onPlayerHealthUpdate += OnHealthUpdate;
        Player._onPlayerEnergyUpdate += OnEnergyUpdate;

        Sprite skillIconSprite = Resources.Load<Sprite>(mPlayerController.pCurrentSuit._skill._skillIconPath);
        mImgSkillIcon.sprite = skillIconSprite;


        Modifier._onActivateModifier += OnModifierActivated;
        Modifier._onDeactivateModifier += OnModifierDeactivated;
        Modifier._onUpdateModifier += OnModifierUpdate;

        Boss._onBattleBegin += OnBossBattleBegin;
        Boss._onBattleEnd += OnBossBattleEnd;
        Boss._onHealthUpdate += OnBossHealthUpdate;

        // Changes to the missiles item refresh the missile count; RemoveListener in Reset must use
        // the same key.
        InventoryManager.pInstance.AddListener(InventoryManager.MISSILES_ITEM_ID, Handle_onUpdateMissiles);

        //misc
        mTxtDistance.text = "0";
        mTxtCoins.text = "0";

        mHealthFill.rectTransform.localScale = Vector3.one;
        mEnergyFill.rectTransform.localScale = Vector3.one;
        // Bars start full and the previous percentages match, so the first interrupted animation
        // snaps back to full.
        mPrevHealthPercent = 1;
        mPrevEnergyPercent = 1;

        mTxtMissileCount.text = InventoryManager.pInstance.GetNumMissiles().ToString();

        _bossHealthUI.gameObject.SetActive(false);

        mInitialized = true;

    }

    protected override void OnClick (AvButton button) {
        base.OnClick(button);

        if(button == mBtnPauseGame) {
            GameManager.pInstance.PauseGame();
            UIManager.pInstance.ShowPauseMenu();
        }

        // Missile and ability clicks are ignored while the level countdown runs; pause works
        // regardless.
        if(!mLevelManager.pCountdownActive) {
            if(button == mBtnUseMissile) {
                if(mPlayerController.pMissileCooldownTimer <= 0) {
                    mPlayerController.UseMissile();
                }

            } else if(button == mBtnUseAbility) {
                mPlayerController.ActivateAbility();
            }
        }
    }

    private void Handle_onCoinsCollectedInLevel () {
        if(mTxtCoins != null) {
            mTxtCoins.text = mLevelManager.pCoinsCollected.ToString();
        }
    }

    private void UpdateDistance () {
        string distanceStr = mLevelManager.pDistanceCovered.ToString("f0");
        mTxtDistance.text = distanceStr;
    }


    private void UpdateCooldowns () {
        mBtnUseMissile.interactable = mPlayerController.CanUseMissile();

        float missileCdTimer = mPlayerController.pMissileCooldownTimer;

        // The overlay shows only while time remains. With 1.5 seconds left of a 3-second cooldown,
        // fillAmount is 0.5.
        mImgMissileCd.gameObject.SetActive(missileCdTimer > 0);
        if(mImgMissileCd.gameObject.activeSelf) {
            mImgMissileCd.fillAmount = missileCdTimer / mPlayerController._missileCooldown;
            mTxtMissileCd.text = missileCdTimer.ToString("f1");
        }

        Skill skill = mPlayerController.pCurrentSuit._skill;
        mBtnUseAbility.interactable = skill.IsReady();

        mImgAbilityCd.gameObject.SetActive(skill.pCooldownTimer > 0);
        if(mImgAbilityCd.gameObject.activeSelf) {
            mImgAbilityCd.fillAmount = skill.pCooldownTimer / skill._cooldown;
            mTxtAbilityCd.text = skill.pCooldownTimer.ToString("f1");
        }

    }

    private void UpdateAbilityInUseMeter () {
        Skill skill = mPlayerController.pCurrentSuit._skill;
        mImgAbilityInUseMeter.gameObject.SetActive(skill.pIsActive);
        if(mImgAbilityInUseMeter.gameObject.activeSelf) {
            // Fraction of the ability time still left; a 5-second ability that is 2 seconds in
            // gives 0.6.
            mImgAbilityInUseMeter.fillAmount =  (skill.pAbilityDuration - skill.pElapsedDuration) / skill.pAbilityDuration;
        }
    }

    /// <summary>
    /// Converts health to a fraction of the suit's maximum. If an animation was started before, it
    /// is stopped and the bar is snapped to the previous target by a zero-duration AnimateMeter.
    /// The new animation then starts from there.
    /// </summary>
    void OnHealthUpdate(float newHealthValue, float delta) {
        float maxHealth = mPlayerController.pCurrentSuit._health;
        float newValue = newHealthValue / maxHealth;

        if(mHealthMeterCoroutine != null) {
            StopCoroutine(mHealthMeterCoroutine);
            StartCoroutine(AnimateMeter(mHealthFill, mPrevHealthPercent, 0));
        }

        mHealthMeterCoroutine = AnimateMeter(mHealthFill, newValue, METER_ANIM_DURATION);
        StartCoroutine(mHealthMeterCoroutine);

        mPrevHealthPercent = newValue;
    }

    void OnEnergyUpdate(float newEnergyValue, float delta) {
        float maxEnergy = mPlayerController.pCurrentSuit._energy;
        float newValue = newEnergyValue / maxEnergy;

        if(mEnergyMeterCoroutine != null) {
            StopCoroutine(mEnergyMeterCoroutine);
            StartCoroutine(AnimateMeter(mEnergyFill, mPrevEnergyPercent, 0));
        }

        mEnergyMeterCoroutine = AnimateMeter(mEnergyFill, newValue, METER_ANIM_DURATION);
        StartCoroutine(mEnergyMeterCoroutine);

        mPrevEnergyPercent = newValue;
    }

    void Handle_onUpdateMissiles(int newValue, int delta) {

        // Reads the inventory's count rather than the event arguments.
        int totalMissileCount = InventoryManager.pInstance.GetNumMissiles();
        mTxtMissileCount.text = totalMissileCount.ToString();
        mBtnUseMissile.interactable = totalMissileCount > 0;

    }

    void OnModifierActivated(Modifier modifier) {
        // Only modifiers with a UI animation replace the shown controller and re-arm the warning.
        if(mModifierAnim != null && modifier._uiAnim != null) {
            mModifierWarningTriggered = false;
            mModifierAnim.runtimeAnimatorController = modifier._uiAnim;
            mModifierAnim.gameObject.SetActive(true);
        }

        switch (modifier._type) {
            case ModifierType.EMP: {
                foreach(Image anim in _buttonEmpAnims) {
                    anim.gameObject.SetActive(true);
                }
            }
            break;
        }
    }

    void OnModifierDeactivated(Modifier modifier) {
        // Hides the animation only if the ending modifier's controller is the one shown, so an
        // older modifier ending does not hide a newer one's animation.
        if(mModifierAnim != null && mModifierAnim.runtimeAnimatorController == modifier._uiAnim) {
            mModifierAnim.runtimeAnimatorController = null;
            mModifierAnim.gameObject.SetActive(false);
        }

        switch (modifier._type) {
            case ModifierType.EMP: {
                foreach(Image anim in _buttonEmpAnims) {
                    anim.gameObject.SetActive(false);
                }
            }
            break;
        }
    }

    /// <summary>
    /// Fires once per activation, when one second or less is left and the animation is visible, by
    /// playing the UiFlicker on the animation object.
    /// </summary>
    void OnModifierUpdate(Modifier modifier, float totalDuration, float timeElapsed) {
        //blink when duration is about to end
        if(mModifierAnim.gameObject.activeSelf &&
            !mModifierWarningTriggered &&
            totalDuration - timeElapsed <= 1) {

            mModifierWarningTriggered = true;
            UiFlicker flicker = mModifierAnim.GetComponent<UiFlicker>();
            flicker.Play();
        }

    }

    /// <summary>
    /// Changes only the x scale. A zero duration sets it at once. Otherwise each frame lerps from
    /// the current scale toward the target with t = elapsed / duration, until the x scale equals
    /// the target.
    /// </summary>
    IEnumerator AnimateMeter (Image meterImage, float newValue, float duration) {
        Vector3 newScale = meterImage.rectTransform.localScale;
        newScale.x = newValue;
        float elapsedTime = 0;

        if(duration == 0) {
            meterImage.rectTransform.localScale = newScale;
        } else {
            while (meterImage.rectTransform.localScale.x != newValue) {
                meterImage.rectTransform.localScale = Vector3.Lerp(meterImage.rectTransform.localScale, newScale, elapsedTime / duration);
                elapsedTime += Time.deltaTime;
                yield return null;
            }
        }

    }

    /// <summary>
    /// The bar is snapped full at once, while its parent stays hidden until ShowBossHealthMeter
    /// sees the boss reach IDLE.
    /// </summary>
    void OnBossBattleBegin(Boss boss) {
        mImgBossThumbnail.sprite = boss._hudThumbnail;
        StartCoroutine(AnimateMeter(mImgBossHealthFill, 1, 0));
        mBossPrevHealthPercent = 1;
        StartCoroutine(ShowBossHealthMeter(boss));
    }

    IEnumerator ShowBossHealthMeter (Boss boss) {
        while(boss.pCurrentState != BossState.IDLE) {
            yield return null;
        }

        _bossHealthUI.gameObject.SetActive(true);
    }

    void OnBossBattleEnd(Boss boss) {
        _bossHealthUI.gameObject.SetActive(false);
        StartCoroutine(AnimateMeter(mImgBossHealthFill, 1, 0));
    }

    /// <summary>
    /// Uses the same stop, snap and restart steps as the player bars, with the boss's current
    /// health over its hitpoints as the target.
    /// </summary>
    void OnBossHealthUpdate(Boss boss) {
        float newValue = boss.pCurrentHealth / boss._hitpoints;

        if(mBossHealthMeterCoroutine != null) {
            StopCoroutine(mBossHealthMeterCoroutine);
            StartCoroutine(AnimateMeter(mImgBossHealthFill, mBossPrevHealthPercent, 0));
        }

        mBossHealthMeterCoroutine = AnimateMeter(mImgBossHealthFill, newValue, METER_ANIM_DURATION);
        StartCoroutine(mBossHealthMeterCoroutine);

        mBossPrevHealthPercent = newValue;
    }

    /// <summary>
    /// Unsubscribing first keeps Init's re-subscriptions from stacking duplicate handlers.
    /// </summary>
    void Handle_onLevelReset () {
        Reset();
        Init();
    }

    public void Handle_onTransitionBegin () {
        // Fades the HUD out during a level transition; transition end resets the fade and shows
        // the HUD again.
        UiFadeOut fade = GetComponent<UiFadeOut>();
        fade.Play();
    }

    public void Handle_onTransitionEnd () {
        UiFadeOut fade = GetComponent<UiFadeOut>();
        fade.Reset();
        SetVisible(true, true);
    }

    protected override void OnBackButtonPressed () {
        GameManager.pInstance.PauseGame();
        UIManager.pInstance.ShowPauseMenu();
    }

    public void Reset () {
        // Stopping all coroutines also ends any pending ShowBossHealthMeter wait.
        StopAllCoroutines();
        mLevelManager._onLevelReset -= Handle_onLevelReset;
        mLevelManager._onCoinsCollectedInLevel -= Handle_onCoinsCollectedInLevel;
        mLevelManager._onTransitionBegin -= Handle_onTransitionBegin;
        mLevelManager._onTransitionEnd -= Handle_onTransitionEnd;

        Player._onPlayerHealthUpdate -= OnHealthUpdate;
        Player._onPlayerEnergyUpdate -= OnEnergyUpdate;

        Modifier._onActivateModifier -= OnModifierActivated;
        Modifier._onDeactivateModifier -= OnModifierDeactivated;
        Modifier._onUpdateModifier -= OnModifierUpdate;

        Boss._onBattleBegin -= OnBossBattleBegin;
        Boss._onBattleEnd -= OnBossBattleEnd;
        Boss._onHealthUpdate -= OnBossHealthUpdate;

        InventoryManager.pInstance.RemoveListener(InventoryManager.MISSILES_ITEM_ID, Handle_onUpdateMissiles);
    }

    /// <summary>
    /// Unsubscribes from all events before the base cleanup runs.
    /// </summary>
    public override void Cleanup () {
        Reset();
        base.Cleanup();
    }

}
