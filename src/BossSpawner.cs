/*
 * Spawns the bosses listed in _initialBossSequence in order, one per request, and then defers to
 * the base spawner's normal choice.
 */
using UnityEngine;

public class BossSpawner: EntitySpawner
{
    public Boss[] _initialBossSequence;

    private int mCurrentBossIndex;

    public override void Init(EntityManager manager)
    {
        base.Init(manager);

        mCurrentBossIndex = 0;
    }

    protected override Entity GetEntityToSpawn()
    {
        if (mCurrentBossIndex < _initialBossSequence.Length)
            return _initialBossSequence[mCurrentBossIndex++];

        return base.GetEntityToSpawn();
    }
}
