/*
 * Keeps the set of live entities and a running spawn-weight total, and coordinates spawners,
 * spawn-area blocking and a queue of exclusive spawns. Init must run first: it creates the lists,
 * subscribes to the modifier, entity-destroyed and player-revive events, and hands this manager to
 * each spawner. Spawners ask CanSpawn and GetSpawnLocation, then report through OnEntitySpawn,
 * which records the entity, adds its weight and blocks its vertical band for a while; the
 * destroyed event reverses the weight. Update spawns the head of the exclusive queue only when
 * nothing is active and the level manager allows it. Cleanup stops coroutines, clears entities and
 * unsubscribes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EntityManager : MonoBase
{
	public const string PARENT_NAME = "_Entities";

	/// <summary>
	/// Each spawner receives this manager in Init.
	/// </summary>
	public List<EntitySpawner> _spawners;

	/// <summary>
	/// Seconds a block lasts when BlockSpawnArea is called with its default of -1.
	/// </summary>
	public float _unblockSpawnAreaDelay = 2f;
	public SpawnArea _spawnArea;
	/// <summary>
	/// Inclusive upper bound on mTotalSpawnWeight, checked by CanSpawn.
	/// </summary>
	public int _maxSpawnWeight;

	[Header("PSEUDO-BOSS!!!")]
	public WarpDrive _warpDrivePrefab;

	protected LevelManager mLevelManager;
	/// <summary>
	/// Null until Init runs, which is why Update and the cleanup methods check it.
	/// </summary>
	protected List<Entity> mActiveEntities;
	/// <summary>
	/// Sum of _spawnWeight for the active entities; it drops again when one of them is destroyed.
	/// </summary>
	protected int mTotalSpawnWeight;

	/// <summary>
	/// Items to spawn immediately. Items added to this list will be spawned only 
	/// if there are no other units on the screen and the global equipment cooldown is complete. 
	/// </summary>
	protected List<Entity> mExclusiveSpawnQueue;

	#region Properties
	/// <summary>
	/// Returns the live list itself, so callers see every later add and remove.
	/// </summary>
	public List<Entity> pActiveEntities
	{
		get { return mActiveEntities; }
	}
	#endregion

	/// <summary>
	/// Because the spawned exclusive entity joins mActiveEntities, the next queued exclusive entity
	/// waits until the current one is gone.
	/// </summary>
	protected void Update() 
	{
		if (mActiveEntities != null)
		{
			if (mExclusiveSpawnQueue != null)
			{
				if (mActiveEntities.Count == 0 && mExclusiveSpawnQueue.Count > 0 && mLevelManager.CanAllowSpawn())
				{
					SpawnNextExclusiveEntity();
				}	
			}
		}

		// The rest of Update only draws debug lines: the plane holds x = 0, and rays through the
		// player's top and bottom viewport clamps are intersected with it.
		Ray topLineRay = Camera.main.ViewportPointToRay(new Vector3(Player.VIEWPORT_POS_X, Player.VIEWPORT_CLAMP_MAXY, 0f));
		Ray bottomLineRay = Camera.main.ViewportPointToRay(new Vector3(Player.VIEWPORT_POS_X, Player.VIEWPORT_CLAMP_MINY, 0f));
		Plane planeToTest = new Plane(new Vector3(0f, 0f, 0f), new Vector3(0f, 1f, 1f), new Vector3(0f, -1f, 1f));

		Debug.DrawLine(new Vector3(0f, -10f, 0f), new Vector3(0f, 10f, 0f), Color.white);
		Debug.DrawLine(new Vector3(0f, 10f, 0f), new Vector3(0f, 10f, 20f), Color.white);
		Debug.DrawLine(new Vector3(0f, -10f, 0f), new Vector3(0f, -10f, 20f), Color.white);
		Debug.DrawLine(new Vector3(0f, 10f, 20f), new Vector3(0f, -10f, 20f), Color.white);
		
		float enter;
		Vector3 point = Vector3.zero;
		// If a ray misses the plane, point keeps its previous value, zero or the top hit.
		if (planeToTest.Raycast(topLineRay, out enter))
		{
			point = topLineRay.GetPoint(enter);
		}
		Debug.DrawLine(Camera.main.transform.position, point, Color.yellow);
		
		if (planeToTest.Raycast(bottomLineRay, out enter))
		{
			point = bottomLineRay.GetPoint(enter);
		}
		Debug.DrawLine(Camera.main.transform.position, point, Color.red);

	}

	public void Init(LevelManager levelManager)
	{
		mLevelManager = levelManager;

		mActiveEntities = new List<Entity>();
		mExclusiveSpawnQueue = new List<Entity>();

		// Each subscription has a matching removal in Cleanup; calling Init twice without Cleanup
		// subscribes the handlers twice.
		Modifier._onActivateModifier += Handle_onModifierActivated;
		Entity._onEntityDestroyed += Handle_onEntityDestroyed;
		Player._onPlayerRevive += Handle_onPlayerRevive;

		foreach (EntitySpawner spawner in _spawners)
		{
			spawner.Init(this);
		}
	}

	private void Handle_onModifierActivated(Modifier modifier)
	{
		switch (modifier._type) 
		{
			case ModifierType.NO_OBSTACLES:
				// Exact type comparison, so subclasses of Obstacle are not destroyed; modifier
				// types other than NO_OBSTACLES do nothing.
				List<Entity> obstacles = mActiveEntities.FindAll(x => x.GetType() == typeof(Obstacle));
				foreach (Entity obstacle in obstacles) 
				{
					obstacle.DestroyObject();
				}
				break;
		}
	}

	#region Spawning
	public bool CanSpawn(Entity entity)
	{
		return CanSpawn(entity._spawnWeight);
	}

	public bool CanSpawn(float spawnWeight)
	{
		// Example: total 8 and max 10, a weight of 2 gives 10 <= 10 and passes, while a weight of
		// 3 fails.
		return (mTotalSpawnWeight + spawnWeight <= _maxSpawnWeight);
	}

	public Vector3 GetSpawnLocation(Entity entity)
	{
		return GetSpawnLocation(entity.GetSpawnSize());
	}

	/// <summary>
	/// The Entity overload always respects blocked areas because it passes the default false.
	/// </summary>
	public Vector3 GetSpawnLocation(float size, bool ignoreBlockedArea = false)
	{
		return _spawnArea.GetViableSpawnLocation(size, ignoreBlockedArea);
	}

	public void BlockSpawnArea(MinMax spawnArea, float unblockDelay = -1)
	{
		// Only -1 selects the default; any other value, including 0, is used as given.
		unblockDelay = (unblockDelay == -1) ? _unblockSpawnAreaDelay : unblockDelay;

		_spawnArea.BlockArea(spawnArea);
		// Each block gets its own coroutine that unblocks that exact range; Cleanup's
		// StopAllCoroutines cancels pending ones, hence UnblockAll there.
		StartCoroutine(UnblockSpawnAreaAfterDelay(spawnArea, unblockDelay));
	}

	public void OnEntitySpawn(Entity entity, bool blockSpawnArea = true)
	{
		mActiveEntities.Add(entity);
		if (blockSpawnArea)
		{
			// Blocks the entity's collider width on the y axis so the next spawns avoid that lane
			// until the unblock delay passes.
			MinMax spawnArea = new MinMax((entity.pCollider.bounds.min.y), (entity.pCollider.bounds.max.y));

			BlockSpawnArea(spawnArea);
		}
		// Weight is added whether or not the area was blocked.
		mTotalSpawnWeight += entity._spawnWeight;
	}

	private void Handle_onEntityDestroyed(Entity entity)
	{
		// Remove returns false for entities never registered or already removed, so weight is
		// subtracted at most once per spawn.
		if (mActiveEntities.Remove(entity))
		{
			mTotalSpawnWeight -= entity._spawnWeight;

			// If entity was waiting to be spawned -- remove from queue
			if (entity._isExclusive)
			{
				// After SpawnNextExclusiveEntity the queue head is the live instance, so this
				// removal frees the queue for the next entry.
				mExclusiveSpawnQueue.Remove(entity);
			}
		}
	}

	public void AddToExclusiveQueue(Entity entity)
	{
		mExclusiveSpawnQueue.Add(entity);
	}

	public void SpawnWarpDrive()
	{
		// Walks backwards so RemoveAt does not skip entries; only the exact Boss type is kept, and
		// the warp drive prefab is appended after the remaining bosses.
		for(int i = mExclusiveSpawnQueue.Count-1; i >=0; i--)
		{
			Entity entity = mExclusiveSpawnQueue[i];
			if (entity.GetType() != typeof(Boss))
			{
				mExclusiveSpawnQueue.RemoveAt(i);
			}
		}
		AddToExclusiveQueue(_warpDrivePrefab);
	}

	private void SpawnNextExclusiveEntity()
	{
		// Update calls this only when the queue is not empty.
		Entity entity = mExclusiveSpawnQueue[0];

		// Create and store invalid logic entity
		Vector3 spawnLocation = SpawnArea.INVALID_SPAWN_LOCATION;

		// Instantiated at the invalid location, then moved to the area centre before Init runs.
		GameObject entityObj = Instantiate(entity.gameObject, spawnLocation, Quaternion.identity);
		entityObj.transform.parent = EntitySpawner.pParentTransform;
		Entity entityLogic = entityObj.GetComponent<Entity>();

		Vector3 spawnPoint = _spawnArea._centerSpawnPosition;
		entityObj.transform.position = spawnPoint;

		entityLogic.Init();
		OnEntitySpawn(entityLogic, true);

		// Swapping the prefab for the instance keeps the head occupied while it lives, so
		// IsExclusiveSpawnActive stays true until its destroyed event removes it.
		mExclusiveSpawnQueue[0] = entityLogic;
	}

	public bool IsExclusiveSpawnActive()
	{
		return (mExclusiveSpawnQueue.Count > 0);
	}

	private IEnumerator UnblockSpawnAreaAfterDelay(MinMax blockedArea, float delay)
	{
		yield return new WaitForSeconds(delay);
		_spawnArea.UnblockArea(blockedArea);
	}
	#endregion

	private void Handle_onPlayerRevive()
	{
		if (mActiveEntities != null)
		{
			// Backwards, so removals made by the destroyed handler during Cleanup do not shift
			// entries not yet visited.
			for(int i=mActiveEntities.Count-1; i>=0; i--)
			{
				// Boss and its subclasses survive a revive; everything else is cleaned up, and its
				// destroy event subtracts its weight.
				if (mActiveEntities[i].GetType() != typeof(Boss)
					&& !mActiveEntities[i].GetType().IsSubclassOf(typeof(Boss)))
				{
					mActiveEntities[i].Cleanup();
				}
			}
		}

		if (mExclusiveSpawnQueue != null)
		{
			for(int i=mExclusiveSpawnQueue.Count-1; i>=0; i--)
			{
				// Queued non-boss entries, whether prefabs or spawned instances, are dropped.
				if (mExclusiveSpawnQueue[i].GetType() != typeof(Boss)
					&& !mExclusiveSpawnQueue[i].GetType().IsSubclassOf(typeof(Boss)))
				{
					mExclusiveSpawnQueue.RemoveAt(i);
				}
			}
		}
	}

	public void ClearAllEntities()
	{
		if (mActiveEntities != null)
		{
			for(int i = mActiveEntities.Count-1; i >=0; i--)
			{
				mActiveEntities[i].Cleanup();
			}

			// Empties the list even for entities whose Cleanup did not remove them.
			mActiveEntities.Clear();
		}
	}

	public override void Cleanup()
	{
		StopAllCoroutines();
		ClearAllEntities();
		// Needed because StopAllCoroutines cancelled any pending unblock coroutines.
		_spawnArea.UnblockAll();

		Modifier._onActivateModifier -= Handle_onModifierActivated;
		Entity._onEntityDestroyed -= Handle_onEntityDestroyed;
		Player._onPlayerRevive -= Handle_onPlayerRevive;
	}
}
