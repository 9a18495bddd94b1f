using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class ShurikenAttack : Attack
{
    /// <summary>
    /// Each wave fires one shuriken per listed viewport Y.
    /// </summary>
    [System.Serializable]
    public class ShurikenWaveConfig
    {
        public float[]      _targetViewPosY;
    }


    public ShurikenWaveConfig[]     _waveConfig;
    public float                    _waveInterval;

    private int                     mCurrentWaveIndex;
    private int                     mNextWaveIndex;
    private Vector3                 mRefTargetPosition;

    public ShurikenAttack()
    {
    } // ShurikenAttack()

    /// <summary>
    /// The reference point's viewport X and depth are captured once here from the player's
    /// position; later waves only replace Y, so they aim at that captured X even if the player
    /// moves.
    /// </summary>
    public override void Init(BossAnimController animController)
    {
        base.Init(animController);

        // store the target view position based on the current player position
        Vector3     playerPosition = GameManager.pInstance.pLevelManager.pPlayerController.transform.position;
        mRefTargetPosition = Camera.main.WorldToViewportPoint(playerPosition);
    }

    /// <summary>
    /// Fires every wave from one random spawn point. With no prefab it skips all waves and
    /// animations and only waits out the trailing delay.
    /// </summary>
    public override IEnumerator Trigger()
    {
        mAttackInProgress = true;

        List<AttackSpawnPoint> spawnPoints = GetAttackSpawnPoints();
        AttackSpawnPoint activeSpawnPoint = spawnPoints[ 0 ];

        // show the projectile
        if (_projectilePrefab != null)
        {
            // trigger attack anim (if it has one)
            for (int currentWaveIndex = 0; currentWaveIndex < _waveConfig.Length; ++currentWaveIndex)
            {
                if (!string.IsNullOrEmpty(activeSpawnPoint._animTriggerName))
                {
                    AvDebug.Log("Triggering shuriken toss anim.");
                    mAnimController.TriggerAnim(activeSpawnPoint._animTriggerName);
                }

                // wait for a bit until we "spawn" the projectile based on spawnpoint data
                yield return new WaitForSeconds(activeSpawnPoint._spawnDelayAfterAnim);

                ShurikenWaveConfig      currWave = _waveConfig[ currentWaveIndex ];
                foreach (float viewPosY in currWave._targetViewPosY)
                {
                    GameObject      projectileObj = Object.Instantiate(_projectilePrefab);
                    projectileObj.transform.position = activeSpawnPoint._transform.position;

                    Obstacle        projectile = projectileObj.GetComponent<Obstacle>();

                    // set the projectile's target position via a move direction (we fire it towards the target view position)
                    //  we assume that the target viewport position is in the same x viewport as the spawn transform position
                    mRefTargetPosition.y = viewPosY;
                    // Viewport Y runs from 0 at the bottom to 1 at the top; the stored Z keeps the
                    // world point at the player's depth.
                    Vector3     worldPos = Camera.main.ViewportToWorldPoint(mRefTargetPosition);

                    // set the move direction
                    projectile._moveDirection = (worldPos - projectileObj.transform.position).normalized;

                    projectile.Init();
                    mEntityManager.OnEntitySpawn(projectile, false);

					// play attack sfx
                    if (_attackSfx != null)
                    {
                        AudioManager.pInstance.PlaySound(_attackSfx, false);
                    }
                }

                // No wave interval follows the last wave.
                if (currentWaveIndex < _waveConfig.Length - 1)
                {
                    // wait for a bit before we launch next wave
                    yield return new WaitForSeconds(_waveInterval);
                }
            }
        }
        
        yield return new WaitForSeconds(_delayUntilNextAttack);
        
        mAttackTimer = _attackInterval.GetRandom();
        mAttackInProgress = false;
    }
}
