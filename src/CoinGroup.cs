/*
 * Holds a spawnable cluster of coins with a size and spawn weight, and destroys itself once no
 * child remains.
 */
using UnityEngine;

public class CoinGroup : MonoBase
{
    public float _width = 0.0f;
    public float _height = 0.0f;
    public float _spawnWeight = 0.0f;
    public float _areaBlockDuration = 4f;

    private void Update()
    {
        if (this.transform.childCount == 0)
        {
            Destroy(this.gameObject);
        }
    }
}
