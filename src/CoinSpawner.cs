/*
 * Spawns whole coin groups rather than single entities. Random groups from _coinGroups are checked
 * against their spawn weight and placed at a manager location sized by their height, then each
 * child entity is initialized and registered.
 */
using UnityEngine;
using System.Collections.Generic;



public class CoinSpawner : EntitySpawner
{
    private const int MAX_SPAWN_ATTEMPTS = 4;
    public CoinGroup[] _coinGroups;

    protected override void ExecuteSpawnLogic()
    {
        if(this.mManager.IsExclusiveSpawnActive())
        {
            return;
        }

        // Works on a copy, so rejected groups can be removed without changing the serialized
        // array.
        List<CoinGroup> coinGroups = new List<CoinGroup>(_coinGroups);

        // i runs from 0 to 4, so at most five groups are tried, and fewer if the candidates run
        // out.
        for (int i = 0; i <= MAX_SPAWN_ATTEMPTS && coinGroups.Count > 0; i++)
        {
            // Pick a random one
            int index = Random.Range(0, coinGroups.Count);

            CoinGroup coinGroup = coinGroups[index];
            // Check its height and spawn weight
            if (_spawnInfo._tiers.Length > 0 && mManager.CanSpawn(coinGroup._spawnWeight))
            {
                float height = coinGroup._height;
                Vector3 pos = this.mManager.GetSpawnLocation(height, true);
                if (pos != SpawnArea.INVALID_SPAWN_LOCATION)
                {
                    Spawn(coinGroup.gameObject, pos);
                    break;
                }
            }

            // Reached only on failure, so a rejected group is not picked again this round.
            coinGroups.RemoveAt(index);
        }
    }

    protected void Spawn(GameObject templateObj, Vector3 pos)
    {
        GameObject coinGroup = Instantiate(templateObj, pos, templateObj.transform.rotation);
        coinGroup.transform.parent = mParentTransform;
        Entity[] entities = coinGroup.GetComponentsInChildren<Entity>();
        foreach (Entity entity in entities)
        {
            entity.Init();
            mManager.OnEntitySpawn(entity, false);
        }
    }
}
