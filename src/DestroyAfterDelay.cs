/*
 * Destroys its own game object _delay seconds after Start, counted in scaled game time.
 */
using UnityEngine;
using System.Collections;

public class DestroyAfterDelay : MonoBehaviour
{
    public float _delay;

    private void Start()
    {
        StartCoroutine(DelayedDestroy());
    }

    private IEnumerator DelayedDestroy()
    {
        yield return new WaitForSeconds(_delay);

        Destroy(gameObject);
    }
}
