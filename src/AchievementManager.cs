using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Unlocks achievements on the game services, each once. The achievements set in the view each
/// have an EventTracker that unlocks them when it completes; its progress is saved when a run's
/// result screen shows and comes back at boot. Kept across scene loads.
/// </summary>
public class AchievementManager : MonoBase
{
    [Serializable]
    public class Achievement
    {
        public string _name;
        public EventTracker _tracker;
    }

    private const string UNLOCKED_ACHIEVEMENTS_KEY = "UNLOCKED_ACHIEVEMENTS";
    private const string ACHIEVEMENT_PROGRESS_KEY = "ACHIEVEMENT_PROGRESS_";

    public List<Achievement> _achievements;

    private List<string> mUnlockedAchievements;

    private static AchievementManager mInstance;
    public static AchievementManager pInstance
    {
        get { return mInstance; }
    }

    void Awake()
    {
        mInstance = this;
        DontDestroyOnLoad(gameObject);

        mUnlockedAchievements = GameSaveUtil.GetValue(UNLOCKED_ACHIEVEMENTS_KEY) as List<string>;
        if (mUnlockedAchievements == null)
        {
            mUnlockedAchievements = new List<string>();
        }
    }

    void Start()
    {
        foreach (Achievement achievement in _achievements)
        {
            string name = achievement._name;
            EventTrackerSaveData saveData = GameSaveUtil.GetValue(ACHIEVEMENT_PROGRESS_KEY + name) as EventTrackerSaveData;
            achievement._tracker.Init(tracker => Handle_onTrackerComplete(name), saveData);
        }

        // The result screen shows after level end (where limited trackers reset), and it is where
        // travel trackers count the run's distance; subscribed after the trackers' Init, so they
        // have counted when saved.
        ResultScreen._onShowResultScreen += SaveProgress;
    }

    void OnDestroy()
    {
        ResultScreen._onShowResultScreen -= SaveProgress;
    }

    /// <summary>
    /// Unlocks by name through AchievementIdData's id for this platform. An achievement already
    /// unlocked (also in an earlier session) is not unlocked again.
    /// </summary>
    public void UnlockAchievement(string name)
    {
        if (mUnlockedAchievements.Contains(name))
        {
            return;
        }

        mUnlockedAchievements.Add(name);
        GameSaveUtil.SetValue(UNLOCKED_ACHIEVEMENTS_KEY, mUnlockedAchievements);

        AvDebug.Log("Achievement unlocked : " + name);
        AvGameServices.UnlockAchievement(AchievementIdData.pInstance.GetIdForCurrentPlatform(name));
    }

    private void Handle_onTrackerComplete(string name)
    {
        // Trackers stay subscribed to static events; one left by a manager that was destroyed
        // (an earlier boot) must not unlock through it.
        if (mInstance != this)
        {
            return;
        }

        UnlockAchievement(name);
    }

    private void SaveProgress()
    {
        foreach (Achievement achievement in _achievements)
        {
            GameSaveUtil.SetValue(ACHIEVEMENT_PROGRESS_KEY + achievement._name, achievement._tracker.GetSaveData());
        }
    }
}
