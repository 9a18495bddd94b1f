using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// A boss attack's settings plus its runtime state; Update must be called every frame so the start
/// time and cooldown advance.
/// </summary>
[System.Serializable]
public class Attack
{
    [System.Serializable]
    public class AttackSpawnPoint
    {
        public Transform        _transform;
        public int              _numProjectilesSpawned = 1;
        public string           _animTriggerName;
        public float            _spawnDelayAfterAnim;
    } // class AttackSpawnPoint

    public string                               _name;
    public GameObject                           _projectilePrefab;
    public AttackSpawnPoint[]                   _spawnPoints;
    public float                                _startTime;
    public MinMax                               _attackInterval;
    public int                                  _priority;
    public bool                                 _sequentialFire;        // if true, we fire projectiles sequentially instead of simultaneously from all spawnpoints
    public float                                _sequentialFireInterval;      // if '_sequentialFire' is true, then this defines the interval between sequential fires
    public bool                                 _attachToSpawnPoint;            // dictates whether the projectiles are attached to the spawnpoint as a child game object. If not, assume that spawn and projectile has same direction.
    public float                                _delayUntilNextAttack;
    public AudioClip                            _attackSfx;


    protected float     mElapsedTime;
    protected float     mAttackTimer;
    protected bool      mAttackInProgress;
    protected BossAnimController    mAnimController;
    protected EntityManager         mEntityManager;

    public Attack()
    {

    }

    /// <summary>
    /// Cooldown is clamped at zero because IsReady tests for exactly zero.
    /// </summary>
    public void Update()
    {
        mAttackTimer = Mathf.Max(0, mAttackTimer - Time.deltaTime);
        mElapsedTime += Time.deltaTime;
    }

    /// <summary>
    /// Must run before Trigger, which uses the anim controller and entity manager set here.
    /// mAttackTimer is not reset, so a re-init keeps any remaining cooldown.
    /// </summary>
    public virtual void Init(BossAnimController animController)
    {
        mAnimController = animController;
        mElapsedTime = 0;
        mAttackInProgress = false;

        mEntityManager = GameManager.pInstance.pLevelManager._entityManager;
    }

    /// <summary>
    /// Ready only after _startTime has elapsed, the cooldown has reached zero and no Trigger
    /// coroutine is still running.
    /// </summary>
    public bool IsReady()
    {
        return mElapsedTime >= _startTime && mAttackTimer == 0 && !mAttackInProgress;
    }

    /// <summary>
    /// Coroutine; the in-progress flag stays set until the very end, so IsReady blocks overlapping
    /// triggers for the whole sequence including _delayUntilNextAttack.
    /// </summary>
    public virtual IEnumerator Trigger()
    {
        mAttackInProgress = true;

        List<AttackSpawnPoint> spawnPoints = GetAttackSpawnPoints();

        // this allows it to fire sequentially from the different spawn points
        if (_sequentialFire)
        {
            int counter = 0;
            // Each spawn point fires once per trigger in random order; picked points are removed
            // from this copy so none repeats.
            List<AttackSpawnPoint>  tempList = new List<AttackSpawnPoint>(spawnPoints);            // clone the list (we will be using this to remove elements)
            while (counter < spawnPoints.Count)
            {
                // get random spawn point
                int     random = Random.Range(0, tempList.Count);
                AttackSpawnPoint activeSpawnPoint = tempList[random];

                // trigger attack anim (if it has one)
                if (!string.IsNullOrEmpty(activeSpawnPoint._animTriggerName))
                {
                    mAnimController.TriggerAnim(activeSpawnPoint._animTriggerName);
                }

                // wait for a bit until we "spawn" the projectile based on spawnpoint data
                yield return new WaitForSeconds(activeSpawnPoint._spawnDelayAfterAnim);

                // show the projectile
                if (_projectilePrefab != null)
                {
                    int projectileCounter = 0;
                    while (projectileCounter < activeSpawnPoint._numProjectilesSpawned)
                    {
                        // The prefab must carry an Obstacle component, since Init is called on it
                        // with no null check.
                        GameObject projectileObj = Object.Instantiate(_projectilePrefab);
                        projectileObj.transform.position = activeSpawnPoint._transform.position;
                        if (_attachToSpawnPoint)
                        {
                            projectileObj.transform.parent = activeSpawnPoint._transform;
                        }
                        else
                        {
                            // A detached projectile takes the spawn point's rotation at spawn
                            // time; an attached one inherits it through its parent.
                            projectileObj.transform.rotation = activeSpawnPoint._transform.rotation;
                        }

                        Obstacle    projectile = projectileObj.GetComponent<Obstacle>();
                        projectile.Init();
                        mEntityManager.OnEntitySpawn(projectile, false);

                        projectileCounter++;

                        // The wait comes before the sound, so the last projectile of a spawn point
                        // plays its sound without a trailing wait; with one projectile there is no
                        // wait at all.
                        if (projectileCounter < activeSpawnPoint._numProjectilesSpawned)
                        {
                            yield return new WaitForSeconds(_sequentialFireInterval);
                        }

						// play attack sfx
                        if (_attackSfx != null)
                        {
                            AudioManager.pInstance.PlaySound(_attackSfx, false);
                        }
                    }
                }

                // remove this spawnpoint from consideration
                tempList.RemoveAt(random);
                counter++;

                // No wait after the last spawn point, so only _delayUntilNextAttack follows it.
                if (counter < spawnPoints.Count)
                {
                    yield return new WaitForSeconds(_sequentialFireInterval);
                }
            }
        }
        // in this mode, all projectiles from ALL spawn points are triggered at the same time
        else
        {
            // In this mode GetAttackSpawnPoints returns exactly one random point, so index 0 is
            // that point; _spawnPoints must not be empty.
            AttackSpawnPoint activeSpawnPoint = spawnPoints[ 0 ];

            // trigger attack anim (if it has one)
            if (!string.IsNullOrEmpty(activeSpawnPoint._animTriggerName))
            {
                mAnimController.TriggerAnim(activeSpawnPoint._animTriggerName);
            }

            // wait for a bit until we "spawn" the projectile based on spawnpoint data
            yield return new WaitForSeconds(activeSpawnPoint._spawnDelayAfterAnim);

            // show the projectile
            if (_projectilePrefab != null)
            {
                int projectileCounter = 0;
                while (projectileCounter < activeSpawnPoint._numProjectilesSpawned)
                {
                    GameObject projectileObj = Object.Instantiate(_projectilePrefab);
                    projectileObj.transform.position = activeSpawnPoint._transform.position;
                    if (_attachToSpawnPoint)
                    {
                        projectileObj.transform.parent = activeSpawnPoint._transform;
                    }
                    else
                    {
                        projectileObj.transform.rotation = activeSpawnPoint._transform.rotation;
                    }

                    Obstacle    projectile = projectileObj.GetComponent<Obstacle>();
                    projectile.Init();
                    mEntityManager.OnEntitySpawn(projectile, false);

                    projectileCounter++;

                    if (projectileCounter < activeSpawnPoint._numProjectilesSpawned)
                    {
                        // Multiple projectiles from one point are still spaced by
                        // _sequentialFireInterval even when _sequentialFire is false.
                        yield return new WaitForSeconds(_sequentialFireInterval);
                    }

                    // play attack sfx
                    if (_attackSfx != null)
                    {
                        AudioManager.pInstance.PlaySound(_attackSfx, false);
                    }
                }
            }

        }

        yield return new WaitForSeconds(_delayUntilNextAttack);

        // The next cooldown is rolled only once the whole sequence and trailing delay are done,
        // e.g. an interval of 2 to 4 gives a gap of 2 to 4 seconds after the delay.
        mAttackTimer = _attackInterval.GetRandom();
        mAttackInProgress = false;
    }

    /// <summary>
    /// Sequential fire returns all points in inspector order; otherwise one point chosen uniformly
    /// at random.
    /// </summary>
    public List<AttackSpawnPoint> GetAttackSpawnPoints()
    {
        List<AttackSpawnPoint>  result = new List<AttackSpawnPoint>();

        if (_sequentialFire)
        {
            result.AddRange(_spawnPoints);
        }
        else
        {
            int random = Random.Range(0, _spawnPoints.Length);
            result.Add(_spawnPoints[ random ]);
        }

        return result;
    }

} // class Attack
