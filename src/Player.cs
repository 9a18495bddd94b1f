/*
 * Controls the player ship. During the level countdown it only slides the ship in from off-screen.
 * While the level is playing, and the ship is neither dead nor in a wormhole transition, each
 * frame moves it vertically from accelerometer or axis input, holds it inside a fixed viewport
 * band, regenerates health and energy, and ticks down the missile cooldown. Init must run first:
 * it spawns the suit that supplies the maximum health and energy and the skill, grants missiles,
 * and subscribes to level transitions, which Cleanup undoes. Every health and energy change goes
 * through UpdateHealth and UpdateEnergy, which clamp the value and raise static events. Health
 * reaching zero leads to TriggerDeath, and Revive restores full health and energy.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Player : MonoBase
{
    private const int MISSILE_UPGRADE_ITEMID = 0;
    private const int KEY_MISSILE_ITEMID = 104;
    private const int RESPAWN_MISSILE_COUNT = 20;

    /// <summary>
    /// Velocities beyond the threshold in either direction tilt the ship by the angle around x,
    /// eased toward that tilt at the speed rate.
    /// </summary>
    private const float STRAFE_TILT_SPEED = 5.0f;
    private const float STRAFE_TILT_ANGLE = 25.0f;
    private const float STRAFE_TILT_THRESHOLD = 1.6f;
    private const float ACCELEROMETER_MULTIPLIER = 1.0f;

    /// <summary>
    /// Viewport fractions: the ship is held at 0.18 across the screen and between 0.1 and 0.75 up
    /// it; a negative entry x starts it outside the left edge.
    /// </summary>
    public const float VIEWPORT_CLAMP_MINY = 0.1f;
    public const float VIEWPORT_CLAMP_MAXY = 0.75f;
    public const float VIEWPORT_POS_X = 0.18f;
    private const float ENTRY_VIEWPORT_POS_X = -0.3f;

    private const float DAMAGE_SCREENSHAKE_INTENSITY = 0.15f;
    private const float DAMAGE_SCREENSHAKE_DURATION = 0.2f;

    public float _strafeSpeed;
    public Missile _missilePrefab;
    public int _startingMissileCount;
    public float _missileCooldown;
    /// <summary>
    /// Indexed by how many upgrade items are owned minus one, so owning 2 selects element 1; it
    /// needs at least as many entries as the highest owned count.
    /// </summary>
    public int[] _missileCountUpgrades;
    public AudioClip _deathSfx;
    public AudioClip _missileShootSfx;

    private MiningSuit mCurrentSuit;

    /// <summary>
    /// Signed vertical speed in world units per second; its sign also drives the tilt direction and
    /// PlayerAnimController's idle check.
    /// </summary>
    private float mCurrentStrafeVelocity;

    private float mCurrentHealth;
    private float mCurrentEnergy;
    /// <summary>
    /// Seconds accumulated toward the next once-per-second regeneration tick.
    /// </summary>
    private float mHealthRegenTimeDelta;
    private float mEnergyRegenTimeDelta;

    private bool mInvertControls;

    private float mMissileCooldownTimer;

    /// <summary>
    /// Set between the level manager's transition begin and end events; while true, Update skips
    /// movement, regeneration and cooldown.
    /// </summary>
    private bool mWormholeActive;

    private bool mPlayerDead;

    /// <summary>
    /// Multiplies strafe and tilt speed; 1 is normal, and freeze or EMP lower it.
    /// </summary>
    private float mStrafeSpeedModifier;

    #region Properties

    public float pCurrentStrafeVelocity
    {
        get
        {
            return mCurrentStrafeVelocity;
        }
    }

    public MiningSuit pCurrentSuit
    {
        get
        {
            return mCurrentSuit;
        }
    }

    public float pMissileCooldownTimer
    {
        get
        {
            return mMissileCooldownTimer;
        }
    }

    public float pCurrentHealth
    {
        get
        {
            return mCurrentHealth;
        }
    }

    public float pCurrentEnergy
    {
        get
        {
            return mCurrentEnergy;
        }
    }

    #endregion

    #region Events

    /// <summary>
    /// Static, so listeners subscribe on the class rather than on an instance.
    /// </summary>
    public static event PlayerDelegates.OnPlayerTakeDamage _onPlayerTakeDamage;
    public static event PlayerDelegates.OnPlayerHealthUpdate _onPlayerHealthUpdate;
    public static event PlayerDelegates.OnPlayerEnergyUpdate _onPlayerEnergyUpdate;
    public static event PlayerDelegates.OnPlayerDeath _onPlayerDeath;
    public static event PlayerDelegates.OnPlayerRevive _onPlayerRevive;

    /// <summary>
    /// Modifier subscriptions follow the component's enabled state, so a disabled player ignores
    /// modifier changes.
    /// </summary>
    private void OnEnable()
    {
        Modifier._onActivateModifier += Handle_onActivateModifier;
        Modifier._onDeactivateModifier += Handle_onDeactivateModifier;
    }

    private void OnDisable()
    {
        Modifier._onActivateModifier -= Handle_onActivateModifier;
        Modifier._onDeactivateModifier -= Handle_onDeactivateModifier;
    }

    #endregion

    #region MonoBehaviour Methods

    private void Update()
    {
        if (GameManager.pInstance.pLevelManager.pCountdownActive)
        {
            LevelManager levelManager = GameManager.pInstance.pLevelManager;
            // Fraction of the countdown elapsed, from 0 at its start to 1 at its end; with a 3 s
            // countdown and 1.5 s left it is 0.5.
            float enterTime = (levelManager._countdownDuration - levelManager.pCountdownTimer) / levelManager._countdownDuration;
            Vector3 viewport = Camera.main.WorldToViewportPoint(transform.position);
            // Doubling the fraction means the slide finishes halfway through the countdown,
            // because SmoothStep clamps its input at 1; the nested SmoothStep eases it more
            // sharply. At 0.5 elapsed, x is 0.18.
            viewport.x = Mathf.Lerp(ENTRY_VIEWPORT_POS_X, VIEWPORT_POS_X, Mathf.SmoothStep(0.0f, 1.0f, Mathf.SmoothStep(0.0f, 1.0f, enterTime * 2.0f)));

            Vector3 newPosition = Camera.main.ViewportToWorldPoint(viewport);
            // Only the converted y and z are kept; world x is always pinned to 0.
            Vector3 fixedXPosition = new Vector3(0.0f, newPosition.y, newPosition.z);

            transform.position = fixedXPosition;

            // The return keeps movement, clamping and regeneration from fighting the scripted
            // entry.
            return;
        }

        if (!GameManager.pInstance.pLevelManager.pIsPlaying || mPlayerDead || mWormholeActive)
            return;

        ProcessMovement();

        ClampToViewport();

        ProcessRegen();

        // Max keeps the timer at exactly 0 once it runs out, which CanUseMissile checks with
        // equality.
        mMissileCooldownTimer = Mathf.Max(0.0f, mMissileCooldownTimer - Time.deltaTime);
    }

    void OnDestroy()
    {
        // The suit object created in Init is destroyed together with the player.
        if (mCurrentSuit != null)
            Destroy(mCurrentSuit.gameObject);
    }

    #endregion

    /// <summary>
    /// Resets the per-life flags, then builds the suit. Health and energy start at the suit's
    /// maximums, so the suit must be initialised before they are read.
    /// </summary>
    public void Init(int equippedSuitID)
    {
        mPlayerDead = false;
        mStrafeSpeedModifier = 1.0f;
        mMissileCooldownTimer = 0.0f;
        mInvertControls = false;

        GameObject suit = Instantiate(Resources.Load(ItemData.GetResPath(equippedSuitID))) as GameObject;
        mCurrentSuit = suit.GetComponent<MiningSuit>();

        if (mCurrentSuit == null)
            AvDebug.LogError("MiningSuit component is missing on the prefab");

        mCurrentSuit.Init(this);

        Utilities.SetTagOnChildren(gameObject, "Player");

        mCurrentHealth = mCurrentSuit._health;
        mCurrentEnergy = mCurrentSuit._energy;

        // With no upgrade items the inspector's starting count is used; otherwise the upgrade
        // table replaces it entirely.
        int numMissiles = _startingMissileCount;
        if (InventoryManager.pInstance.GetCount(MISSILE_UPGRADE_ITEMID) > 0)
            numMissiles = _missileCountUpgrades[InventoryManager.pInstance.GetCount(MISSILE_UPGRADE_ITEMID) - 1];

        InventoryManager.pInstance.AddItem(KEY_MISSILE_ITEMID, numMissiles, false);

        // These subscriptions are removed in Cleanup, not in OnDisable.
        GameManager.pInstance.pLevelManager._onTransitionBegin += Handle_onTransitionBegin;
        GameManager.pInstance.pLevelManager._onTransitionEnd += Handle_onTransitionEnd;
    }

    private void ProcessMovement()
    {
        if (mPlayerDead)
            return;
            
        // Movement
        if (InputManager._enableAccelerometer)
        {
            float horAccel = InputManager.pHorAccel;
            horAccel *= (mInvertControls) ? -1 : 1;

            // For example, a strafe speed of 10, a 50% freeze and full input give 5 world units
            // per second.
            mCurrentStrafeVelocity = horAccel * ACCELEROMETER_MULTIPLIER * (_strafeSpeed * mStrafeSpeedModifier);

            Vector3 position = transform.position;
            position.y += mCurrentStrafeVelocity * Time.deltaTime;
            transform.position = position;
        }
        else
        {
            float verAxis = 0.0f;
            // The raw axis has no smoothing, so keyboard input jumps straight to full speed.
            verAxis = UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxisRaw("Vertical");
            verAxis *= (mInvertControls) ? -1 : 1;
            mCurrentStrafeVelocity = verAxis * (_strafeSpeed * mStrafeSpeedModifier);

            Vector3 position = transform.position;
            position.y += mCurrentStrafeVelocity * Time.deltaTime;
            transform.position = position;
        }

        // Jump Ability
        if (Input.GetKeyDown(KeyCode.Space))
            ActivateAbility();

        // Rotation
        Vector3 rotation = Vector3.zero;
        // Positive velocity tilts by -25 degrees and negative by +25; within ±1.6 the ship eases
        // back to level.
        if (mCurrentStrafeVelocity > STRAFE_TILT_THRESHOLD)
            rotation.x = -STRAFE_TILT_ANGLE;
        else if (mCurrentStrafeVelocity < -STRAFE_TILT_THRESHOLD)
            rotation.x = STRAFE_TILT_ANGLE;

        // Scaling by the speed modifier also slows the tilt while frozen or under EMP.
        transform.localRotation = Quaternion.Lerp(transform.localRotation, Quaternion.Euler(rotation), STRAFE_TILT_SPEED * mStrafeSpeedModifier * Time.deltaTime);
    }

    /// <summary>
    /// PlayerAnimController uses this to stop the animator during EMP or freeze.
    /// </summary>
    public bool CanPlayIdleAnim()
    {
        if (ModifierController.pInstance.HasActiveModifier(ModifierType.EMP) || ModifierController.pInstance.HasActiveModifier(ModifierType.FREEZE))
            return false;

        return true;
    }

    public bool IsHoldingMagnet()
    {
        return ModifierController.pInstance.HasActiveModifier(ModifierType.MAGNET);
    }

    private void ProcessRegen()
    {
        mHealthRegenTimeDelta += Time.deltaTime;
        // Adds the suit's per-second regeneration once per elapsed second; any time beyond the
        // second is dropped when the timer is reset.
        if (mHealthRegenTimeDelta >= 1.0f)
        {
            UpdateHealth(mCurrentSuit._healthRegen);
            mHealthRegenTimeDelta = 0.0f;
        }

        mEnergyRegenTimeDelta += Time.deltaTime;
        // The energy timer only resets when the suit has positive energy regeneration.
        if (mEnergyRegenTimeDelta >= 1.0f && mCurrentSuit._energyRegen > 0.0f)
        {
            UpdateEnergy(mCurrentSuit._energyRegen);
            mEnergyRegenTimeDelta = 0.0f;
        }
    }

    public void UpdateHealth(float delta)
    {
        // Ignored while dead, which is why Revive clears the dead flag before refilling.
        if (!mPlayerDead)
        {
            float prevHealth = mCurrentHealth;
            // Clamped to between 0 and the suit's maximum. At 95 of 100, a delta of +10 yields
            // 100, and listeners receive (100, 10): the requested delta, not the applied 5.
            mCurrentHealth = Mathf.Clamp(mCurrentHealth + delta, 0.0f, mCurrentSuit._health);

            if (_onPlayerHealthUpdate != null && mCurrentHealth != prevHealth)
                _onPlayerHealthUpdate.Invoke(mCurrentHealth, delta);

            // Exact zero is reachable because the clamp floors any overkill at 0.
            if (mCurrentHealth == 0.0f)
                TriggerDeath();
        }
    }

    /// <summary>
    /// Same clamping and event rule as UpdateHealth, but it also applies while dead.
    /// </summary>
    private void UpdateEnergy(float delta)
    {
        float prevEnergy = mCurrentEnergy;
        mCurrentEnergy = Mathf.Clamp(mCurrentEnergy + delta, 0.0f, mCurrentSuit._energy);

        if (_onPlayerEnergyUpdate != null && mCurrentEnergy != prevEnergy)
            _onPlayerEnergyUpdate.Invoke(mCurrentEnergy, delta);
    }

    public void TakeDamage(float damage, Obstacle source = null)
    {
        // Checks in order: god mode, an invincibility or freeze modifier, then an active shield
        // skill. Any of these discards the hit with no shake or event.
        if (Console._isGodModeOn)
            return;

        if (ModifierController.pInstance.HasActiveModifier(ModifierType.INVINCIBILITY) || ModifierController.pInstance.HasActiveModifier(ModifierType.FREEZE))
            return;

        Skill activeSkill = mCurrentSuit._skill;
        if (activeSkill.pIsActive)
        {
            if (activeSkill._type == SkillType.SHIELD)
            {
                return;
            }
            else if (activeSkill._type == SkillType.SHRINK)
            {
                // Shrink raises the damage by a percentage: 20 damage with 50 additional becomes
                // 30.
                damage += damage * (activeSkill.GetComponent<Shrink>()._additionalDamage / 100.0f);
            }
        }

        if (source != null && source._instaKill)
        {
            // An insta-kill source removes whatever health remains, but the shake and event below
            // still report the computed damage.
            UpdateHealth(-mCurrentHealth);
        }
        else
        {
            UpdateHealth(-damage);
        }

        // A zero-damage hit changes nothing visible: no shake and no damage event.
        if (damage > 0.0f)
        {
            Utilities.ShakeCamera(Camera.main, DAMAGE_SCREENSHAKE_INTENSITY, DAMAGE_SCREENSHAKE_DURATION);

            if (_onPlayerTakeDamage != null)
                _onPlayerTakeDamage.Invoke(damage, source);
        }
    }

    private void TriggerDeath()
    {
        mPlayerDead = true;
        // Disabling the collider stops further hits while dead; Revive re-enables it.
        pCollider.enabled = false;
        if (_deathSfx != null)
            AudioManager.pInstance.PlaySound(_deathSfx);

        if (_onPlayerDeath != null)
            _onPlayerDeath.Invoke();
    }

    public void Revive()
    {
        mPlayerDead = false;
        pCollider.enabled = true;
        // Refills by passing the missing amount as a delta, so the clamp and the update events
        // behave as for any other change.
        UpdateHealth(mCurrentSuit._health - mCurrentHealth);
        UpdateEnergy(mCurrentSuit._energy - mCurrentEnergy);

        // Reviving grants a fixed number of missiles, independent of the starting count or
        // upgrades.
        InventoryManager.pInstance.AddItem(KEY_MISSILE_ITEMID, RESPAWN_MISSILE_COUNT, false);

        mCurrentSuit.ActivateExhaustType(ExhaustType.NORMAL);

        if (_onPlayerRevive != null)
            _onPlayerRevive.Invoke();
    }

    private void ClampToViewport()
    {
        Vector3 viewport = Camera.main.WorldToViewportPoint(transform.position);
        viewport.x = VIEWPORT_POS_X;
        viewport.y = Mathf.Clamp(viewport.y, VIEWPORT_CLAMP_MINY, VIEWPORT_CLAMP_MAXY);

        Vector3 newPosition = Camera.main.ViewportToWorldPoint(viewport);
        Vector3 fixedXPosition = new Vector3(0.0f, newPosition.y, newPosition.z);

        transform.position = fixedXPosition;
    }

    public void ActivateAbility()
    {
        // Energy is deducted only after the skill has activated, and only when both checks pass.
        if (mCurrentSuit._skill.IsReady() && mCurrentEnergy >= mCurrentSuit._skill.pEnergyCost)
        {
            mCurrentSuit._skill.Activate();
            UpdateEnergy(-mCurrentSuit._skill.pEnergyCost);
        }
    }

    public bool CanUseMissile()
    {
        // Adds the EMP restriction on top of the cooldown; UseMissile checks the missile count and
        // cooldown itself.
        return mMissileCooldownTimer == 0.0f && !ModifierController.pInstance.HasActiveModifier(ModifierType.EMP);
    }

    public void UseMissile()
    {
        if (InventoryManager.pInstance.GetNumMissiles() > 0 && mMissileCooldownTimer <= 0.0f)
        {
            GameObject missile = Instantiate(_missilePrefab.gameObject);
            missile.transform.position = transform.position;

            Missile missileCtrl = missile.GetComponent<Missile>();
            missileCtrl.Init();

            if (_missileShootSfx != null)
                AudioManager.pInstance.PlaySound(_missileShootSfx);

            // In god mode no missile is consumed and the cooldown stays at zero, allowing one shot
            // per frame.
            if (!Console._isGodModeOn)
            {
                InventoryManager.pInstance.RemoveItem(KEY_MISSILE_ITEMID, 1, true);
                mMissileCooldownTimer = _missileCooldown;
            }
            else
            {
                mMissileCooldownTimer = 0.0f;
            }
        }
    }

    #region Event Handlers

    private void Handle_onDeactivateModifier(Modifier modifier)
    {
        switch (modifier._type)
        {
            default:
                break;
            case ModifierType.FREEZE:
            case ModifierType.EMP:
                {
                    // Ending either freeze or EMP restores full speed.
                    mStrafeSpeedModifier = 1.0f;
                    break;
                }
            case ModifierType.CONTROL_FLIP:
                mInvertControls = false;
                break;
        }
    }

    private void Handle_onActivateModifier(Modifier modifier)
    {
        switch (modifier._type)
        {
            default:
                break;
            case ModifierType.FREEZE:
                {
                    Freeze freeze = (Freeze) modifier;
                    // A 40% reduction gives a multiplier of 0.6.
                    mStrafeSpeedModifier = 1.0f - freeze._speedReductionPercentage / 100.0f;
                    break;
                }

            case ModifierType.HEALTH:
                {
                    Health health = (Health) modifier;
                    // Refills a percentage of the suit's maximum: 25% of 200 adds 50 health,
                    // clamped by UpdateHealth.
                    UpdateHealth(mCurrentSuit._health * health._refillPercent / 100.0f);
                    break;
                }

            case ModifierType.ENERGY:
                {
                    EnergyRefill energy = (EnergyRefill)modifier;
                    UpdateEnergy(mCurrentSuit._energy * energy._refillPercent / 100.0f);
                    break;
                }

            case ModifierType.EMP:
                {
                    EMP emp = (EMP)modifier;
                    mStrafeSpeedModifier = 1.0f - emp._speedReductionPercent / 100.0f;
                    // Slows the ship and drains a share of maximum energy in one step; the drain
                    // floors at zero.
                    UpdateEnergy(-(mCurrentSuit._energy * emp._energyDrainPercent / 100.0f));
                    break;
                }
            case ModifierType.CONTROL_FLIP:
                mInvertControls = true;
                break;
        }
    }

    public void Handle_onTransitionBegin()
    {
        // Halts the ship's Update processing until the transition end event arrives.
        mWormholeActive = true;
    }

    public void Handle_onTransitionEnd()
    {
        mWormholeActive = false;
    }

    #endregion

    public override void Cleanup()
    {
        // Undoes Init's subscriptions, then lets the suit and base class clean up.
        GameManager.pInstance.pLevelManager._onTransitionBegin -= Handle_onTransitionBegin;
        GameManager.pInstance.pLevelManager._onTransitionEnd -= Handle_onTransitionEnd;
        mCurrentSuit.Cleanup();
        base.Cleanup();
    }

    public void ResetPlayer()
    {

    }
}
