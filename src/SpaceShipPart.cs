/*
 * Registers each child Obstacle with the level's entity manager on init, and raises an
 * evaded-obstacle event whenever the part hits a boundary.
 */
using UnityEngine;

public class SpaceShipPart : Entity
{
	public override void Init()
	{
		base.Init();

		EntityManager entityManager = GameManager.pInstance.pLevelManager._entityManager;

		Obstacle[] obstacles = GetComponentsInChildren<Obstacle>();

		for (int i = 0; i < obstacles.Length; ++i)
		{
			entityManager.OnEntitySpawn(obstacles[i], false);
		}
	}

	public override void OnHitBoundary(GameObject collidedObject)
	{
		TriggerEvent(EntityEventType.EVADED_OBSTACLE, _itemID, 1);

		// Only the first child's collision continues to the base boundary handling.
		if (gameObject.transform.GetChild(0).gameObject == collidedObject)
		{
			base.OnHitBoundary(collidedObject);
		}
	}
}
