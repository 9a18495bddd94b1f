/*
 * Runs a boss battle as a state machine driven from Update. Init waits (or enters at once if there
 * are no pre-battle pickups), then the boss flies in along its facing axis, idles once, and loops
 * between patrolling and attacking. It leaves with the evade reward when the battle timer runs
 * out, or is destroyed with the defeat reward when its health reaches zero. Static events report
 * the battle's start, health changes and end. Player death pauses the boss and revive resumes it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Boss : Obstacle 
{
	public static event BossDelegates.OnBossBattleBegin _onBattleBegin;
	public static event BossDelegates.OnBossBattleEnd _onBattleEnd;
	public static event BossDelegates.OnBossHealthUpdate _onHealthUpdate;
	
	/// <summary>
	/// Seconds the boss holds in WAIT before entering, which gives time for the pre-battle pickups.
	/// </summary>
	private const float WAIT_TIME_DURATION = 5.0f;
	public float _battleTime = 25;
	public MinMax _idleTimeDuration;
	public MinMax _patrolTimeDuration;
	public MinMax _attackTimeDuration;
	public float _patrolSpeedMultiplier = 0.5f;
	public float _successiveAttackInterval = 1.0f;
	public List<Attack> _attackTypes;
	public GameObject _preBattlePickups;
	public float _warpDriveSpawnDelay = 2.0f;
	public int _coinRewardDefeat;
	public int _coinRewardEvade;
	public float _battleAreaViewportPosZ;
	public MinMax _battleAreaViewportBoundsY;
	public float _destroyAnimDuration;
	public Sprite _hudThumbnail;
	
	/// <summary>
	/// Only SetState applies a state's entry logic (timer, speed, direction); revive writes this
	/// field directly to skip that logic.
	/// </summary>
	protected BossState mCurrentState;
	protected BossState mPreviousState;
	public  BossState pCurrentState { get { return mCurrentState; } }
	protected BossAnimController mAnimController;
	protected float mAttackIntervalTimer;
	private float mStateTimer;
	private float mBattleTimer;
	/// <summary>
	/// Set in Init so that the first patrol picks a vertical direction; until then _moveDirection
	/// still points along the entry axis.
	/// </summary>
	private bool mForcePatrol;
	
	private float mCurrentSpeed;
	private LevelManager mLevelManager;
	
	protected void Awake ()
	{
		SetState(BossState.PAUSED);
		mAnimController = GetComponent<BossAnimController>();
		Player._onPlayerDeath += Handle_onPlayerDeath;
		Player._onPlayerRevive += Handle_onPlayerRevive;
	}
	
	protected override void Update ()
	{
		// don't continue update if the boss is inactive (i.e. while being destroyed)
		if(mCurrentState == BossState.PAUSED)
			return;
		
		base.Update();
		// The timers clamp at exactly 0, so the `== 0` checks in UpdateState are reliable: for
		// example, 0.01 left minus a 0.016 frame gives 0.
		mStateTimer = Mathf.Max(0.0f, mStateTimer - Time.deltaTime);
		
		// The battle clock and attack cooldowns freeze while waiting or destroyed, so the pickup
		// wait does not count against the battle.
		if((mCurrentState != BossState.WAIT) && (mCurrentState != BossState.DESTROYED))
		{
			mBattleTimer = Mathf.Max(0.0f, mBattleTimer - Time.deltaTime);
			mAttackIntervalTimer = Mathf.Max(0.0f, mAttackIntervalTimer - Time.deltaTime);
			
			foreach(Attack attack in _attackTypes)
				attack.Update ();
		}
		
		UpdateState ();
	}
	
	protected override void OnDestroy ()
	{
		Player._onPlayerDeath -= Handle_onPlayerDeath;
		Player._onPlayerRevive -= Handle_onPlayerRevive;
		base.OnDestroy();
	}
	
	public override void Init ()
	{
		base.Init ();
		
		// initialize attack
		foreach(Attack attack in _attackTypes)
			attack.Init(mAnimController);
		
		mLevelManager = GameManager.pInstance.pLevelManager;
		mBattleTimer = _battleTime;
		mStateTimer = 0.0f;
		// Set before SetState so that SpawnPickups may switch straight to ENTER_BATTLE.
		mForcePatrol = true;
		
		SetState(BossState.WAIT);
		SpawnPickups();
		
		if(_onBattleBegin != null)
			_onBattleBegin(this);
	}
	
	protected override void ProcessMovement ()
	{
		float gameSpeed = mLevelManager.pCurrentGameSpeed;
		// Movement stops whenever the level's game speed is zero or negative.
		if(gameSpeed > 0)
			transform.position += mCurrentSpeed * Time.deltaTime * _moveDirection;
	}
	
	public override void TakeDamage (float damage)
	{
		// ignore damage while waiting (entering) or leaving
		// ignore damage when defeated
		if((mCurrentState == BossState.WAIT) || (mCurrentState == BossState.LEAVE_BATTLE) 
		|| (mCurrentState == BossState.DESTROYED))
			return;
		
		base.TakeDamage (damage);
		if(_onHealthUpdate != null)
			_onHealthUpdate(this);
	}
	
	public override void DestroyObject ()
	{
		// destroy only if the health empties out, else ignore
		if(mCurrentHealth == 0)
			SetState(BossState.DESTROYED);
	}

#region Custom methods	
	private void SpawnPickups ()
	{
		if(_preBattlePickups != null)
		{
			GameObject pickupObj = GameObject.Instantiate (_preBattlePickups);
			pickupObj.transform.position = GameManager.pInstance.pLevelManager._entityManager._spawnArea._centerSpawnPosition;
		}
		else
		{
			// no pickups, so skip pickup waiting, enter battle area right away
			SetState(BossState.ENTER_BATTLE);
		}
	}
	
	private void SetState (BossState state)
	{
		mCurrentState = state;
		switch (mCurrentState) 
		{
		case BossState.ENTER_BATTLE:
			// The boss enters moving against its forward axis and leaves along it.
			_moveDirection = -transform.forward;
			mCurrentSpeed = _speed;
			break;
		case BossState.IDLE:
			mStateTimer = _idleTimeDuration.GetRandom ();
			mCurrentSpeed = 0;
			break;
		case BossState.WAIT:
			mStateTimer = WAIT_TIME_DURATION;
			mCurrentSpeed = 0;
			break;
		case BossState.PATROL:
			mStateTimer = _patrolTimeDuration.GetRandom ();
			mCurrentSpeed = _speed * _patrolSpeedMultiplier;
			// force to begin patrol facing up or down
			if(mForcePatrol)
			{
				int index = Random.Range(0, 2);
				_moveDirection = (index == 0) ? transform.up : -transform.up;
				mForcePatrol = false;
			}
			break;
		case BossState.ATTACK:
			mStateTimer = _attackTimeDuration.GetRandom ();
			mCurrentSpeed = 0;
			break;
		case BossState.LEAVE_BATTLE:
			_moveDirection = transform.forward;
			mCurrentSpeed = _speed;
			ProcessReward(false);
			break;
		case BossState.DESTROYED:
			// Attack coroutines run on this component through StartCoroutine, so this stops any
			// attack that is in progress before the descent starts.
			StopAllCoroutines();
			mCurrentSpeed = 0;
			ShowDestroyEffect ();
			StartCoroutine(Descent(_destroyAnimDuration));
			ProcessReward(true);
			GameManager.pInstance.pLevelManager._entityManager.SpawnWarpDrive();
			break;
		}
	}
	
	protected override void ShowDestroyEffect ()
	{
		mAnimController.TriggerAnim("death");
		ClusterExplosion clusterExplosion = GetComponent<ClusterExplosion>();
		if(clusterExplosion!=null)
		{
			// When a ClusterExplosion is present, it replaces the base effect, so the destroy
			// sound is played here.
			clusterExplosion.Activate(-1f);
			// play destroy sfx
			if(_destroySfx != null)
				AudioManager.pInstance.PlaySound(_destroySfx, false);
			return;
		}
		
		base.ShowDestroyEffect();
	}
	
	private IEnumerator Descent (float delay)
	{
		yield return new WaitForSeconds(delay);
		
		// After the death animation delay, the wreck sinks downward at a fixed 3 units per second.
		mCurrentSpeed = 3;
		_moveDirection = -transform.up;
	}
	
	private void UpdateState ()
	{
		switch (mCurrentState) 
		{
		case BossState.ENTER_BATTLE:
			if(IsBattleAreaReached ())
			{
				// The battle clock restarts on arrival, so the time spent flying in is not
				// counted.
				mBattleTimer = _battleTime;
				SetState (BossState.IDLE);
			}
			break;
		// IDLE is only reached from ENTER_BATTLE, so it happens once per battle. After that the
		// boss cycles between PATROL and ATTACK.
		case BossState.IDLE:
			if(mStateTimer == 0)
				SetState (BossState.PATROL);
			break;
		case BossState.WAIT:
			if(mStateTimer == 0)
				SetState (BossState.ENTER_BATTLE);
			break;
		case BossState.PATROL:
			if(mStateTimer == 0)	
				SetState (BossState.ATTACK);
			else if(IsViewportBottomReached ())
				_moveDirection = transform.up;
			else if(IsViewportTopReached ())
				_moveDirection = -transform.up;
			break;
		case BossState.ATTACK:
			if(mStateTimer == 0)
				SetState (BossState.PATROL);
			else {
				ProcessAttackState ();
			}
			break;
		}
		
		// Checked after the switch, so a timeout overrides whatever state was just set. DESTROYED
		// also freezes the clock, so a defeated boss never leaves.
		if((mCurrentState != BossState.LEAVE_BATTLE) && (mCurrentState != BossState.DESTROYED)
		&& (mBattleTimer == 0))
		{
			SetState (BossState.LEAVE_BATTLE);
		}
	}
	
	protected virtual void ProcessAttackState ()
	{
		// A shared cooldown between attacks; it is set from the last triggered attack's
		// _delayUntilNextAttack.
		if(mAttackIntervalTimer > 0)
			return;
		
		// check if there are any attacks that are ready to be triggered
		List<Attack> readyAttacks = new List<Attack>();
		foreach(Attack attack in _attackTypes)
		{
			if(attack.IsReady())
				readyAttacks.Add(attack);
		}
		
		// sort the list based on attack priority
		if(readyAttacks.Count > 0)
		{
			readyAttacks.Sort(delegate(Attack x, Attack y) {
				// Descending order: with ready priorities 1 and 3, the priority-3 attack is
				// triggered.
				return y._priority.CompareTo(x._priority);
			});
			
			// trigger the attack at top priority
			Attack attackTrigger = readyAttacks[0];
			attackTrigger.Trigger();
			StartCoroutine(attackTrigger.Trigger());
			mAttackIntervalTimer = attackTrigger._delayUntilNextAttack;
		}
	}
	
	protected void ProcessReward (bool defeated)
	{
		// Called once from LEAVE_BATTLE (evade) or DESTROYED (defeat), so the battle-end event is
		// raised here.
		int reward = (defeated) ? _coinRewardDefeat : _coinRewardEvade;
		string displayStr = reward + " Coins";
		Utilities.ShowFloatingText(displayStr, transform.position, 0.35f, -1f);
		InventoryManager.pInstance.AddCoins(reward);
		if(_onBattleEnd != null)
			_onBattleEnd(this);
	}
	
	private bool IsBattleAreaReached ()
	{
		// Viewport z is the distance from the camera. The boss starts farther away and arrives
		// once it is within _battleAreaViewportPosZ.
		if(Camera.main.WorldToViewportPoint(transform.position).z <= _battleAreaViewportPosZ)
			return true;
		
		return false;
	}
	
	private bool IsViewportTopReached ()
	{
		return (Camera.main.WorldToViewportPoint(transform.position).y >= _battleAreaViewportBoundsY._MaxValue);
	}
	
	private bool IsViewportBottomReached ()
	{
		return (Camera.main.WorldToViewportPoint(transform.position).y <= _battleAreaViewportBoundsY._MinValue);
	}
#endregion
	
#region Event handlers
	/// <summary>
	/// Storing the previous state lets revive resume the same state, although its timer is
	/// rerolled. A boss leaving or destroyed resumes without its entry logic, so its reward and
	/// battle end come once; the revive drops the warp drive a destroyed boss queued, so it is
	/// queued again.
	/// </summary>
	private void Handle_onPlayerDeath ()
	{
		mPreviousState = mCurrentState;
		SetState (BossState.PAUSED);
	}
	
	private void Handle_onPlayerRevive ()
	{
		if((mPreviousState == BossState.LEAVE_BATTLE) || (mPreviousState == BossState.DESTROYED))
		{
			mCurrentState = mPreviousState;
			if(mCurrentState == BossState.DESTROYED)
				mLevelManager._entityManager.SpawnWarpDrive();
		}
		else
			SetState (mPreviousState);
	}
#endregion
}
