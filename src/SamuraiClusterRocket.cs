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
			float num = this._speed;
			// Example: _speed 4 at game speed 1.5 gives 6 units per second.
			num *= ((!this._scaleWithGameSpeed) ? 1f : GameManager.pInstance.pLevelManager.pCurrentGameSpeed);
			return num;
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
		Vector3 vector = Camera.main.WorldToViewportPoint(this.mPlayerController.transform.position);
		vector.y = 0.75f;
		Vector3 vector2 = Camera.main.ViewportToWorldPoint(vector);
		Vector3 vector3 = Camera.main.WorldToViewportPoint(this.mPlayerController.transform.position);
		vector3.y = 0.1f;
		Vector3 vector4 = Camera.main.ViewportToWorldPoint(vector3);
		// Height is picked between 10% and 75% of viewport height at the player's screen column
		// and depth; x is fixed at world 0.
		float num = UnityEngine.Random.Range(vector4.y, vector2.y);
		this.mTargetPos = new Vector3(0f, num, vector2.z);
	}

	protected override void ProcessMovement()
	{
		Vector3 to = (this.mTargetPos - base.transform.position).normalized;
		// Turns at most _turnRate radians per second; the zero magnitude delta keeps a unit vector
		// for LookRotation.
		Vector3 vector = Vector3.RotateTowards(base.transform.forward, to, this._turnRate * Time.deltaTime, 0f);
		Debug.DrawRay(base.transform.position, vector, Color.red);
		base.transform.rotation = Quaternion.LookRotation(vector);
		base.transform.position += this.pCurrentSpeed * Time.deltaTime * base.transform.forward;
		float num = Vector3.Distance(this.mTargetPos, base.transform.position);
		// Explodes within 0.05 units of the target, or within this frame's step, so a long step cannot
		// pass over it.
		if (num <= Mathf.Max(0.05f, this.pCurrentSpeed * Time.deltaTime))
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
