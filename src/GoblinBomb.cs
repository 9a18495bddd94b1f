/*
 * An obstacle that detonates once it crosses into the left quarter of the main camera's viewport.
 * On detonation it enables a sphere collider that Start kept off, hides its renderer and plays the
 * destroy effect. It then removes itself after 0.05 seconds, so the blast collider exists only
 * briefly. Because DestroyObject is overridden, Obstacle's damage and destruction paths use this
 * delayed removal as well.
 */
using System.Collections;
using UnityEngine;

public class GoblinBomb : Obstacle
{
    private const float BLAST_AREA_VIEWPORT_X = 0.25f;

    private SphereCollider blastCollider;

    protected override void Start()
    {
        base.Start();
        blastCollider = gameObject.GetComponent<SphereCollider>();
        blastCollider.enabled = false;
    }

    protected override void Update()
    {
        base.Update();
        if (IsBlastAreaReached())
        {
            // The enabled collider doubles as a fired flag, so detonation runs only once even
            // though the bomb stays past the threshold until removed.
            if (!blastCollider.enabled)
            {
                blastCollider.enabled = true;
                DestroyObject();
            }
        }
    }

    private bool IsBlastAreaReached()
    {
        bool isPosReached = false;
        // Viewport x runs from 0 at the left edge to 1 at the right, so a position at 0.2
        // detonates while one at 0.3 does not.
        if (Camera.main.WorldToViewportPoint(transform.position).x <= BLAST_AREA_VIEWPORT_X)
        {
            isPosReached = true;
        }

        return isPosReached;
    }

    public override void DestroyObject()
    {
        gameObject.GetComponentInChildren<Renderer>().enabled = false;
        ShowDestroyEffect();
        StartCoroutine(DestroyAfterDelay(0.05f));
    }

    private IEnumerator DestroyAfterDelay(float delayTime)
    {
        yield return new WaitForSeconds(delayTime);
        Destroy(gameObject);
    }
}
