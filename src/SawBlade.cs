using UnityEngine;
public class SawBlade : Obstacle
{
	/// <summary>
	/// Spawn phase length in seconds; the saw starts aligning once mTimer reaches it.
	/// </summary>
	private const float SPAWN_DURATION = 1.5f;
	private const float ALIGN_DURATION = .3f;

	private const float SPAWN_DISPLACEMENT = -.38f; // initial offset from player when the saw is spawning

	public enum SawBladeState
	{
		SPAWNING,
		ALIGNING,
		FIRING
	};

	private float mTimer;
	private Vector3 mStartPos;
	private SawBladeState mCurrentState;

	public float _waveFrequency = .3f; // time it takes for the up/down cycle to repeat itself
	
	public float _waveAmplitude = .5f; // the peak of the height the saw will move up/down by

	public float _waveStartDelay = .8f; // how long the saw should wait while aligned before describing its wave motion

	protected override void Update()
	{
		base.Update();

		ProcessState();
	}

	protected override void OnDestroy()
	{
		Boss._onBattleEnd -= Handle_OnBossBattleEnd;

		base.OnDestroy();
	}

	public override void Init()
	{
		base.Init();

		mStartPos = transform.position;
		mTimer = 0;
		mCurrentState = SawBladeState.SPAWNING;

		Boss._onBattleEnd += Handle_OnBossBattleEnd;
	}

	protected override void ProcessMovement()
	{
		Vector3 currPos = transform.position;

		switch (mCurrentState)
		{
			case SawBladeState.SPAWNING:

				Vector3 endPos = new Vector3(currPos.x, currPos.y, mStartPos.z + SPAWN_DISPLACEMENT);
				// Lerps from the current position every frame, so the motion eases out and reaches
				// the target z once mTimer hits SPAWN_DURATION.
				currPos = Vector3.Lerp(currPos, endPos, mTimer / SPAWN_DURATION);

				break;
			case SawBladeState.ALIGNING:

				currPos += (Time.deltaTime * pCurrentSpeed * _moveDirection); // relative to the player

				// Slides x from where aligning began to x = 0 over ALIGN_DURATION.
				currPos.x = Mathf.Lerp(mStartPos.x, 0, mTimer / ALIGN_DURATION);

				break;
			case SawBladeState.FIRING:

				currPos += (Time.deltaTime * pCurrentSpeed * _moveDirection); // relative to the player

				// Sine period is 2π × _waveFrequency, so 0.3 gives about 1.88 s per up/down cycle.
				float waveTime = mTimer / _waveFrequency;
				float offset = _waveAmplitude * Mathf.Sin(waveTime);

				currPos.y = mStartPos.y + offset;

				break;
		}

		transform.position = currPos;

		mTimer += Time.deltaTime;
	}

	private void ProcessState()
	{
		switch (mCurrentState)
		{
			case SawBladeState.SPAWNING:

				if (mTimer >= SPAWN_DURATION)
				{
					mCurrentState = SawBladeState.ALIGNING;
					// mStartPos is reset after reparenting so the aligning lerp starts from where
					// spawning ended.
					transform.parent = EntitySpawner.pParentTransform;
					mStartPos = transform.position;
					mTimer = 0;
				}

				break;
			case SawBladeState.ALIGNING:

				if (mTimer >= ALIGN_DURATION)
				{
					mCurrentState = SawBladeState.FIRING;
					mStartPos = transform.position;
					mTimer = 0;
				}

				break;
		}
	}

	private void Handle_OnBossBattleEnd(Boss boss)
	{
		DestroyObject();
	}

	public override void Cleanup()
	{
		// Also removed in OnDestroy; removing a handler that is already gone does nothing.
		Boss._onBattleEnd -= Handle_OnBossBattleEnd;

		base.Cleanup();
	}
}
