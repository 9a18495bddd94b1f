/*
 * Adds a charged tentacle strike to the boss's projectile attacks. Update advances the tentacle
 * timers only while the boss is neither paused nor idle. ProcessAttackState starts a charge once
 * the tentacle cooldown is zero and the start time has passed, picks the strike row nearest the
 * player's viewport height, and fires the strike when the charge ends. While that condition holds,
 * including the whole charge, the base projectile attack is not processed.
 */
using UnityEngine;

public class SpaceSquid : Boss
{
    [System.Serializable]
    public class TentacleAttackParameters
    {
        public SpaceSquidTentacle[]         _tentacles;
        public float                        _startTime;
        public MinMax                       _interval;
        public string                       _strikeTopAnimTrigger;
        public string                       _strikeMidAnimTrigger;
        public string                       _strikeBotAnimTrigger;
        public float                        _chargeTime;                // how long it takes to charge before we strike from top/bottom
        public GameObject[]                 _chargeVFX;
        public AudioClip                    _attackSfx;
        
        public float                        _topStrikeViewportY;        // normally 1
        public float                        _midStrikeViewportY;        // normally 0.5
        public float                        _botStrikeViewportY;        // normally 0
    } // class TentacleAttackParameters

    
    public TentacleAttackParameters     _tentacleAttackParams;


    private float       mTentacleAttackTimer;
    private float       mTentacleChargeTimer;
    private bool        mTentacleAttackCharging;
    private string      mSelectedStrikeAnim;

    private float mElapsedTime;

    protected override void Update()
    {
        // Returning here skips base.Update as well as the tentacle timers.
        if (mCurrentState == BossState.PAUSED)
        {
            return;
        }

        base.Update();

        if (mCurrentState != BossState.IDLE)
        {
            mTentacleAttackTimer = Mathf.Max(0, mTentacleAttackTimer - Time.deltaTime);
            mElapsedTime += Time.deltaTime;
        }
    }

    public override void Init()
    {
        base.Init();

        // A leftover charge would make the next ready strike skip target selection and reuse the
        // old strike animation.
        mTentacleAttackCharging = false;
    }

    protected override void ProcessAttackState()
    {
        // tentacle attack
        if (mTentacleAttackTimer == 0 && mElapsedTime >= _tentacleAttackParams._startTime)
        {
            // The first frame of a ready strike only sets up the charge; later frames count it
            // down.
            if (!mTentacleAttackCharging)
            {
                mSelectedStrikeAnim = null;

                EnableChargeVfx();
                mTentacleAttackCharging = true;
                mTentacleChargeTimer = _tentacleAttackParams._chargeTime;

                Vector3     playerPosition = GameManager.pInstance.pLevelManager.pPlayerController.transform.position;
                Vector3     viewPosition = Camera.main.WorldToViewportPoint(playerPosition);

                // Ties fall through to the bottom strike. With rows at 1, 0.5 and 0, a player at
                // 0.75 is 0.25 from both top and middle, so neither strict test passes. At 0.8 the
                // distances are 0.2, 0.3 and 0.8, giving the top strike.
                float       topDistance = Mathf.Abs(viewPosition.y - _tentacleAttackParams._topStrikeViewportY);
                float       midDistance = Mathf.Abs(viewPosition.y - _tentacleAttackParams._midStrikeViewportY);
                float       botDistance = Mathf.Abs(viewPosition.y - _tentacleAttackParams._botStrikeViewportY);

                // determine which strike anim to use based on which section of the view the player is in
                if (topDistance < midDistance && topDistance < botDistance)
                {
                    mSelectedStrikeAnim = _tentacleAttackParams._strikeTopAnimTrigger;
                }
                else if (midDistance < topDistance && midDistance < botDistance)
                {
                    mSelectedStrikeAnim = _tentacleAttackParams._strikeMidAnimTrigger;
                }
                else
                {
                    mSelectedStrikeAnim = _tentacleAttackParams._strikeBotAnimTrigger;
                }
            }
            else
            {
                // The charge counts down here rather than in Update, so it only advances on frames
                // when this state is processed.
                mTentacleChargeTimer = Mathf.Max(0, mTentacleChargeTimer - Time.deltaTime);
                if (mTentacleChargeTimer == 0)
                {
                    // The charge effects stay on for one second after the strike; Invoke finds the
                    // method by name, so renaming DisableChargeVfx breaks it.
                    Invoke("DisableChargeVfx", 1);

                    mAnimController.TriggerAnim(mSelectedStrikeAnim);
                    // The tentacle cooldown restarts from a random value in _interval, so the
                    // condition above fails and the base attacks are processed again.
                    mTentacleAttackTimer = _tentacleAttackParams._interval.GetRandom();
                    mAttackIntervalTimer = _successiveAttackInterval;
                    mTentacleAttackCharging = false;

                    // play attack sfx
                    if (_tentacleAttackParams._attackSfx != null)
                    {
                        AudioManager.pInstance.PlaySound(_tentacleAttackParams._attackSfx, false);
                    }
                }
            }
        }
        else
        {
            // projectile attack
            base.ProcessAttackState();
        }
    }

    private void EnableChargeVfx()
    {
        // show charge vfx
        foreach (GameObject vfx in _tentacleAttackParams._chargeVFX)
        {
            vfx.SetActive(true);
        }
    }

    private void DisableChargeVfx()
    {
        // disable charge vfx
        foreach (GameObject vfx in _tentacleAttackParams._chargeVFX)
        {
            vfx.SetActive(false);
        }
    }

} // class SpaceSquid
