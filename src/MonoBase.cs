/*
 * Base behaviour that caches the first Rigidbody, Collider and Renderer found on this object or
 * its children, fetching each lazily on first get.
 */
using UnityEngine;

public class MonoBase : MonoBehaviour
{
    private Rigidbody mRigidBody;
    public Rigidbody pRigidbody
    {
        get
        {
            // Fetch rigidbody, if not set.
            if( mRigidBody == null )
            {
                // Unity's null check is also true for a destroyed component, so a destroyed cached
                // body triggers a fresh search. Setting null through the setter does the same.
                mRigidBody = gameObject.GetComponentInChildren< Rigidbody >();
            }
            return mRigidBody;
        }
        set
        {
            mRigidBody = value;
        }
    }

    private Collider mCollider;
    public Collider pCollider
    {
        get
        {
            // Fetch collider, if not set.
            if( mCollider == null )
            {
                mCollider = gameObject.GetComponentInChildren< Collider >();
            }
            return mCollider;
        }
        set
        {
            mCollider = value;
        }
    }

    private Renderer mRenderer;
    public Renderer pRenderer
    {
        get
        {
            if( mRenderer == null )
            {
                mRenderer = gameObject.GetComponentInChildren< Renderer >();
            }
            return mRenderer;
        }
        set
        {
            mRenderer = value;
        }
    }


    /// <summary>
    /// Destroys the whole GameObject; it is virtual so subclasses can add steps.
    /// </summary>
    public virtual void Cleanup()
    {
        Destroy( gameObject );
    }
}
