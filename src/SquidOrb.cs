/*
 * An obstacle that, on init, heads toward the player's current position.
 */
using UnityEngine;

public class SquidOrb : Obstacle
{
	public override void Init()
	{
		base.Init();
		_moveDirection = Vector3.Normalize(GameManager.pInstance.pLevelManager.pPlayerController.transform.position - transform.position);
	}
}
