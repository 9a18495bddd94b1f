/*
 * A modifier whose sphere trigger pulls gems toward the player, with pParentTransform always
 * resolving to the player's transform. Awake enlarges the trigger by an upgrade amount chosen from
 * how many of this item the inventory holds. Each collider tagged Gem that enters hands that
 * transform to its parent Coin.
 */
using UnityEngine;

public class Magnet : Modifier
{
    public int[] _radiusUpgrades;
    public override Transform pParentTransform
    {
        get
        {
            return GameManager.pInstance.pLevelManager.pPlayerController.transform;
        }
    }

    public const float PULL_SPEED = 14f;

    protected override void Awake()
    {
        base.Awake();
        if (InventoryManager.pInstance != null && InventoryManager.pInstance.GetCount(_itemID) > 0)
        {
            // A count of N uses entry N - 1, e.g. count 2 adds _radiusUpgrades[1], so the array
            // needs at least as many entries as the highest count.
            base.gameObject.GetComponent<SphereCollider>().radius += _radiusUpgrades[InventoryManager.pInstance.GetCount(_itemID) - 1];
        }
    }

    public void OnTriggerEnter(Collider collider)
    {
        if (collider.gameObject.tag == "Gem")
        {
            // Gem-tagged colliders are expected to sit under a Coin component.
            Coin coin = collider.GetComponentInParent<Coin>();
            coin.OnEnterMagneticField(pParentTransform);
        }
    }

    protected override void ProcessEffect()
    {

    }
}
