/*
 * An obstacle that attacks in three timed phases, with mTimer advanced in ProcessMovement and read
 * by ProcessState to switch phases. First it slides from its spawn point to x = 0, 2.3 units
 * nearer on z, over 0.15 seconds. Next it re-aims its move direction at the player every frame for
 * one second. Then it flies straight along the last aim at the speed saved in Init. Init must run
 * first, because it captures the start position, the player and the boss-battle-end subscription.
 * Touching the player deals the base damage and then activates the EMP modifier prefab.
 */
using UnityEngine;

public class EmpMissile : Obstacle
{
    public enum EmpMissileState
    {
        ALIGNING,
        TARGETING,
        FIRING
    };

    private const float TARGET_ACQUIRE_DURATION = 1;
    private const float ALIGN_DURATION = 0.15f;
    private const float ALIGN_POSITION_OFFSET_Z = -2.3f;
    private const string EMP_PREFAB_PATH = "Prefabs/Modifiers/EMPMissile_PirateShip";

    private EmpMissileState mCurrentState;
    /// <summary>
    /// Seconds spent in the current phase; every state change resets it to zero so each phase is
    /// timed from its own start.
    /// </summary>
    private float mTimer;
    private Vector3 mStartPos;
    private Player mPlayerController;
    /// <summary>
    /// _speed as captured at Init, written back to _speed when firing begins.
    /// </summary>
    private float mInitialSpeed;

    protected override void Update()
    {
        base.Update();
        ProcessState();
    }

    protected override void OnDestroy()
    {
        // Unsubscribing here and in Cleanup keeps the static event from holding a destroyed
        // missile; removing a handler twice has no effect on a C# event.
        Boss._onBattleEnd -= Handle_OnBossBattleEnd;
        base.OnDestroy();
    }

    #region Public Methods

    public override void Init()
    {
        base.Init();
        mStartPos = transform.position;
        mTimer = 0;
        mInitialSpeed = _speed;
        mCurrentState = EmpMissileState.ALIGNING;
        mPlayerController = GameManager.pInstance.pLevelManager.pPlayerController;
        Boss._onBattleEnd += Handle_OnBossBattleEnd;
    }

    #endregion

    #region Protected Methods

    protected override void ProcessMovement()
    {
        switch (mCurrentState)
        {
            case EmpMissileState.ALIGNING:
            {
                // X is forced to 0 and y kept, e.g. start (3, 1, 10) lerps toward (0, 1, 7.7);
                // Lerp clamps t at 1, so the missile rests at the target until ProcessState
                // switches phase.
                Vector3 alignTarget = new Vector3(0, mStartPos.y, mStartPos.z + ALIGN_POSITION_OFFSET_Z);
                transform.position = Vector3.Lerp(mStartPos, alignTarget, mTimer / ALIGN_DURATION);
                break;
            }
            case EmpMissileState.TARGETING:
            {
                Vector3 playerPos = mPlayerController.transform.position;   
                // Left unnormalized; FIRING normalizes it, so only its direction matters and the
                // final aim is whatever was set on the last targeting frame.
                _moveDirection = playerPos - transform.position;
                break;
            }
            case EmpMissileState.FIRING:
            {
                // Moves pCurrentSpeed units per second along the frozen aim without re-targeting,
                // so a player who moves after targeting can dodge.
                transform.position += pCurrentSpeed * Time.deltaTime * _moveDirection.normalized;
                break;
            }
        }

        // Advanced after movement, so the first aligning frame lerps with t = 0 from the exact
        // start position.
        mTimer += Time.deltaTime;
    }

    protected override void ProcessCollisionWithPlayer(Vector3 collisionPoint)
    {
        base.ProcessCollisionWithPlayer(collisionPoint);
        ModifierController.pInstance.ActivateModifier(EMP_PREFAB_PATH);
    }

    #endregion

    #region Private Methods

    private void ProcessState()
    {
        switch (mCurrentState)
        {
            case EmpMissileState.ALIGNING:
            {
                if (mTimer >= ALIGN_DURATION)
                {
                    mCurrentState = EmpMissileState.TARGETING;
                    mTimer = 0;
                }
                break;
            }
            case EmpMissileState.TARGETING:
            {
                // Checked in Update after base.Update, so the phase switch takes effect on the
                // following frame's movement.
                if (mTimer >= TARGET_ACQUIRE_DURATION)
                {
                    mCurrentState = EmpMissileState.FIRING;
                    _speed = mInitialSpeed;
                    mTimer = 0;
                }
                break;
            }
        }
    }

    private void Handle_OnBossBattleEnd(Boss boss)
    {
        // Ending the boss battle removes any missile still in flight.
        DestroyObject();
    }

    public override void Cleanup()
    {
        Boss._onBattleEnd -= Handle_OnBossBattleEnd;
        base.Cleanup();
    }

    #endregion
}
