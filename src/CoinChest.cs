using UnityEngine;

/// <summary>
/// Coin chest that grants _coinValue coins on player contact, except while the current suit's phase
/// skill is active.
/// </summary>
public class CoinChest : Entity
{
    public int _coinValue;
    public GameObject _pickupVfx;
    public AudioClip _pickupSound;

    protected void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            Skill skill = GameManager.pInstance.pLevelManager.pPlayerController.pCurrentSuit._skill;
            // While phasing the chest is left in place and untouched, so it can still be collected
            // after the skill ends.
            if (skill.pIsActive && skill._type == SkillType.PHASE)
            {
                // Do not collect if the phase is active
                return;
            }

            InventoryManager.pInstance.AddCoins(_coinValue);
            AudioManager.pInstance.PlaySound(_pickupSound, false);

            ShowPickupAnim();
            // Two events fire: one for the chest item itself (count 1) and one under the coins item
            // carrying the coin amount.
            Entity.TriggerEvent(EntityEventType.ACQUIRED_COLLECTIBLE, _itemID, 1);
            Entity.TriggerEvent(EntityEventType.ACQUIRED_COLLECTIBLE, InventoryManager.COINS_ITEM_ID, _coinValue);
            // Destroy runs after the events so listeners still see a live chest during
            // notification.
            Destroy(this.gameObject);
        }
    }

    protected void ShowPickupAnim()
    {
        if (_pickupVfx != null)
        {
            GameObject pickupVfxObj = Instantiate(_pickupVfx, this.transform.position, Quaternion.identity);
            MovingObject move = pickupVfxObj.AddComponent<MovingObject>();
            // The effect drifts with the chest at 30% of its speed, e.g. speed 10 gives a drift of
            // 3.
            move._speed = this.pCurrentSpeed * 0.3f;
            move._moveDirection = _moveDirection;
        }
    }
}
