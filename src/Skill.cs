/*
 * Base class for player skills. Activate starts a timed effect; Update then calls the subclass
 * hook ProcessEffect each frame and ends the skill with Deactivate once the upgraded duration has
 * elapsed, and Deactivate starts the cooldown. Static events report activation, per-frame progress
 * and deactivation of every skill to any listener. Duration, energy cost and cooldown are computed
 * in Awake from the base values plus owned upgrades. Static helpers turn an upgrade item's
 * inventory count into levels and costs.
 */
using UnityEngine;
using System.Collections.Generic;


public class Skill : MonoBase
{
    /// <summary>
    /// Static, so one subscription hears every skill instance.
    /// </summary>
    public static event SkillDelegates.OnActivateSkill _onActivateSkill;
    public static event SkillDelegates.OnDeactivateSkill _onDeactivateSkill;
    public static event SkillDelegates.OnUpdateSkill _onUpdateSkill;


    public string _name;
    public SkillType _type;
    public float _duration;
    public float _cooldown;
    public float _energyCost;
    public string _skillIconPath;
    public GameObject _effectVfx;
    public AudioClip _effectSfx;
    public bool _isEffectSfxLoop;

    public int _upgradeItemID;
    public List<SkillUpgrade> _upgrades;


    private bool mIsActive;

    private float mElapsedDuration;
    private GameObject mVfxObj;

    private AudioSource mAudioSource;

    private float mCooldownTimer;

    /// <summary>
    /// These upgraded values are the ones used at run time; _duration, _energyCost and _cooldown
    /// are only their starting points.
    /// </summary>
    private float mUpgradedDuration;
    private float mUpgradedEnergyCost;
    private float mUpgradedCooldown;


    public float pCooldownTimer
    {
        get
        {
            return mCooldownTimer;
        }
    }

    public float pElapsedDuration
    {
        get
        {
            return mElapsedDuration;
        }
    }

    public float pAbilityDuration
    {
        get
        {
            return mUpgradedDuration;
        }
    }

    public float pEnergyCost
    {
        get
        {
            // God mode makes every skill free.
            return Console._isGodModeOn ? 0f : mUpgradedEnergyCost;
        }
    }

    public virtual bool pIsActive
    {
        get
        {
            return mIsActive;
        }
    }

    public GameObject pSuitObject
    {
        get
        {
            return GameManager.pInstance.pLevelManager.pPlayerController.pCurrentSuit.gameObject;
        }
    }


    protected virtual void Awake()
    {
        mIsActive = false;
        mCooldownTimer = 0f;
        ProcessUpgrades();
    }

     
    private void OnEnable()
    {
        // Subscribing here and unsubscribing in OnDisable keeps the static AudioManager event from
        // calling a disabled or destroyed skill.
        AudioManager._onSfxStarted += AudioManager__onSfxStarted;
    }

    /// <summary>
    /// Keeps the AudioSource that AudioManager reported for the skill's own effect sound, and lets
    /// it go once another sound takes it. Deactivate stops that channel.
    /// </summary>
    private void AudioManager__onSfxStarted(AudioSource audioSource)
    {
        mAudioSource = AudioManager.KeepChannel(mAudioSource, audioSource, _effectSfx);
    }

    private void OnDisable()
    {
        AudioManager._onSfxStarted -= AudioManager__onSfxStarted;
    }


    protected virtual void Update()
    {
        if (mIsActive)
        {
            // The effect runs before the duration check, so the last frame still gets it. The
            // update event also fires on the frame the skill deactivates, with elapsed at or past
            // the duration.
            ProcessEffect();

            mElapsedDuration += Time.deltaTime;
            if (mElapsedDuration >= mUpgradedDuration)
            {
                Deactivate();
            }

            if (_onUpdateSkill != null)
            {
                _onUpdateSkill(this, mUpgradedDuration, mElapsedDuration);
            }
        }

        // Ticks every frame and is clamped at zero, so the exact comparison in IsReady can
        // succeed. Deactivate reloads it, so in effect the cooldown counts from the end of the
        // skill.
        mCooldownTimer = Mathf.Max(0, mCooldownTimer - Time.deltaTime);
    }

    /// <summary>
    /// Starts from the base values and adds the first N entries of _upgrades in order, where N is
    /// the owned count of _upgradeItemID. For example, N 2 with entries DURATION 1 and DURATION 2
    /// gives _duration + 3. Values are added as they stand for all three types. N must not exceed
    /// the list length, or GetRange throws.
    /// </summary>
    protected virtual void ProcessUpgrades()
    {
        mUpgradedDuration = _duration;
        mUpgradedEnergyCost = _energyCost;
        mUpgradedCooldown = _cooldown;

        if (_upgrades.Count > 0)
        {
            int count = InventoryManager.pInstance.GetCount(_upgradeItemID);
            List<SkillUpgrade> upgrades = _upgrades.GetRange(0, count);
            foreach (SkillUpgrade upgrade in upgrades)
            {
                switch (upgrade._type)
                {
                    case SkillUpgradeType.DURATION:
                        mUpgradedDuration += upgrade._value;
                        break;

                    case SkillUpgradeType.ENERGY_CONSUMPTION:
                        mUpgradedEnergyCost += upgrade._value;
                        break;

                    case SkillUpgradeType.COOLDOWN_REDUCTION:
                        mUpgradedCooldown += upgrade._value;
                        break;
                }
            }
        }
    }


    public virtual void Activate()
    {
        mIsActive = true;

        if (_onActivateSkill != null)
        {
            _onActivateSkill(this);
        }

        mElapsedDuration = 0f;

        if (_effectVfx != null)
        {
            // The VFX is parented to the player at zero local offset so it follows the player;
            // Deactivate destroys it.
            mVfxObj = Instantiate(_effectVfx);
            mVfxObj.transform.parent = GameManager.pInstance.pLevelManager.pPlayerController.transform;
            mVfxObj.transform.localPosition = Vector3.zero;
            mVfxObj.transform.localRotation = Quaternion.identity;
        }

        if (_effectSfx != null)
        {
            AudioManager.pInstance.PlaySound(_effectSfx, _isEffectSfxLoop);
        }
    }

    public virtual void Deactivate()
    {
        // Calling this while inactive does nothing: no second event and no cooldown restart.
        if (mIsActive)
        {
            mIsActive = false;

            if (_onDeactivateSkill != null)
            {
                _onDeactivateSkill(this);
            }

            Destroy(mVfxObj);

            AudioManager.pInstance.StopChannel(mAudioSource);

            // God mode overrides the cooldown just set, so the skill is ready again at once.
            mCooldownTimer = mUpgradedCooldown;

            if (Console._isGodModeOn)
            {
                mCooldownTimer = 0f;
            }
        }
    }

    public bool IsReady()
    {
        // Ready only when the skill is inactive, fully cooled down and no EMP modifier is active.
        return !mIsActive && mCooldownTimer == 0 && !ModifierController.pInstance.HasActiveModifier(ModifierType.EMP);
    }
 
    /// <summary>
    /// Per-frame hook that Update calls only while the skill is active; it is empty here.
    /// </summary>
    protected virtual void ProcessEffect()
    {

    }


    public static int GetUpgradeCost(int upgradeItemId, int upgradeLevel)
    {
        // Builds the per-level key; for example, level 3 gives "Upgrade3_Cost". int.Parse throws
        // if the item data value is not a whole number.
        string paramKey = "Upgrade#x#_Cost";
        string paramKeyFinal = paramKey.Replace("#x#", upgradeLevel.ToString());
        int cost = int.Parse(ItemData.GetParam(upgradeItemId, paramKeyFinal));
        return cost;
    }

    // Returns -1 if maxed
    public static int GetNextUpgradeCost(int upgradeItemId)
    {
        // The level is the owned count of the upgrade item; for example, level 2 of max 5 returns
        // the cost of level 3.
        int currentLevel = GetCurrentUpgradeLevel(upgradeItemId);
        int maxLevel = ItemData.GetMaxCount(upgradeItemId);
        if (currentLevel < maxLevel)
        {
            return GetUpgradeCost(upgradeItemId, currentLevel + 1);
        }
        else
        {
            return -1;
        }
    }


    public static int GetCurrentUpgradeLevel(int upgradeItemId)
    {
        return InventoryManager.pInstance.GetCount(upgradeItemId);
    }
}
