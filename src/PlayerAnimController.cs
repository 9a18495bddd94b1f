/*
 * Drives the player's Animator from Player state and its static events. Each frame it freezes the
 * animator while the player cannot idle-animate, sets the idle flag when strafe velocity is zero
 * and no wormhole transition is active, and fires a roll after 8 seconds of continuous idling.
 * Damage triggers one of three reactions by size, and death plays a random death animation. Its
 * own dead flag stops this until revive.
 */
using UnityEngine;

public class PlayerAnimController : MonoBase
{
    private float mIdleTime;     // time elapsed when player is neither moving up nor down
    private Animator mAnimator;
    private Player mPlayerController;
    private bool mPlayerDead;

    private void Start()
    {
        mPlayerDead = false;
        mPlayerController = GetComponent<Player>();
        if (mPlayerController == null)
            AvDebug.LogError("Cannot find Player component");

        // The events are static, so OnDestroy must unsubscribe or a destroyed component would keep
        // receiving calls.
        Player._onPlayerTakeDamage += Handle_onPlayerTakeDamage;
        Player._onPlayerDeath += Handle_onPlayerDeath;
        Player._onPlayerRevive += Handle_onPlayerRevive;

        mAnimator = GetComponentInChildren<Animator>();
        if (mAnimator == null)
            AvDebug.LogError("Cannot find Animator component");
    }

    void Update()
    {
        if (mPlayerDead)
            return;

        if (mPlayerController.CanPlayIdleAnim())
            mAnimator.speed = 1.0f;
        else
            mAnimator.speed = 0.0f;

        bool movingUp = mPlayerController.pCurrentStrafeVelocity < 0.0f;
        bool movingDown = mPlayerController.pCurrentStrafeVelocity > 0.0f;
        // Any nonzero velocity, or an active wormhole transition, counts as not idle and restarts
        // the idle timer.
        if (!movingUp && !movingDown && !GameManager.pInstance.pLevelManager._wormholeTransition.pIsActive)
        {
            mAnimator.SetBool("idle", true);
            mIdleTime += Time.deltaTime;
        }
        else
        {
            mAnimator.SetBool("idle", false);
            mIdleTime = 0.0f;
        }

        // The timer is cleared when the roll fires, so rolls repeat every 8 idle seconds.
        if (mIdleTime >= 8.0f)
        {
            mIdleTime = 0.0f;
            mAnimator.SetTrigger("roll");
        }
    }

    void OnDestroy()
    {
        Player._onPlayerTakeDamage -= Handle_onPlayerTakeDamage;
        Player._onPlayerDeath -= Handle_onPlayerDeath;
        Player._onPlayerRevive -= Handle_onPlayerRevive;
    }

    // PlayerDelegates
    private void Handle_onPlayerTakeDamage(float damageValue, Obstacle source)
    {
        if (mPlayerDead)
            return;

        string stateName = string.Empty;
        // Up to 10 is light, above 10 up to 20 is medium, and above 20 is heavy; for example, 15
        // picks takeMediumDmg.
        if (damageValue <= 10.0f)
        {
            stateName = "takeLightDmg";
        }
        else if (damageValue > 10.0f && damageValue <= 20.0f)
        {
            stateName = "takeMediumDmg";

        }
        else
        {
            stateName = "takeHeavyDmg";
        }

        mAnimator.SetTrigger(stateName);
        mIdleTime = 0.0f;
    }

    private void Handle_onPlayerDeath()
    {
        // The integer Range excludes its maximum, so this picks deathType1, deathType2 or
        // deathType3.
        int idx_anim = UnityEngine.Random.Range(1, 4);
        string stateName = "deathType"+idx_anim.ToString();
        // Speed is forced back to 1 in case a modifier had frozen the animator, so the death
        // animation plays.
        mAnimator.speed = 1.0f;
        mAnimator.SetBool("idle", false);
        mAnimator.SetTrigger(stateName);
        
        mPlayerDead = true;
    }

    private void Handle_onPlayerRevive()
    {
        mPlayerDead = false;
        mAnimator.SetBool("idle", true);
    }
}
