using UnityEngine;
using System.Collections;

public class LevelManagerDelegates
{
    public delegate void OnLevelEnd();
    public delegate void OnLevelReset();
    public delegate void OnCoinsCollectedInLevel();
    public delegate void OnTransitionBegin();
    public delegate void OnTransitionEnd();
}

/// <summary>
/// Runs one level: starts the player, entities and HUD, the joystick help on the first run, then the
/// countdown; measures time, speed, distance and coins while playing; handles death, continue, level
/// end and the wormhole.
/// </summary>
public class LevelManager : MonoBase
{
    private const string JOYSTICK_HELP_SHOWN_KEY = "JOYSTICK_HELP_SHOWN";
    // Metres covered per second at game speed 1.
    private const float DISTANCE_PER_SPEED_UNIT = 10.0f;

    public Player _playerController;
    public EntityManager _entityManager;
    public WormholeTransition _wormholeTransition;
    public HUD _hud;
    public Countdown _countdown;
    public JoystickHelp _joystickHelp;

    public float _countdownDuration;
    public float _initialGameSpeed;
    public float _maxGameSpeed;
    // Game speed gained per second of play.
    public float _gameSpeedIncreaseRate;
    public int _numGemsToContinue;

    private static bool mIsReady;

    private bool mCountdownActive;
    private float mCountdownTimer;
    private bool mIsPlaying;
    private bool mPlayerDead;
    private bool mWormholeActive;
    private bool mLevelEnded;

    private float mBaseGameSpeed;
    private float mCurrentGameSpeed;
    private float mElapsedTime;
    private float mDistanceCovered;
    private int mCoinsCollected;

    #region Events
    public static event LevelManagerDelegates.OnLevelEnd _onLevelEnd;
    public event LevelManagerDelegates.OnLevelReset _onLevelReset;
    public event LevelManagerDelegates.OnCoinsCollectedInLevel _onCoinsCollectedInLevel;
    public event LevelManagerDelegates.OnTransitionBegin _onTransitionBegin;
    public event LevelManagerDelegates.OnTransitionEnd _onTransitionEnd;
    #endregion

    #region Properties
    /// <summary>
    /// True from the end of the level's start-up until the level is destroyed.
    /// </summary>
    public static bool pIsReady
    {
        get { return mIsReady; }
    }

    public Player pPlayerController
    {
        get { return _playerController; }
    }

    public bool pCountdownActive
    {
        get { return mCountdownActive; }
    }

    /// <summary>
    /// Seconds left of the countdown, from _countdownDuration down to 0.
    /// </summary>
    public float pCountdownTimer
    {
        get { return mCountdownTimer; }
    }

    /// <summary>
    /// True once the countdown ends, false while the player is dead.
    /// </summary>
    public bool pIsPlaying
    {
        get { return mIsPlaying; }
    }

    /// <summary>
    /// The base speed with the SPEED modifier and a speed-changing skill applied; 0 while dead.
    /// </summary>
    public float pCurrentGameSpeed
    {
        get { return mCurrentGameSpeed; }
    }

    public float pElapsedTime
    {
        get { return mElapsedTime; }
    }

    public float pDistanceCovered
    {
        get { return mDistanceCovered; }
    }

    public int pCoinsCollected
    {
        get { return mCoinsCollected; }
    }

    public int pNumGemsToContinue
    {
        get { return _numGemsToContinue; }
    }
    #endregion

    #region MonoBehaviour Methods
    private void Awake()
    {
        GameManager.pInstance.pLevelManager = this;

        mBaseGameSpeed = _initialGameSpeed;
        mCurrentGameSpeed = _initialGameSpeed;

        Player._onPlayerDeath += Handle_onPlayerDeath;
        Modifier._onActivateModifier += Handle_onActivateModifier;
        InventoryManager.pInstance.AddListener(InventoryManager.COINS_ITEM_ID, Handle_onCoinsUpdate);
    }

    /// <summary>
    /// Waits a frame so the HUD and the joystick help have looked up their widgets in their own Start.
    /// </summary>
    private IEnumerator Start()
    {
        yield return null;

        _playerController.Init(PlayerData.pInstance.GetEquippedSuit());
        _entityManager.Init(this);
        _hud.Init();
        mIsReady = true;

        if (GameSaveUtil.GetValue(JOYSTICK_HELP_SHOWN_KEY) == null)
        {
            GameSaveUtil.SetValue(JOYSTICK_HELP_SHOWN_KEY, true);
            _joystickHelp.Show(StartCountdown);
        }
        else
        {
            // Not needed after the first run; removed so it does not sit above the HUD for the back key.
            Destroy(_joystickHelp.gameObject);
            StartCountdown();
        }
    }

    private void Update()
    {
        if (mCountdownActive)
        {
            mCountdownTimer = Mathf.Max(0.0f, mCountdownTimer - Time.deltaTime);
            if (mCountdownTimer == 0.0f)
            {
                mCountdownActive = false;
                mIsPlaying = true;
            }
        }

        if (mIsPlaying)
        {
            mElapsedTime += Time.deltaTime;
            if (mBaseGameSpeed < _maxGameSpeed)
            {
                mBaseGameSpeed = Mathf.Min(mBaseGameSpeed + _gameSpeedIncreaseRate * Time.deltaTime, _maxGameSpeed);
            }
        }

        UpdateGameSpeed();

        if (mIsPlaying)
        {
            mDistanceCovered += mCurrentGameSpeed * Time.deltaTime * DISTANCE_PER_SPEED_UNIT;
        }
    }

    private void OnDestroy()
    {
        mIsReady = false;

        Player._onPlayerDeath -= Handle_onPlayerDeath;
        Modifier._onActivateModifier -= Handle_onActivateModifier;
        InventoryManager.pInstance.RemoveListener(InventoryManager.COINS_ITEM_ID, Handle_onCoinsUpdate);

        // Drops the entity manager's static subscriptions along with its entities.
        _entityManager.Cleanup();

        if (GameManager.pInstance != null && GameManager.pInstance.pLevelManager == this)
        {
            GameManager.pInstance.pLevelManager = null;
        }
    }
    #endregion

    private void StartCountdown()
    {
        mCountdownActive = true;
        mCountdownTimer = _countdownDuration;
        _countdown.Init(_countdownDuration);
    }

    /// <summary>
    /// SPEED adds its percentage (negative slows); an active TimeWarp or Phase skill multiplies by
    /// its value (below 1 slows).
    /// </summary>
    private void UpdateGameSpeed()
    {
        if (mPlayerDead)
        {
            mCurrentGameSpeed = 0.0f;
            return;
        }

        float speed = mBaseGameSpeed;

        // The modifier and skill checks need the suit, which exists once the level has started up.
        if (mIsReady)
        {
            Modifier modifier;
            if (ModifierController.pInstance.HasActiveModifier(ModifierType.SPEED, out modifier))
            {
                speed += speed * ((GameSpeed)modifier)._speedChangePercent / 100.0f;
            }

            Skill skill = _playerController.pCurrentSuit._skill;
            if (skill.pIsActive && skill is TimeWarp)
            {
                speed *= ((TimeWarp)skill)._timeSlowValue;
            }
            else if (skill.pIsActive && skill is Phase)
            {
                speed *= ((Phase)skill)._speedChangeValue;
            }
        }

        mCurrentGameSpeed = speed;
    }

    public bool CanAllowSpawn()
    {
        return mIsPlaying && !mWormholeActive;
    }

    /// <summary>
    /// The cheat panel's speed step; the base speed never drops below 0.
    /// </summary>
    public void IncreaseGameSpeed(float delta)
    {
        mBaseGameSpeed = Mathf.Max(0.0f, mBaseGameSpeed + delta);
    }

    /// <summary>
    /// Revives the player and goes on; GameManager calls it once the continue is paid.
    /// </summary>
    public void ContinueLevel()
    {
        mPlayerDead = false;
        mIsPlaying = true;
        _playerController.Revive();
    }

    /// <summary>
    /// Game over: raises _onLevelEnd once.
    /// </summary>
    public void EndLevel()
    {
        if (!mLevelEnded)
        {
            mLevelEnded = true;
            if (_onLevelEnd != null)
            {
                _onLevelEnd();
            }
        }
    }

    /// <summary>
    /// Raised before GameManager reloads the level to start the run over.
    /// </summary>
    public void ResetLevel()
    {
        if (_onLevelReset != null)
        {
            _onLevelReset();
        }
    }

    /// <summary>
    /// Starts the wormhole once: entities leave, spawning stops until OnWormholeComplete.
    /// </summary>
    public void ActivateWormHole()
    {
        if (mWormholeActive)
        {
            return;
        }

        mWormholeActive = true;

        if (_onTransitionBegin != null)
        {
            _onTransitionBegin();
        }

        // Each entity is destroyed on its own, so the entity manager drops it (and its spawn weight
        // and exclusive slot) through its destroy event.
        foreach (Entity entity in _entityManager.pActiveEntities.ToArray())
        {
            entity.Cleanup();
        }

        _wormholeTransition.StartTransition();
    }

    public void OnWormholeComplete()
    {
        mWormholeActive = false;

        if (_onTransitionEnd != null)
        {
            _onTransitionEnd();
        }
    }

    #region Event Handlers
    private void Handle_onPlayerDeath()
    {
        mPlayerDead = true;
        mIsPlaying = false;
        UIManager.pInstance.ShowReviveScreen();
    }

    private void Handle_onActivateModifier(Modifier modifier)
    {
        if (modifier._type == ModifierType.WORMHOLE)
        {
            ActivateWormHole();
        }
    }

    /// <summary>
    /// Counts only the coins added while this level runs.
    /// </summary>
    private void Handle_onCoinsUpdate(int newValue, int delta)
    {
        if (delta > 0)
        {
            mCoinsCollected += delta;
            if (_onCoinsCollectedInLevel != null)
            {
                _onCoinsCollectedInLevel();
            }
        }
    }
    #endregion
}
