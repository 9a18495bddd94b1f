/*
 * Spawns a rectangular grid of entities in one go. ExecuteSpawnLogic picks one configured row and
 * column size at random and asks the manager for a location that fits the grid's height. It
 * reserves that vertical band so nothing else spawns there, then walks rows bottom-up and columns
 * outward along z, passing each object to Spawn. Spawn instantiates the object, parents it under
 * mParentTransform, initializes its Entity, offsets any RotatingObject by row, and reports the
 * spawn to the manager.
 */
using UnityEngine;

public class GemBlockSpawner : EntitySpawner
{
    [System.Serializable]
    public class BlockDimension
    {
        public int _numRows;
        public int _numColumns;
        public float _spawnWeight;
    }

    public BlockDimension[] _dimensions;
    public float _colWidth;
    public float _rowHeight;
    public float _areaBlockDuration = 4;

    protected override void ExecuteSpawnLogic()
    {
        //First, pick a dimension
        int index = UnityEngine.Random.Range(0, _dimensions.Length);
        BlockDimension dimension = _dimensions[index];
        if (_spawnInfo._tiers.Length > 0 && mManager.CanSpawn(dimension._spawnWeight))
        {
            float totalHeight = dimension._numRows * _rowHeight;
            Vector3 spawnLoc = mManager.GetSpawnLocation(totalHeight, false);
            if(spawnLoc != SpawnArea.INVALID_SPAWN_LOCATION)
            {
                //Block the area just in case (so things won't spawn where we intend to spawn our block of gems)
                mManager.BlockSpawnArea(new MinMax(spawnLoc.y - totalHeight / 2, spawnLoc.y + totalHeight / 2), _areaBlockDuration * dimension._numColumns); //spawn delay should be (gapBetweenColumnSpawnsInSeconds * numColumns)

                float rotateDelay = 0;
                // Starts at the centre of the bottom row: with y=10, totalHeight 6 and _rowHeight
                // 2, rows land at 8, 10 and 12.
                float rowPos = spawnLoc.y - totalHeight / 2 + _rowHeight / 2;
                float colPos = spawnLoc.z;
                for (int r = 0; r < dimension._numRows; r++)
                {
                    for(int c = 0; c < dimension._numColumns; c++)
                    {
                        Entity prefabEnt = GetEntityToSpawn();
                        if(prefabEnt != null)
                        {
                            Vector3 pos = new Vector3(spawnLoc.x, rowPos, colPos);
                            Spawn(prefabEnt.gameObject, pos, rotateDelay);
                            // colPos only advances when an entity was spawned, so a null from
                            // GetEntityToSpawn leaves no gap and shortens the row.
                            colPos += _colWidth; //next column in the same row
                        }
                    }
                    //Then we move on to the next row
                    colPos = spawnLoc.z;
                    // Each row's rotation starts 0.1s after the row below, so rows begin rotating
                    // one after another.
                    rotateDelay += 0.1f;
                    rowPos += _rowHeight;
                }
            }
        }
    }

    protected void Spawn(GameObject templateObj, Vector3 pos, float rotateDelay)
    {
        GameObject obj = GameObject.Instantiate(templateObj, pos, Quaternion.identity);
        obj.transform.parent = mParentTransform;

        Entity entity = obj.GetComponent<Entity>();
        entity.Init();

        RotatingObject rotatingObj = obj.GetComponentInChildren<RotatingObject>();

        if(rotatingObj != null)
        {
            rotatingObj.SetDelay(rotateDelay);
        }

        mManager.OnEntitySpawn(entity, false);
    }
}
