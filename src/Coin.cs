/*
 * Handles a collectible coin that drifts with its base movement and is pulled toward a target once
 * a magnetic field reaches it. On player contact it adds its value, scaled by an active coin
 * multiplier, to the inventory, plays feedback and destroys itself.
 */
using UnityEngine;

public class Coin : Entity
{
    public int          _coinValue;
    public GameObject   _pickupAnim;
    public AudioClip    _pickupSound;

    private Transform mTargetObject;
    private bool      mIsMagneticFieldOn;
    private bool      mCollidedWithPlayer;
       
    protected override void Start()
    {
        base.Start();

        mCollidedWithPlayer = false;

        Utilities.SetTagOnChildren(gameObject, "Gem");
        Init();
    }

    protected void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == "Player" && !mCollidedWithPlayer)
        {
            // The flag is set before the phase-skill check, so a coin touched while that skill is
            // active ignores every later contact too.
            mCollidedWithPlayer = true;

            Skill   skill = GameManager.pInstance.pLevelManager.pPlayerController.pCurrentSuit._skill;
            if (skill.pIsActive && skill._type == SkillType.PHASE)
            {
                return;
            }

            int coinValue = _coinValue;
            Modifier    modifier;
            if (ModifierController.pInstance.HasActiveModifier(ModifierType.COIN_MULTIPLIER, out modifier))
            {
                // For example, a value of 5 with a multiplier of 2 adds 10 coins.
                coinValue *= ((CoinMultiplier)modifier)._multiplier;
            }
            InventoryManager.pInstance.AddCoins(coinValue);

            AudioManager.pInstance.PlaySound(_pickupSound, false);
            ShowPickupAnim();
            // The event reports a count of 1 per coin, whatever its value.
            TriggerEvent(EntityEventType.ACQUIRED_COLLECTIBLE, InventoryManager.COINS_ITEM_ID, 1);

            // bye bye~
            Destroy(gameObject);
        }
    }

    protected override void ProcessMovement()
    {
        if (mIsMagneticFieldOn)
        {
            // With the field on and no target, the coin stays still.
            if (mTargetObject != null)
            {
                transform.position = Vector3.MoveTowards(transform.position, mTargetObject.position, Magnet.PULL_SPEED * Time.deltaTime);
            }
        }
        else
        {
            base.ProcessMovement();
        }
    }

    public void OnEnterMagneticField(Transform targetObjectToMovetowards)
    {
        mIsMagneticFieldOn = true;
        mTargetObject = targetObjectToMovetowards;
    }

    protected void ShowPickupAnim()
    {
        if (_pickupAnim != null)
        {
            GameObject  pickupAnim = Instantiate(_pickupAnim, transform.position, Quaternion.identity);
            MovingObject movingObject = pickupAnim.AddComponent<MovingObject>();
            // The effect keeps drifting in the coin's direction at 30% of its current speed.
            movingObject._speed = pCurrentSpeed * 0.3f;
            movingObject._moveDirection = _moveDirection;
        }
    }

}
