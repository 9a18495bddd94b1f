using UnityEngine;

/// <summary>
/// Forwards named triggers to the first Animator found in children.
/// </summary>
public class BossAnimController : MonoBase
{
    private Animator    mAnimator;
    
	// Use this for initialization
	protected virtual void Start ()
    {
        // get the animator component
        mAnimator = GetComponentInChildren<Animator>();
        if (mAnimator == null)
        {
            AvDebug.LogError("Cannot find Animator component");
        }
	}

    /// <summary>
    /// Throws if Start found no Animator, since mAnimator stays null.
    /// </summary>
    public virtual void TriggerAnim(string triggerName)
    {
        mAnimator.SetTrigger(triggerName);
    }

} // class BossAnimController
