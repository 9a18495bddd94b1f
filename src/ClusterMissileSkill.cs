/*
 * Fires a burst of missiles while the skill is active. Activate resets a counter and a timer. Each
 * frame, ProcessEffect, driven by Skill.Update, spawns one missile whenever the timer has run out,
 * until _count missiles are out.
 */
using UnityEngine;

public class ClusterMissileSkill : Skill
{
    public int _count;
    public float _interval;
    public ClusterMissile _missilePrefab;

    private int mSpawnedCount;
    private float mSpawnTimer;


    public override void Activate()
    {
        base.Activate();

        mSpawnedCount = 0;
        mSpawnTimer = 0;
    }


    protected override void ProcessEffect()
    {
        mSpawnTimer = Mathf.Max(0, mSpawnTimer - Time.deltaTime);
        // The timer starts at zero, so the first missile leaves on the first active frame. With
        // _count 3 and _interval 0.5, missiles go out at about 0, 0.5 and 1 s, but only if the
        // skill lasts that long.
        if (mSpawnedCount < _count && mSpawnTimer == 0f)
        {
            SpawnMissile();
            mSpawnTimer = _interval;
            mSpawnedCount++;
        }
    }


    private void SpawnMissile()
    {
        GameObject missileGO = Instantiate(_missilePrefab.gameObject);
        
        if (_effectSfx != null)
        {
            AudioManager.pInstance.PlaySound(_effectSfx, false);
        }

        missileGO.transform.position = GameManager.pInstance.pLevelManager.pPlayerController.transform.position;

        // Integer Random.Range excludes the upper bound, so the pitch jitter added on top of the
        // player's rotation is -10 to 9 degrees.
        int randomEulerX = UnityEngine.Random.Range(-10, 10);
        Quaternion rot = GameManager.pInstance.pLevelManager.pPlayerController.transform.rotation;
        rot *= Quaternion.Euler(randomEulerX, 0f, 0f);
        missileGO.transform.rotation = rot;
        ClusterMissile clusterMissile = missileGO.GetComponent<ClusterMissile>();
        clusterMissile.Init();
    }
}
