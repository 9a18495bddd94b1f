/*
 * Obstacle that adds an optional effect and sound to the base handling of a player collision.
 */
using UnityEngine;

public class Blockade : Obstacle
{
    public GameObject _collideVfx;
    public AudioClip _collideSfx;

    protected override void ProcessCollisionWithPlayer( Vector3 collisionPoint )
    {
        base.ProcessCollisionWithPlayer( collisionPoint );

        // If there's a fx prefab assigned, instatiate it.
        if( _collideVfx != null )
        {
            GameObject vfxObj = Instantiate( _collideVfx, collisionPoint, Quaternion.identity );
            // The effect is parented to the blockade, so it moves and is destroyed along with it.
            vfxObj.transform.parent = this.transform;
        }
        if( _collideSfx != null )
        {
            AudioManager.pInstance.PlaySound( _collideSfx, false );
        }
    }
}
