/*
 * Defines moving spawned entities, the tier records that weight spawn choices by elapsed time, and
 * a static event hub. Each Entity moves every frame after Init, along _moveDirection, at a speed
 * scaled by the level's game speed. It announces its destruction through a static event. Entities
 * raise collectible events through TriggerEvent to callbacks that are registered per event type in
 * one dictionary shared by all entities.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class EntityDelegates
{
    public delegate void OnEntityDestroyed(Entity entity);
    public delegate void OnEntityEvent(int itemID, int count);
}

public class EntityManagerDelegates
{
	public delegate void OnEntityEvent(EntityEventType type, int itemID, int count);
}

/// <summary>
/// A new tier starts at weight 100 from time zero unless configured otherwise.
/// </summary>
[System.Serializable]
public class Tier
{
    public float _startTime;
    public float _probability;

    public Tier()
    {
        _startTime = 0.0f;
        _probability = 100.0f;
    }

    /// <summary>
    /// The copy constructor lets per-time scaling work on copies and leave the configured tiers
    /// unchanged.
    /// </summary>
    public Tier(Tier tier)
    {
        _startTime = tier._startTime;
        _probability = tier._probability;
    }
}


[System.Serializable]
public class SpawnInfo
{
    /// <summary>
    /// The base property yields a fresh empty array and ignores assignments, so on SpawnInfo itself
    /// both methods below work on no tiers.
    /// </summary>
    public virtual Tier[] pTiers { get { return new List<Tier>().ToArray(); } set {} }

    /// <summary>
    /// Scales the tiers so they sum to 100, then orders them from most to least likely; for
    /// example, 30 and 10 become 75 and 25 in that order.
    /// </summary>
    public void NormalizeProbabilities()
    {
        float normalizer = 0.0f;

        foreach (Tier t in pTiers)
        {
            normalizer += t._probability;
        }

        foreach (Tier t in pTiers)
        {
            t._probability = t._probability * (100.0f / normalizer);
        }

        List<Tier> tierList = new List<Tier>(pTiers);
        tierList.Sort(delegate(Tier x, Tier y)
        {

            return y._probability.CompareTo(x._probability);
        });

        pTiers = tierList.ToArray();
    }

    /// <summary>
    /// Returns scaled copies in which tiers that have not started get 0 and started ones share 100.
    /// With tiers (start 0, 75) and (start 60, 25), time 30 gives 100 and 0, and time 90 gives 75
    /// and 25.
    /// </summary>
    public Tier[] GetNormalizedProbabilityForTime(float elapsedtime)
    {
        List<Tier> tiersToConsider = new List<Tier>();

        float normalizer = 0.0f;
        

        
        foreach (Tier t in pTiers)
        {
            Tier tier = new Tier(t);
            tiersToConsider.Add(tier);
        }

        foreach (Tier t in tiersToConsider)
        {
            if (elapsedtime >= t._startTime)
            {
                normalizer += t._probability;
            }
        }

        foreach (Tier t in tiersToConsider)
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

public class Entity : MonoBase
{
    #region delegates
    public static event EntityDelegates.OnEntityDestroyed _onEntityDestroyed;
    #endregion

    public float _speed = 3.0f;
    public bool _scaleWithGameSpeed = true;
    public Vector3 _moveDirection = new Vector3(0, 0, -1);
    public float _horizontalSpawnOffset = 0f;
    public int _spawnWeight = 1;
    public bool _isExclusive = false;

    protected bool mIsActive = false;
    public int _itemID = 0;

    /// <summary>
    /// For example, a _speed of 3 at game speed 1.5 gives 4.5. With _scaleWithGameSpeed off it
    /// stays 3, except that game speed 0 stops it. Without a level manager the raw _speed is used.
    /// </summary>
    public virtual float pCurrentSpeed
    {
        get
        {
            float speed = this._speed;
            if (GameManager.pInstance.pLevelManager)
            {
                float gameSpeed = GameManager.pInstance.pLevelManager.pCurrentGameSpeed;
                speed = speed * (this._scaleWithGameSpeed ? gameSpeed : ((gameSpeed == 0) ? 0 : 1));
            }
            
            return speed;
        }
    }

    #region delegates
    // Listeners
    protected static Dictionary<EntityEventType, List<EntityDelegates.OnEntityEvent>> mEntityListeners;
    #endregion

    protected virtual void Start()
    {
        // GetSpawnSize reads this collider, so it relies on Start having run first.
        this.pCollider = this.GetComponentInChildren<Collider>();
    }

    protected virtual void Update()
    {
        if (mIsActive)
        {
            ProcessMovement();
        }
    }

    protected virtual void OnDestroy()
    {
        if (_onEntityDestroyed != null)
        {
            _onEntityDestroyed(this);
        }
    }

    /// <summary>
    /// Movement only runs after Init, and the offset is added to z on every call.
    /// </summary>
    public virtual void Init()
    {
        mIsActive = true;
        // Apply the horizontal offset
        this.transform.position += new Vector3(0f, 0f, this._horizontalSpawnOffset);
    }

    protected virtual void ProcessMovement()
    {
        // Normalizing keeps the speed independent of the direction vector's length.
        this.transform.position += this.pCurrentSpeed * Time.deltaTime * this._moveDirection.normalized;
    }

    public virtual void OnHitBoundary(GameObject collidedObject = null)
    {
        Cleanup();
    }

    /// <summary>
    /// Returns one extent of the collider bounds, chosen by the RotatingObject axis. Rotation about
    /// x uses z, rotation about y or z uses y, any other axis uses the largest extent, and no
    /// rotator uses y. An axis matches only when its components are exactly 0 or 1.
    /// </summary>
    public float GetSpawnSize()
    {
        float size = 0f;

        Vector3 bounds = this.pCollider.bounds.size;

        bounds = this.transform.TransformDirection(bounds);

        RotatingObject rotatingObj = this.GetComponent<RotatingObject>();
        if(rotatingObj != null)
        {
            if(rotatingObj._rotationAxis.x == 1 && rotatingObj._rotationAxis.y == 0 && rotatingObj._rotationAxis.z == 0)
            {
                size = bounds.z;
            }
            else if(rotatingObj._rotationAxis.x == 0 && rotatingObj._rotationAxis.y == 1 && rotatingObj._rotationAxis.z == 0)
            {
                size = bounds.y;
            }
            else if (rotatingObj._rotationAxis.x == 0 && rotatingObj._rotationAxis.y == 0 && rotatingObj._rotationAxis.z == 1)
            {
                size = bounds.y;
            }
            else
            {
                size = Mathf.Max(bounds.x, bounds.y, bounds.z);
            }
        }
        else
        {
            size = bounds.y;
        }

        return size;
    }

    /// <summary>
    /// The dictionary and each list are created on first use; adding the same callback twice makes
    /// it fire twice.
    /// </summary>
    public static void AddListener(EntityEventType eventType, EntityDelegates.OnEntityEvent callback)
    {
        if (mEntityListeners == null)
        {
            mEntityListeners = new Dictionary<EntityEventType, List<EntityDelegates.OnEntityEvent>>();
        }

        if (mEntityListeners.ContainsKey(eventType))
        {
            mEntityListeners[eventType].Add(callback);
        }
        else
        {
            mEntityListeners.Add(eventType, new List<EntityDelegates.OnEntityEvent> {callback});
        }

    }

    /// <summary>
    /// List.Remove drops only the first matching callback.
    /// </summary>
    public static void RemoveListener(EntityEventType eventType, EntityDelegates.OnEntityEvent callback)
    {
        if (mEntityListeners == null)
        {
            // Nothing to remove since there are no listeners
            return;
        }

        if (mEntityListeners.ContainsKey(eventType))
        {
            mEntityListeners[eventType].Remove(callback);
        }
    }

    /// <summary>
    /// Only subclasses can raise events; each listener receives the item ID and the count.
    /// </summary>
    protected static void TriggerEvent(EntityEventType eventType, int itemID, int count = 1)
    {
        if (mEntityListeners == null)
        {
            // No delegates to inform
            return;
        }

        if (mEntityListeners.ContainsKey(eventType))
        {
			// Notify in reverse order, if not when a delegate is removed the iteration breaks
			for(int i = mEntityListeners[eventType].Count-1; i >= 0; --i)
			{
				mEntityListeners[eventType][i](itemID, count);
			}
        }
    }

    public virtual void DestroyObject()
    {
        Cleanup();
    }
}
