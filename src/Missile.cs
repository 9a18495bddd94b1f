/*
 * Projectile that damages an Obstacle it collides with, plays a destroy effect at its own position
 * and removes itself. Collisions with objects of any other tag are ignored.
 */
using UnityEngine;

public class Missile : Entity
{
    public float _damage;
    public GameObject _destroyVfx;

    protected const float VFX_SPEED_MULTIPLIER = 3f;

    protected void OnCollisionEnter(Collision collision)
    {
        if(collision.gameObject.tag == "Obstacle")
        {
            Obstacle obstacle = collision.gameObject.GetComponent<Obstacle>();
            obstacle.TakeDamage(_damage);

            // If this hit brought health to exactly 0, the effect is left unparented; otherwise it
            // is attached to the obstacle so it moves with it.
            Transform hitTransform = (obstacle.pCurrentHealth == 0) ? null : obstacle.transform;
            
            ShowDestroyEffect(hitTransform);
            Destroy(gameObject);
        }
    }

    protected void ShowDestroyEffect(Transform parent = null)
    {
        if(_destroyVfx != null)
        {
            GameObject obj = GameObject.Instantiate(_destroyVfx, transform.position, Quaternion.identity);
            if(parent != null)
            {
                obj.transform.parent = parent;
            }
        }
    }
}
