/*
 * Makes a tentacle obstacle that can hit the player again one second after each hit. It turns off
 * its collider when any boss battle ends, through a static event it joins in Start and leaves in
 * OnDestroy.
 */
using UnityEngine;

public class SpaceSquidTentacle : Obstacle
{
    protected override void Start()
    {
        base.Start();

        Boss._onBattleEnd += Handle_OnBossBattleEnd;
    }

    protected override void OnDestroy()
    {
        Boss._onBattleEnd -= Handle_OnBossBattleEnd;
        base.OnDestroy();
    }

    protected override void ProcessCollisionWithPlayer(Vector3 collisionPoint)
    {
        base.ProcessCollisionWithPlayer(collisionPoint);
        Invoke("ResetCollisionFlag", 1);
    }

    private void ResetCollisionFlag()
    {
        mCollidedWithPlayer = false;
    }

    private void Handle_OnBossBattleEnd(Boss boss)
    {
        pCollider.enabled = false;          // we don't want collision anymore after it gets 'killed'
    }

}
