/*
 * Timed pickup effects. While active, Update adds frame time, calls the ProcessEffect hook for
 * subclasses, and deactivates once elapsed time reaches the base duration plus an upgrade bonus.
 * Static events report activation, per-frame progress and deactivation to listeners. Activate
 * attaches a VFX to the player and plays its sound. Deactivate stops the kept audio channel and
 * destroys both the VFX and the modifier's own GameObject, so each instance runs once.
 */
using UnityEngine;
using System.Collections.Generic;

public class ModifierDelegates
{
    public delegate void OnActivateModifier(Modifier modifier);
    public delegate void OnDeactivateModifier(Modifier modifier);
    public delegate void OnUpdateModifier(Modifier modifier, float totalDuration, float timeElapsed);
}

public class Modifier : MonoBase
{
    public string _name;
    public ModifierType _type;
    public float _effectDuration;
    public GameObject _effectVfx;
    public AudioClip _effectSfx;
    public bool _effectSfxLoop;

    public int _itemID;
    public int _count;
    public bool _expiresOnDeath;
    public List<Modifier> _ignoreList;

    public int[] _durationUpgrades;
    public RuntimeAnimatorController _uiAnim;

    public bool _activatesOnCollect = true;

    private bool mIsActive;
    private float mElapsedDuration;
    private float mUpgradedDurationBonus;

    private GameObject mVfxObj;

    private AudioSource mEffectSfxAudioSource;

    #region DELEGATES
    public static event ModifierDelegates.OnActivateModifier _onActivateModifier;
    public static event ModifierDelegates.OnDeactivateModifier _onDeactivateModifier;
    public static event ModifierDelegates.OnUpdateModifier _onUpdateModifier;
    #endregion

    public virtual Transform pParentTransform
    {
        get { return null; }
    }

    protected virtual void Awake()
    {

        mIsActive = false;
        mElapsedDuration = 0;

        // The inventory count of _itemID serves as a 1-based upgrade level: a count of 2 picks
        // _durationUpgrades[1], and a count of 0 gives no bonus. It is read once here, so later
        // changes to the count don't affect an existing instance.
        if(_durationUpgrades.Length > 0 && InventoryManager.pInstance.GetCount(_itemID) > 0)
        {
            mUpgradedDurationBonus = _durationUpgrades[InventoryManager.pInstance.GetCount(_itemID) - 1];
        }
        else
        {
            mUpgradedDurationBonus = 0;
        }
    }

    void OnEnable()
    {
        // While enabled, this keeps the AudioSource the AudioManager started with this modifier's
        // own sound, and lets it go once another sound takes it. Deactivate stops that channel.
        AudioManager._onSfxStarted += AudioManager__onSfxStarted;
    }

    void AudioManager__onSfxStarted(AudioSource audioSource)
    {
        mEffectSfxAudioSource = AudioManager.KeepChannel(mEffectSfxAudioSource, audioSource, _effectSfx);
    }

    void OnDisable()
    {
        AudioManager._onSfxStarted -= AudioManager__onSfxStarted;
    }

    protected virtual void Update()
    {
        if(mIsActive)
        {
            mElapsedDuration += Time.deltaTime;
            ProcessEffect();

            // With _effectDuration 10 and a bonus of 5, expiry comes at 15 seconds.
            if(mElapsedDuration >= _effectDuration + mUpgradedDurationBonus)
            {
                Deactivate();
            }

            // Runs even on the expiry frame, after _onDeactivateModifier, because Destroy only
            // takes effect at the end of the frame.
            if(_onUpdateModifier != null)
            {
                _onUpdateModifier(this, _effectDuration + mUpgradedDurationBonus, mElapsedDuration);
            }
        }
    }

    public virtual void Activate()
    {
        // Elapsed time is not reset here; the zero set in Awake is the starting point.
        mIsActive = true;

        if(_onActivateModifier != null)
        {
            _onActivateModifier(this);
        }

        if (_effectVfx != null)
        {
            mVfxObj = Instantiate(_effectVfx);
            mVfxObj.transform.parent = GameManager.pInstance.pLevelManager.pPlayerController.transform;
            mVfxObj.transform.localPosition = Vector3.zero;
            mVfxObj.transform.localRotation = Quaternion.identity;
        }

        if(_effectSfx != null)
        {
            AudioManager.pInstance.PlaySound(_effectSfx, _effectSfxLoop);
        }
    }

    public virtual void Deactivate()
    {
        mIsActive = false;

        if(_onDeactivateModifier != null)
        {
            _onDeactivateModifier(this);
        }

        AudioManager.pInstance.StopChannel(mEffectSfxAudioSource);

        Destroy(mVfxObj);
        Destroy(gameObject);
    }

    /// <summary>
    /// Empty hook, called every active frame before the expiry check.
    /// </summary>
    protected virtual void ProcessEffect()
    {
    }
}
