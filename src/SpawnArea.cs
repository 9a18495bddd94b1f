using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The band where entities enter the level: a span along y of _spawnHeight centred on
/// _centerSpawnPosition, at its x and z. Blocked ranges (along y) keep new spawns out of lanes in use.
/// </summary>
public class SpawnArea : MonoBase
{
    /// <summary>
    /// Returned when no free place fits; also where spawners create entities before placing them.
    /// </summary>
    public static readonly Vector3 INVALID_SPAWN_LOCATION = new Vector3(-1000.0f, -1000.0f, -1000.0f);

    public Vector3 _centerSpawnPosition;
    public float _spawnHeight;

    private List<MinMax> mBlockedAreas = new List<MinMax>();

    /// <summary>
    /// Picks a random y whose span of the given size lies in the band and, unless ignoreBlockedArea,
    /// clear of every blocked range.
    /// </summary>
    public Vector3 GetViableSpawnLocation(float size, bool ignoreBlockedArea)
    {
        float min = _centerSpawnPosition.y - _spawnHeight / 2.0f;
        float max = _centerSpawnPosition.y + _spawnHeight / 2.0f;

        // Free stretches of the band, cut by the blocked ranges in order of their start.
        List<MinMax> blocked = ignoreBlockedArea ? new List<MinMax>() : new List<MinMax>(mBlockedAreas);
        blocked.Sort((a, b) => a._MinValue.CompareTo(b._MinValue));

        List<MinMax> freeAreas = new List<MinMax>();
        float start = min;
        foreach (MinMax area in blocked)
        {
            float end = Mathf.Min(area._MinValue, max);
            if (end > start)
            {
                freeAreas.Add(new MinMax(start, end));
            }
            start = Mathf.Max(start, area._MaxValue);
        }
        if (start < max)
        {
            freeAreas.Add(new MinMax(start, max));
        }

        // Each stretch wide enough is weighted by the room it leaves, so every fitting y is equally likely.
        float totalRoom = 0.0f;
        foreach (MinMax area in freeAreas)
        {
            totalRoom += Mathf.Max(0.0f, area.GetMaxRange() - size);
        }

        if (totalRoom <= 0.0f)
        {
            return INVALID_SPAWN_LOCATION;
        }

        float pick = Random.Range(0.0f, totalRoom);
        float y = 0.0f;
        foreach (MinMax area in freeAreas)
        {
            float room = area.GetMaxRange() - size;
            if (room > 0.0f)
            {
                // Clamped, so float rounding past the last stretch still lands inside it.
                y = area._MinValue + size / 2.0f + Mathf.Min(pick, room);
                if (pick <= room)
                {
                    break;
                }
                pick -= room;
            }
        }

        return new Vector3(_centerSpawnPosition.x, y, _centerSpawnPosition.z);
    }

    public void BlockArea(MinMax area)
    {
        mBlockedAreas.Add(area);
    }

    /// <summary>
    /// Removes that same range object, as handed to BlockArea.
    /// </summary>
    public void UnblockArea(MinMax area)
    {
        mBlockedAreas.Remove(area);
    }

    public void UnblockAll()
    {
        mBlockedAreas.Clear();
    }
}
