/*
 * A hazard entity that damages the player on contact and can itself be damaged, destroyed or
 * evaded, each raising an entity event. Physical collisions and trigger contacts take different
 * paths when the player's suit skill is active. Phase ignores both. Shield destroys the obstacle
 * on collision but is ignored as a trigger. Midas Touch turns a destroyable obstacle into coins on
 * collision only. Otherwise ProcessCollisionWithPlayer applies damage and sets
 * mCollidedWithPlayer, which blocks repeat hits and stops the obstacle from counting as evaded
 * when it reaches the boundary.
 */
using UnityEngine;

public class Obstacle : Entity
{
    protected const float VFX_SPEED_MULTIPLIER = 3f;

    public float _hitpoints;
    public bool _instaKill;
    public float _damage;
    /// <summary>
    /// When false, the obstacle survives hitting the player and shielded collisions, and Midas
    /// Touch does not convert it.
    /// </summary>
    public bool _destroyedOnHit = true;
    public GameObject _destroyVfx;
    public AudioClip _destroySfx;

    public float pCurrentHealth
    {
        get { return mCurrentHealth; }
    }

    protected float mCurrentHealth;
    protected bool mCollidedWithPlayer;

    protected override void Start()
    {
        base.Start();
        Utilities.SetTagOnChildren(gameObject, "Obstacle");
        // Health starts full at _hitpoints; TakeDamage counts it down.
        mCurrentHealth = _hitpoints;
    }

    private void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == "Player" && !mCollidedWithPlayer)
        {
            Skill playerSkill = GameManager.pInstance.pLevelManager.pPlayerController.pCurrentSuit._skill;
            if (playerSkill.pIsActive)
            {
                switch (playerSkill._type)
                {
                    case SkillType.PHASE:
                        return;
                    case SkillType.SHIELD: 
                    {
                        if (_destroyedOnHit)
                        {
                            DestroyObject();
                        }
                        // A shield blocks damage whether or not the obstacle is destroyed.
                        return;
                    }
                    case SkillType.MIDAS_TOUCH: 
                    {
                        if (_destroyedOnHit)
                        {
                            MidasTouch midasTouch = (MidasTouch)playerSkill;
                            // Give Player Some coins for this
                            InventoryManager.pInstance.AddCoins(Mathf.RoundToInt(_damage * midasTouch._coinConversionFactor));
                            // Instantiate particle effect explosion of some sorts
                            Instantiate(midasTouch._coinGenerateVFX, transform.position, Quaternion.identity);
                            // Destroy obstacle
                            base.DestroyObject();
                            return;
                        }                    
                        // A non-destroyable obstacle leaves the switch and damages the player as
                        // usual despite Midas Touch.
                        break;
                    }
                }
            }

            // Uses the first contact point only.
            Vector3 collisionPoint = collision.contacts[0].point;
            ProcessCollisionWithPlayer(collisionPoint);
        }
    }

    private void OnTriggerEnter(Collider collider)
    {
        if (collider.gameObject.tag == "Player" && !mCollidedWithPlayer)
        {
            Skill playerSkill = GameManager.pInstance.pLevelManager.pPlayerController.pCurrentSuit._skill;
            if (playerSkill.pIsActive)
            {
                if (playerSkill._type == SkillType.PHASE || playerSkill._type == SkillType.SHIELD)
                {
                    return;
                }
            }
            // Triggers give no contact point, so the player's position stands in as the hit
            // location.
            ProcessCollisionWithPlayer(collider.transform.position);
        }
    }

    protected virtual void ProcessCollisionWithPlayer(Vector3 collisionPoint)
    {
        // Damage is dealt before the flag is set, and the flag then prevents any further damage
        // from this obstacle.
        GameManager.pInstance.pLevelManager.pPlayerController.TakeDamage(_damage, this);
        mCollidedWithPlayer = true;
        TriggerEvent(EntityEventType.COLLIDED_OBSTACLE, _itemID, 1);

        if (_destroyedOnHit)
        {
            ShowDestroyEffect();
            // Removes the object directly instead of calling DestroyObject, so subclasses
            // overriding DestroyObject are bypassed here.
            Destroy(gameObject);
        }
    }

    public virtual void TakeDamage(float damage)
    {
        // Health is clamped at zero, e.g. 5 health taking 8 damage ends at 0 and triggers the
        // destroyed event.
        mCurrentHealth = Mathf.Max(0, mCurrentHealth - damage);
        if (mCurrentHealth == 0)
        {
            TriggerEvent(EntityEventType.DESTROYED_OBSTACLE, _itemID, 1);
            DestroyObject();
        }
    }

    public override void DestroyObject()
    {
        ShowDestroyEffect();
        base.DestroyObject();
    }

    protected virtual void ShowDestroyEffect()
    {
        if (_destroyVfx != null)
        {
            GameObject vfx = Instantiate(_destroyVfx, transform.position, Quaternion.identity);
            MovingObject movingVfx = vfx.AddComponent<MovingObject>();
            // Zero speed keeps the effect in place; the direction is set but has no effect at that
            // speed.
            movingVfx._speed = 0;
            movingVfx._moveDirection = new Vector3(0, 0, -1);
        }
        if(_destroySfx != null)
        {
            AudioManager.pInstance.PlaySound(_destroySfx);
        }
    }

    public override void OnHitBoundary(GameObject collidedObject = null)
    {
        if (!mCollidedWithPlayer)
        {
            // An obstacle counts as evaded only when it reaches the boundary without having hit
            // the player.
            TriggerEvent(EntityEventType.EVADED_OBSTACLE, _itemID, 1);
        }

        base.OnHitBoundary(collidedObject);
    }
}
