/*
 * A pickup that, on its first collision with the player, raises a collision event, starts the
 * wormhole and removes itself.
 */
using UnityEngine;

public class WarpDrive : Entity 
{
    bool mCollidedWithPlayer;


    void Awake()
    {
        mCollidedWithPlayer = false;
    }

    protected void OnCollisionEnter(Collision collision)
    {
        // The flag keeps repeated contacts before removal from acting twice.
        if (collision.gameObject.tag == "Player" && !mCollidedWithPlayer)
        {
            mCollidedWithPlayer = true;
            TriggerEvent(EntityEventType.COLLIDED_OBSTACLE, _itemID, 1);     
            GameManager.pInstance.pLevelManager.ActivateWormHole();
            DestroyObject();
        }
    }    
}
