/*
 * Steers a missile that homes on obstacle entities and swings in a wave motion while it has no
 * target. Init subscribes to the global entity-destroyed event, starts the AcquireNewTarget
 * coroutine after _targetAcquireDelay, and schedules DestroyMissile after _lifeTime.
 * ProcessMovement then either turns toward mCurrentTarget or swings the pitch, and in both cases
 * moves forward at pCurrentSpeed. When the target is destroyed, OnEntityDestroyed clears it and
 * restarts the search with the reacquire radius limit.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ClusterMissile : Missile
{
    // Components
    public float _targetChaseSpeed;
    public float _turnRate;
    public float _targetAcquireDelay;
    public float _targetReaquireInterval;
    public float _targetReacquireRadius;
    public float _lifeTime;
    public MinMax _waveMotionVariance;

	// private variables
    protected Transform mCurrentTarget;
    private EntityManager mEntityManager;

    /// <summary>
    /// Viewport x fraction: candidates at or left of 25% of the screen width are skipped.
    /// </summary>
    private const float SEARCH_LEFT_BOUNDARY_X = 0.25f;

    private float mXRotationStep;
    private float mXRotationMax;

    public override float pCurrentSpeed
    {
        get
        {
            // Chase speed applies only while a target is held, and the game-speed scale multiplies
            // either value.
            float result = (mCurrentTarget != null) ? _targetChaseSpeed : _speed; 
            result *= (_scaleWithGameSpeed) ? GameManager.pInstance.pLevelManager.pCurrentGameSpeed : 1;
            return result;
        }
    }

    // Cleanup
    protected override void OnDestroy()
    {
        // The event is static, so unsubscribing here keeps a destroyed missile from being called
        // back.
        Entity._onEntityDestroyed -= OnEntityDestroyed;
        StopAllCoroutines();
        base.OnDestroy();
    }

    public override void Init()
    {
        base.Init();

        Entity._onEntityDestroyed += OnEntityDestroyed;
        mEntityManager = GameManager.pInstance.pLevelManager._entityManager;

        StartCoroutine(AcquireNewTarget(_targetAcquireDelay));
        Invoke("DestroyMissile", _lifeTime);


        // Integer Random.Range excludes 2, so the flip is 0 or 1, which picks the initial wave
        // direction.
        int coinFlip = Random.Range(0, 2);
        mXRotationStep = coinFlip == 0 ? 1 : -1;
        mXRotationMax = _waveMotionVariance.GetRandomInt();
    }

    protected override void ProcessMovement()
    {
        if (mCurrentTarget != null)
        {
            Vector3 verticalDifference = mCurrentTarget.position - transform.position;
            float angle = Vector3.Angle(transform.forward, verticalDifference);

            // if cross operation on x is negative, invert the angle
            Vector3 crossProduct = Vector3.Cross(transform.forward, verticalDifference);
            // Vector3.Angle is unsigned, so the x component of the cross product gives the turn
            // direction about the local x axis.
            if (crossProduct.x < 0)
            {
                angle = -angle;
            }

            // Reach target angle by increments or not depending on magnitude difference
            if (Mathf.Abs(crossProduct.x) > 0.1f)
            {
                // Each frame turns by a fraction of the remaining angle: 30 degrees with a
                // _turnRate of 0.1 gives 3 degrees.
                float rotationStep = angle * _turnRate;
                transform.Rotate(rotationStep, 0, 0);
            }
        }
        else
        {
            Vector3 currEulerAngle = transform.rotation.eulerAngles;
            // Euler x comes back in 0 to 360, so values above 180 are mapped to negative to
            // compare against plus or minus mXRotationMax; for example, 350 becomes -10.
            currEulerAngle.x = currEulerAngle.x > 180f ? currEulerAngle.x - 360f : currEulerAngle.x;
            
            // skip wave motion
            if (mXRotationMax == 0f)
            {
                mXRotationStep = 0f;
            }
            // start rotating back to target
            else if (currEulerAngle.x >= mXRotationMax)
            {
                // The pitch moves one degree per frame and reverses at either limit.
                mXRotationStep = -1f;
            }
            else if (currEulerAngle.x <= -mXRotationMax)
            {
                mXRotationStep = 1f;
            }
            
            // wave motion
            transform.Rotate(mXRotationStep, 0, 0);
        }

        // Forward motion follows the current facing in both branches.
        transform.position += pCurrentSpeed * Time.deltaTime * transform.forward;
    }

    private void OnEntityDestroyed(Entity entity)
    {
        if (entity.transform == mCurrentTarget)
        {
            mCurrentTarget = null;
            // Reacquire mode limits candidates to _targetReacquireRadius around the missile.
            StartCoroutine(AcquireNewTarget(0, true));
        }
    }

    protected virtual IEnumerator AcquireNewTarget(float delay = 0, bool reacquire = false)
    {
        if (delay > 0)
        {
            yield return new WaitForSeconds(delay);
        }
        
        while (mCurrentTarget == null)
        {
            // Matches Obstacle and any subclass; other entity types are never targeted.
            List<Entity> obstacleEntities = mEntityManager.pActiveEntities.FindAll(
                x => x.GetType() == typeof(Obstacle) || x.GetType().IsSubclassOf(typeof(Obstacle)));

            if (obstacleEntities.Count > 0)
            {
                int randomIndex = Random.Range(0, obstacleEntities.Count);
                Entity potentialTarget = obstacleEntities[randomIndex];

                Vector3 viewPos = Camera.main.WorldToViewportPoint(potentialTarget.transform.position);
                if (viewPos.x > SEARCH_LEFT_BOUNDARY_X)
                {
                    if (reacquire)
                    {
                        if (Vector3.Distance(potentialTarget.transform.position, transform.position) <= _targetReacquireRadius)
                        {
                            mCurrentTarget = potentialTarget.transform;
                        }
                    }
                    else
                    {
                        mCurrentTarget = potentialTarget.transform;
                    }
                }
            }
            // The wait runs after every attempt, including a successful one, and each later pass
            // uses the radius limit.
            yield return new WaitForSeconds(_targetReaquireInterval);

            reacquire = true;
        }
    }
    
    private void DestroyMissile()
    {
        ShowDestroyEffect(null);
        Destroy(gameObject);
    }
}
