/*
 * Drives timed, random spawning for one category of entity. After Init hands it the EntityManager,
 * Update counts down a random interval between the start and end times and rolls _activateChance.
 * On success it calls ExecuteSpawnLogic, which picks an entity from time-weighted tiers and either
 * queues it as exclusive or instantiates and places it through the manager. Player death pauses
 * spawning and revival resumes it. All spawners share one static parent transform for spawned
 * objects.
 */
using UnityEngine;
using System.Collections.Generic;

public class EntitySpawner : MonoBase
{
    public bool _scaleDownIntervalWithGameSpeed = true;
    public SpawnCategory _spawnCategory;
    public EntitySpawnInfo _spawnInfo;

    public MinMax _activateInterval;

    public float _activateChance;

    public float _startTime;
    public float _endTime;

    protected static Transform mParentTransform = null;
    public static Transform pParentTransform { get { return mParentTransform; } }

    protected EntityManager mManager;
    protected LevelManager mLevelManager;

    private float mSpawnTimer;
    private bool mIsActive;

    private void Awake()
    {
        mIsActive = false;
    }

    private void Update()
    {
        // An _endTime of zero or less means there is no end time.
        if (mIsActive && mLevelManager.pElapsedTime >= _startTime)
        {
            if (_endTime <= 0.0f || mLevelManager.pElapsedTime < _endTime)
            {
                // Decrement spawn timer
                mSpawnTimer = Mathf.Max(0.0f, mSpawnTimer - Time.deltaTime);

                // The timer starts at 0, so the first attempt happens on the first eligible frame.
                if (mSpawnTimer == 0.0f)
                {
                    // When spawning is disabled the timer is not reset, so the check repeats every
                    // frame until spawning is enabled.
                    if (IsSpawnEnabled())
                    {
                        // The integer overload gives 1..100 inclusive, so a chance of 100 always
                        // fires and 0 never does.
                        float rand = Random.Range(1, 101);
                        if (rand <= _activateChance)
                        {
                            ExecuteSpawnLogic();
                        }
                        // The interval is redrawn whether or not the roll succeeded.
                        mSpawnTimer = _activateInterval.GetRandom();
                    }
                }
            }
        }
    }

    private void OnDestroy()
    {
        // Clears the shared parent so the next Init looks it up again.
        mParentTransform = null;
        Player._onPlayerDeath -= Handle_onPlayerDeath;
        Player._onPlayerRevive -= Handle_onPlayerRevive;
    }

    public virtual void Init(EntityManager manager)
    {
        mManager = manager;
        if(GameManager.pInstance != null)
        {
            mLevelManager = GameManager.pInstance.pLevelManager;
        }
        
        // The first spawner to initialize finds or creates the parent object, and later ones reuse
        // it.
        if (mParentTransform == null)
        {
            GameObject parent = GameObject.Find(EntityManager.PARENT_NAME);
            if (parent == null)
            {
                parent = new GameObject(EntityManager.PARENT_NAME);
            }
            mParentTransform = parent.transform;
        }

        // Tiers are normalized once here, which also reorders them by descending probability;
        // spawning only turns on when tiers are present.
        if (_spawnInfo.pTiers.Length > 0)
        {
            this._spawnInfo.NormalizeProbabilities();
            mIsActive = true;
        }
        else
        {
            AvDebug.LogError("SpawnInfo not configured in : " + this.gameObject.name);
        }

        // These handlers only toggle mIsActive, and OnDestroy removes them.
        Player._onPlayerDeath += Handle_onPlayerDeath;
        Player._onPlayerRevive += Handle_onPlayerRevive;
    }

    private void Handle_onPlayerDeath()
    {
        mIsActive = false;
    }

    private void Handle_onPlayerRevive()
    {
        mIsActive = true;
    }

    protected virtual void ExecuteSpawnLogic()
    {
        Entity nextEntity = GetEntityToSpawn();

        if(nextEntity != null)
        {
            // Exclusive entities are handed to the manager as templates, not instances; other
            // entities spawn only while no exclusive spawn is active.
            if (nextEntity._isExclusive)
            {
                this.mManager.AddToExclusiveQueue(nextEntity);
            }
            else if (!this.mManager.IsExclusiveSpawnActive())
            {
                Spawn(nextEntity.gameObject);
            }
        }
    }

    protected bool Spawn(GameObject templateObj)
    {
        bool isSpawned = false;
        Vector3 pos = SpawnArea.INVALID_SPAWN_LOCATION;

        // The instance is created first because CanSpawn and GetSpawnLocation take the Entity. It
        // waits at the invalid location until a place is found, and it is destroyed if none is.
        GameObject entityObj = Instantiate(templateObj, pos, Quaternion.identity);
        entityObj.transform.parent = mParentTransform;
        Entity entity = entityObj.GetComponent<Entity>();
        if (mManager.CanSpawn(entity))
        {
            pos = this.mManager.GetSpawnLocation(entity);
            if (pos != SpawnArea.INVALID_SPAWN_LOCATION)
            {
                entityObj.transform.position = pos;
                entity.Init();
                mManager.OnEntitySpawn(entity, true);
                isSpawned = true;
            }
        }

        if (!isSpawned)
        {
            Destroy(entityObj);
        }

        return isSpawned;
    }

    /// <summary>
    /// rand is 0 to 99 from the integer overload, and the tiers fill consecutive bins. With
    /// probabilities 75 and 25, rand 0 to 74 picks the first tier and 75 to 99 the second, and then
    /// an entity is chosen uniformly within that tier. Returns null when there are no tiers.
    /// </summary>
    protected virtual Entity GetEntityToSpawn()
    {
        float rand = Random.Range(0, 100);
        float bin = 0;

        EntityTier[] tiers = this._spawnInfo.GetNormalizedProbabilityForTime(mLevelManager.pElapsedTime);

        foreach (EntityTier tier in tiers)
        {
            bin += tier._probability;
            if (rand < bin)
            {
                int idx = Random.Range(0, tier._entities.Length);
                return tier._entities[idx];
            }
        }

        return null;
    }

    protected bool IsSpawnEnabled()
    {
        if (!this.mLevelManager.CanAllowSpawn())
        {
            return false;
        }

        // Only obstacles have an extra gate, where the NO_OBSTACLES modifier suppresses them;
        // other categories depend on the level manager alone.
        switch (_spawnCategory)
        {
            case SpawnCategory.OBSTACLE:
                {
                    if (ModifierController.pInstance.HasActiveModifier(ModifierType.NO_OBSTACLES))
                    {
                        return false;
                    }

                    break;
                }
        }

        return true;
    }

    [System.Serializable]
    public class EntityTier : Tier
    {
        public Entity[] _entities;

        /// <summary>
        /// The copy shares the same _entities array.
        /// </summary>
        public EntityTier(EntityTier tier) : base(tier)
        {
            this._entities = tier._entities;
        }
    }

    /// <summary>
    /// Mirrors SpawnInfo for EntityTier and is backed by the serialized _tiers array. Normalizing
    /// rescales the stored tiers in place, while the time query returns scaled copies.
    /// </summary>
    [System.Serializable]
    public class EntitySpawnInfo
    {
        public EntityTier[] _tiers;
        public EntityTier[] pTiers { get { return this._tiers; } set { this._tiers = value; } }

        public void NormalizeProbabilities()
        {
            float normalizer = 0.0f;

            foreach (EntityTier t in pTiers)
            {
                normalizer += t._probability;
            }

            foreach (EntityTier t in pTiers)
            {
                t._probability = t._probability * (100.0f / normalizer);
            }

            List<EntityTier> tierList = new List<EntityTier>(pTiers);
            tierList.Sort(delegate(EntityTier x, EntityTier y)
            {
                return y._probability.CompareTo(x._probability);
            });

            pTiers = tierList.ToArray();
        }

        public EntityTier[] GetNormalizedProbabilityForTime(float elapsedtime)
        {
            List<EntityTier> tiersToConsider = new List<EntityTier>();

            float normalizer = 0.0f;

            foreach (EntityTier t in pTiers)
            {
                EntityTier tier = new EntityTier(t);
                tiersToConsider.Add(tier);
            }

            foreach (EntityTier t in tiersToConsider)
            {
                if (elapsedtime >= t._startTime)
                {
                    normalizer += t._probability;
                }
            }

            foreach (EntityTier t in tiersToConsider)
            {
                if (elapsedtime < t._startTime)
                {
                    t._probability = 0;
                }
                else
                {
                    t._probability = t._probability * (100.0f / normalizer);
                }
            }

            return tiersToConsider.ToArray();
        }
    }
}
