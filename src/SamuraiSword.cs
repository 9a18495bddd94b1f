/*
 * After each player hit, spawns the hit effect at the contact point and clears the collision flag
 * one second later, so the sword can hit again.
 */
using UnityEngine;

public class SamuraiSword : Obstacle
{
    public GameObject       _swordHitVfx;

    protected override void ProcessCollisionWithPlayer(Vector3 collisionPoint)
    {
        base.ProcessCollisionWithPlayer(collisionPoint);

        Instantiate(_swordHitVfx, collisionPoint, Quaternion.identity);
        Invoke("ResetCollisionFlag", 1);
    }

    private void ResetCollisionFlag()
    {
        mCollidedWithPlayer = false;
    }
}
