/*
 * Tracks progress toward one configurable goal by subscribing to the game events that match _type
 * and counting triggers toward _count, or toward one of each id in _items. Init restores or zeroes
 * the runtime state and subscribes only when the goal is not yet complete. Every trigger goes
 * through OnEventTrigger, which handles completion, time and distance limits and a required
 * modifier. It then updates the counts and reports progress either at once or batched through the
 * cache; on completion it fires the completion callback and unsubscribes. TRAVEL progress instead
 * comes from the result screen, level end flushes the cache and resets progress, and GetSaveData
 * and LoadData move the runtime fields through EventTrackerSaveData.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class EventTrackerDelegates
{
	public delegate void OnEventComplete(EventTracker tracker);
	/// <summary>
	/// steps is the amount added since the previous report; progress is the ratio the caller
	/// computed.
	/// </summary>
	public delegate void OnEventUpdate(EventTracker tracker, int steps, double progress);
}

[Serializable]
public class EventTrackerSaveData
{
	public int _completedCount;
	public List<int> _completedItems;
	public bool _eventComplete;
}

[Serializable]
public class EventTracker
{
	[Serializable]
	public class EventItem
	{
		public int _itemId;
		public int _count;
	}

	[Serializable]
	public enum EventType
	{
		COLLECT,
		EVADE,
		COLLIDE,
		DESTROY,
		TRAVEL,
		BUY,
		DEATH,
		REVIVE,
		KILLED_BY,
		MANUAL,
	}

	public EventType _type;
	/// <summary>
	/// Batches update callbacks up to _cacheLimit, flushing at level end or on the result screen;
	/// it also makes level end reset progress.
	/// </summary>
	public bool _cacheAndUpdate;
	// item indices will be an enum as well. Count is used to determine how many
	//	Same units must be collected to complete the task
	public List<int> _items;
	/// <summary>
	/// When true, each listed id counts once and completion needs every id in _items, not _count.
	/// </summary>
	public bool _collectOneOfEach;
	// the amount of items to acquire in total
	public int _count;
	/// <summary>
	/// Number of cached steps that forces a flush.
	/// </summary>
	public int _cacheLimit = 1;	// single step by default
	/// <summary>
	/// Any value other than NONE makes triggers count only while that modifier is active.
	/// </summary>
	public ModifierType _activeModifierCheck = ModifierType.NONE;

	// Restrictions
	public int _roundLimit;
	/// <summary>
	/// Compared against the level's elapsed time; zero disables the check.
	/// </summary>
	public int _timeLimit;
	public float _distanceLimit;

	// Runtime data
	private int mCompletedCount;
	private List<int> mCompletedItems;
	private bool mEventComplete;
	private int mCurrentCacheCount;

	private event EventTrackerDelegates.OnEventComplete mEventCompleteCallback;
	private event EventTrackerDelegates.OnEventUpdate mEventUpdateCallback;

	public void Init(EventTrackerDelegates.OnEventComplete callback, EventTrackerSaveData saveData = null)
	{
		if (saveData != null)
		{
			mCompletedCount = saveData._completedCount;
			// Shares the saved list instance, so later additions change it too.
			mCompletedItems = saveData._completedItems;
			if (mCompletedItems == null) mCompletedItems = new List<int>();
			mEventComplete = saveData._eventComplete;
		}
		else
		{
			mCompletedCount = 0;
			mCompletedItems = new List<int>();
			mEventComplete = false;
		}

		mEventCompleteCallback = callback;
		// A tracker loaded as complete never subscribes and so never counts.
		if (!mEventComplete) SubscribeEvents();
	}

	public void ListenForEventUpdates(EventTrackerDelegates.OnEventUpdate callback)
	{
		// Replaces any earlier listener rather than adding one.
		mEventUpdateCallback = callback;
	}

	private void SubscribeEvents()
	{
		// Subscription depends on event type
		switch (_type)
		{
			case EventType.COLLECT:
				Entity.AddListener(EntityEventType.ACQUIRED_COLLECTIBLE, OnEventTrigger);
				break;
			case EventType.EVADE:
				Entity.AddListener(EntityEventType.EVADED_OBSTACLE, OnEventTrigger);
				break;
			case EventType.COLLIDE:
				Entity.AddListener(EntityEventType.COLLIDED_OBSTACLE, OnEventTrigger);
				break;
			case EventType.DESTROY:
				Entity.AddListener(EntityEventType.DESTROYED_OBSTACLE, OnEventTrigger);
				break;
			case EventType.DEATH:
				Player._onPlayerDeath += Handle_OnPlayerDeath;
				break;
			case EventType.REVIVE:
				Player._onPlayerRevive += Handle_OnPlayerRevive;	
				break;
			case EventType.BUY:
				Shop._onItemPurchased += Handle_OnItemPurchase;
				SuitSelection._onSuitPurchase += Handle_OnItemPurchase;
				JetpackPurchaseUI._onJetpackPurchase += Handle_OnItemPurchase;
				AbilityUpgradeUI._onAbilityUpgrade += Handle_OnAbilityUpgrade;
				break;
			case EventType.TRAVEL:
				ResultScreen._onShowResultScreen += Handle_OnShowResultScreen;
				break;
			case EventType.KILLED_BY:
				Player._onPlayerTakeDamage += Handle_OnPlayerTakeDamage;
				break;
			default: break;
		}

		// UnsubscribeEvents tests the same condition, so these fields must not change while
		// subscribed or the level-end handler stays attached.
		if (_cacheAndUpdate || _timeLimit > 0 || _distanceLimit > 0 || _roundLimit > 0)
		{
			LevelManager._onLevelEnd += Handle_OnLevelEnd;
		}
	}

	private void Handle_OnLevelEnd()
	{
		if (_cacheAndUpdate)
		{
			SyncCache();
		}
		
		// Progress is wiped at every level end for these trackers, while subscriptions stay in
		// place.
		Reset();
	}

	private void Handle_OnPlayerDeath()
	{
		// DEATH and REVIVE ignore item ids, so 0 is passed.
		OnEventTrigger(0, 1);
	}

	private void Handle_OnPlayerRevive()
	{
		OnEventTrigger(0, 1);
	}

	private void Handle_OnPlayerTakeDamage(float damage, Obstacle source)
	{
		LevelManager levelManager = GameManager.pInstance.pLevelManager;
		// Counts only the hit that leaves health at exactly 0, crediting that obstacle's _itemID.
		if (levelManager != null && levelManager.pPlayerController.pCurrentHealth == 0)
		{
			OnEventTrigger(source._itemID, 1);
		}
	}

	private void Handle_OnItemPurchase(int itemID)
	{
		OnEventTrigger(itemID, 1);
	}

	private void Handle_OnAbilityUpgrade(int upgradeItemID)
	{
		OnEventTrigger(upgradeItemID, 1);
	}

	private void Handle_OnShowResultScreen()
	{
		// special logic for travel event
		// add amount of distance traveled to current distance traveled
		if (_type == EventType.TRAVEL)
		{
			LevelManager levelManager = GameManager.pInstance.pLevelManager;
			if (levelManager != null)
			{
				// Example: _count 1000, 900 done, 250.4 travelled gives 250, capped to 1000, and
				// the goal completes; otherwise the update reports the distance and ratio.
				int distanceTraveled = Mathf.RoundToInt(levelManager.pDistanceCovered);
				mCompletedCount += distanceTraveled;
				mCompletedCount = Math.Min(mCompletedCount, _count);

				if (mCompletedCount == _count)
				{
					mEventComplete = true;
					if (mEventCompleteCallback != null) mEventCompleteCallback(this);

					UnsubscribeEvents();
				}
				else
				{
					if (mEventUpdateCallback != null) mEventUpdateCallback(this, distanceTraveled, (double)mCompletedCount/_count);
				}
			}
		}
		
		// Runs for every type, flushing cached steps when the result screen shows.
		if (_cacheAndUpdate)
		{
			SyncCache();
		}
	}

	public void SyncCache()
	{
		// Nothing is reported when the cache is empty.
		if (mCurrentCacheCount > 0)
		{
			double progress = _collectOneOfEach ? (double)mCompletedItems.Count / _items.Count : (double)mCompletedCount / _count;
			mEventUpdateCallback(this, mCurrentCacheCount, progress);
			mCurrentCacheCount = 0;
		}
	}

	private void UnsubscribeEvents()
	{
		switch (_type)
		{
			case EventType.COLLECT:
				Entity.RemoveListener(EntityEventType.ACQUIRED_COLLECTIBLE, OnEventTrigger);
				break;
			case EventType.EVADE:
				Entity.RemoveListener(EntityEventType.EVADED_OBSTACLE, OnEventTrigger);
				break;
			case EventType.COLLIDE:
				Entity.RemoveListener(EntityEventType.COLLIDED_OBSTACLE, OnEventTrigger);
				break;
			case EventType.DESTROY:
				Entity.RemoveListener(EntityEventType.DESTROYED_OBSTACLE, OnEventTrigger);
				break;
			case EventType.DEATH:
				Player._onPlayerDeath -= Handle_OnPlayerDeath;
				break;
			case EventType.REVIVE:
				Player._onPlayerRevive -= Handle_OnPlayerRevive;	
				break;
			case EventType.BUY:
				Shop._onItemPurchased -= Handle_OnItemPurchase;
				SuitSelection._onSuitPurchase -= Handle_OnItemPurchase;
				JetpackPurchaseUI._onJetpackPurchase -= Handle_OnItemPurchase;
				AbilityUpgradeUI._onAbilityUpgrade -= Handle_OnAbilityUpgrade;
				break;
			case EventType.TRAVEL:
				ResultScreen._onShowResultScreen -= Handle_OnShowResultScreen;
				break;
			case EventType.KILLED_BY:
				Player._onPlayerTakeDamage -= Handle_OnPlayerTakeDamage;
				break;
		}

		if (_cacheAndUpdate || _timeLimit > 0 || _distanceLimit > 0 || _roundLimit > 0)
		{
			LevelManager._onLevelEnd -= Handle_OnLevelEnd;
		}
	}

	private void OnEventTrigger(int itemID, int count)
	{
		// A trigger arriving after completion only detaches the tracker.
		if (mEventComplete)
		{
			UnsubscribeEvents();
			return;
		}

		// Check time and distance limits are met
		LevelManager levelManager = GameManager.pInstance.pLevelManager;
		if (levelManager != null)
		{
			// Test expiration conditions
			// Event did not complete in the allotted time
			if ((_timeLimit > 0 && levelManager.pElapsedTime > _timeLimit)
				|| // or player traveled too far to complete event
			   (_distanceLimit > 0 && levelManager.pDistanceCovered > _distanceLimit))
			{
				// then stop tracking the event.
				UnsubscribeEvents();
				// Expiry clears progress and leaves the tracker detached until Init subscribes it
				// again.
				Reset();
				return;
			}
		}

		// Check active modifier check
		if (_activeModifierCheck != ModifierType.NONE && 
			!ModifierController.pInstance.HasActiveModifier(_activeModifierCheck))
		{
			// Exit event check because mod is not active.
			return;
		}

		switch (_type)
		{
			case EventType.COLLECT:
			case EventType.EVADE:
			case EventType.COLLIDE:
			case EventType.DESTROY:
			case EventType.BUY:
			case EventType.KILLED_BY:
				{
					// determine if ID is valid for the event
					if (_items.Contains(itemID))
					{
						if (_collectOneOfEach)
						{
							if (mCompletedItems.Contains(itemID))
							{
								return;
							}
						}

						// Without _collectOneOfEach a repeated id keeps counting and is added
						// again.
						mCompletedCount += count;
						mCompletedItems.Add(itemID);

						double progress = 0;

						if (_collectOneOfEach)
						{
							progress = (double)mCompletedItems.Count / _items.Count;
							if (mCompletedItems.Count >= _items.Count)
							{
								mEventComplete = true;
							}
						}
						else
						{
							progress = (double)mCompletedItems.Count / _count;
							if (mCompletedCount >= _count)
							{
								mEventComplete = true;
							}
						}

						// Send update to UI trackers if not event complete.
						if (!mEventComplete && mEventUpdateCallback != null)
						{
							if (_cacheAndUpdate)
							{
								// Example: _cacheLimit 5 and one step per trigger, so the fifth
								// trigger reports 5 steps at once.
								mCurrentCacheCount += count;
								if (mCurrentCacheCount >= _cacheLimit)
								{
									SyncCache();
								}
							}
							else
							{
								mEventUpdateCallback(this, count, progress);
							}
						}
					}
				}
				break;
			case EventType.TRAVEL:
				// Special case - handled by ResultScreen event
				break;
			case EventType.DEATH:
			case EventType.REVIVE:
				mCompletedCount += count;
				// DEATH and REVIVE complete only on exact equality with _count.
				if (mCompletedCount == _count)
				{
					mEventComplete = true;
				}

				if (!mEventComplete && mEventUpdateCallback != null) 
					mEventUpdateCallback(this, count, (double)mCompletedCount/_count);
				break;
		}

		if (mEventComplete)
		{
			// Unsubscribing right after the callback makes completion fire once.
			if (mEventCompleteCallback != null) mEventCompleteCallback(this);

			UnsubscribeEvents();
		}
	}

	public bool IsEventComplete()
	{
		return mEventComplete;
	}

	public void Reset()
	{
		mCompletedCount = 0;
		// A new list rather than Clear, so a list already handed out by GetSaveData keeps its
		// contents.
		mCompletedItems = new List<int>();
		mEventComplete = false;
		mCurrentCacheCount = 0;
	}

	public EventTrackerSaveData GetSaveData()
	{
		// The save data references the live completed-items list, not a copy.
		return new EventTrackerSaveData()
		{
			_completedCount = mCompletedCount,
			_completedItems = mCompletedItems,
			_eventComplete = mEventComplete
		};
	}

	public void LoadData(EventTrackerSaveData saveData)
	{
		mCompletedCount = saveData._completedCount;
		// Unlike Init, a null list is kept as is.
		mCompletedItems = saveData._completedItems;
		mEventComplete = saveData._eventComplete;
	}
}
