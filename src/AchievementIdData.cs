/*
 * Maps achievement names to platform IDs, read from a ScriptableObject asset loaded once from
 * Resources. Lookups are linear searches over _achievementIdMap that return the first match or
 * null, so a duplicate name or ID hides any later entry with the same value.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class AchievementIdData : ScriptableObject
{
    [Serializable]
    public class AchievementIdMap
    {
        public string _name;
        public string _googleplayId;
        public string _gamecenterId;
    }

    public List< AchievementIdMap > _achievementIdMap;

    private static AchievementIdData mInstance;
    /// <summary>
    /// Loads the asset on first access; if it is missing, Load yields null and every later access
    /// tries again.
    /// </summary>
    public static AchievementIdData pInstance
    {
        get
        {
            if( mInstance == null )
            {
                mInstance = Resources.Load< AchievementIdData >( "Data/AchievementIdData" );
            }
            return mInstance;
        }
    }


    /// <summary>
    /// Returns the _googleplayId field of the first entry whose name matches, or null when none
    /// does.
    /// </summary>
    public string GetIdForCurrentPlatform( string achievementName )
    {
        string achievementID = null;
        AchievementIdMap achievement = _achievementIdMap.Find( x => x._name == achievementName );
        if( achievement != null )
        {
            achievementID = achievement._googleplayId;
        }

        return achievementID;
    }


    public string GetAchievementName( string achievementID )
    {
        AchievementIdMap achievementIdMap = null;

        achievementIdMap = _achievementIdMap.Find( x => x._googleplayId == achievementID );

        return ( achievementIdMap != null ) ? achievementIdMap._name : null;
    }


    /// <summary>
    /// Builds a fresh list on each call, in asset order, keeping duplicates.
    /// </summary>
    public List< string > GetAchievementNames()
    {
        List< string > achievementNames = new List< string >();
        foreach( AchievementIdMap map in _achievementIdMap )
        {
            achievementNames.Add( map._name );
        }

        return achievementNames;
    }
}
