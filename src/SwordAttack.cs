/*
 * Runs the sword attack as an Attack whose Trigger spawns no projectiles. It picks a spawn point,
 * fires that point's animation trigger and the attack sound, then waits _delayUntilNextAttack
 * before setting a random cooldown and clearing the in-progress flag that IsReady checks.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class SwordAttack : Attack
{
    // extra variables to spawn VFX
    public GameObject       _swordFlameVFX;           /* FOR SWORD ANIMATION */
    public GameObject       _swordSlashVFX;             /* FOR BOSS ATTACK PLAYER ANIMATION */
    public float            _swordFlameVfxDelay;
    public float            _swordFlameVfxDuration;
    public float            _swordSlashVfxDelay;
    public float            _swordSlashVfxDuration;

    public SwordAttack()
    {
    } // SwordAttack()

    public override void Init(BossAnimController animController)
    {
        base.Init(animController);

        
    }

    public override IEnumerator Trigger()
    {
        mAttackInProgress = true;

        // Unless _sequentialFire is set, this list holds one randomly chosen spawn point, so index
        // 0 is that pick.
        List<AttackSpawnPoint> spawnPoints = GetAttackSpawnPoints();
        AttackSpawnPoint activeSpawnPoint = spawnPoints[ 0 ];


        // trigger attack anim (if it has one)
        if (!string.IsNullOrEmpty(activeSpawnPoint._animTriggerName))
        {
            mAnimController.TriggerAnim(activeSpawnPoint._animTriggerName);
        }

        // play attack sfx
        if (_attackSfx != null)
        {
            AudioManager.pInstance.PlaySound(_attackSfx, false);
        }

        yield return new WaitForSeconds(_delayUntilNextAttack);
        
        mAttackTimer = _attackInterval.GetRandom();
        mAttackInProgress = false;
    }
}
