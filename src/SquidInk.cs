/*
 * An obstacle aimed at the player's position at init that, on hitting the player, spawns one
 * randomly chosen ink blotch effect.
 */
using UnityEngine;
using System.Collections.Generic;

public class SquidInk : Obstacle
{
	public List<SquidInkEffect> _inkBlotchEffects;

	public override void Init()
	{
		base.Init();
		_moveDirection = Vector3.Normalize(GameManager.pInstance.pLevelManager.pPlayerController.transform.position - transform.position);
	}

	protected override void ProcessCollisionWithPlayer(Vector3 collisionPoint)
	{
		// The integer Random.Range excludes its upper bound, so any index of the list can be
		// picked.
		int choice = Random.Range(0, _inkBlotchEffects.Count);
		Object.Instantiate(_inkBlotchEffects[choice].gameObject);
		base.ProcessCollisionWithPlayer(collisionPoint);
	}
}
