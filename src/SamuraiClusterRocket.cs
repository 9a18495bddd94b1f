/*
 * Steers a rocket obstacle toward a point chosen once in Init, turning its heading by a limited
 * angle each frame and moving along it. When it reaches the point, it plays the destroy effect and
 * removes itself.
 */
using System;
using UnityEngine;

public class SamuraiClusterRocket : Obstacle
{
	public float _targetChaseSpeed;

	public float _turnRate;

	public float _targetAcquireDelay;

	public float _targetReaquireInterval;

	public float _targetReacquireRadius;

	public MinMax _waveMotionVariance;

	protected Vector3 mTargetPos;

	private Player mPlayerController;

	private float mXRotationInitial;

	private float mXRotationStep;

	private float mXRotationMax;

	public override float pCurrentSpeed
	{
		get
		{
			// Multiplied by the level's game speed only when _scaleWithGameSpeed is set, so 10 at
			// game speed 1.5 gives 15.
			return this._speed * (this._scaleWithGameSpeed ? GameManager.pInstance.pLevelManager.pCurrentGameSpeed : 1f);
		}
	}

	protected override void OnDestroy()
	{
		base.StopAllCoroutines();
		base.OnDestroy();
	}

	public override void Init()
	{
		base.Init();
		this.mPlayerController = GameManager.pInstance.pLevelManager.pPlayerController;
		// The player's viewport point, moved to the top clamp row, converts to the upper world
		// height of the player's band.
		Vector3 topViewportPos = Camera.main.WorldToViewportPoint(this.mPlayerController.transform.position);
		topViewportPos.y = Player.VIEWPORT_CLAMP_MAXY;
		Vector3 topWorldPos = Camera.main.ViewportToWorldPoint(topViewportPos);
		Vector3 bottomViewportPos = Camera.main.WorldToViewportPoint(this.mPlayerController.transform.position);
		bottomViewportPos.y = Player.VIEWPORT_CLAMP_MINY;
		Vector3 bottomWorldPos = Camera.main.ViewportToWorldPoint(bottomViewportPos);
		// Picks a random height between the two limits, with x fixed at 0.
		float targetHeight = UnityEngine.Random.Range(bottomWorldPos.y, topWorldPos.y);
		this.mTargetPos = new Vector3(0f, targetHeight, topWorldPos.z);
	}

	protected override void ProcessMovement()
	{
		Vector3 to = (this.mTargetPos - base.transform.position).normalized;
		// Turns at most _turnRate radians per second, so the rocket arcs toward the target.
		Vector3 newForward = Vector3.RotateTowards(base.transform.forward, to, this._turnRate * Time.deltaTime, 0f);
		Debug.DrawRay(base.transform.position, newForward, Color.red);
		base.transform.rotation = Quaternion.LookRotation(newForward);
		base.transform.position += this.pCurrentSpeed * Time.deltaTime * base.transform.forward;
		float distanceToTarget = Vector3.Distance(this.mTargetPos, base.transform.position);
		// Explodes within 0.05 units of the target, or within this frame's step, so a long step cannot
		// pass over it.
		if (distanceToTarget <= Mathf.Max(0.05f, this.pCurrentSpeed * Time.deltaTime))
		{
			this.DestroyMissile();
		}
	}

	private void DestroyMissile()
	{
		this.ShowDestroyEffect();
		UnityEngine.Object.Destroy(base.gameObject);
	}
}
