/*
 * Plays a random idle animation on the child Animator every 3 s and drives the jetpack preview
 * animations on request.
 */
using UnityEngine;

public class SuitSelectionAnimController : MonoBase
{
    private const float MAX_IDLE_TIME = 3f;
    
    private float mIdleTime;
    private Animator mAnimator;

    private void Start()
    {
        mAnimator = GetComponentInChildren<Animator>();
        if (mAnimator == null)
        {
            AvDebug.LogError("Cannot find Animator component");
        }
    }

    private void Update()
    {
        mIdleTime += Time.deltaTime;
        if (mIdleTime >= MAX_IDLE_TIME)
        {
            mIdleTime = 0f;
            PlayRandomIdleAnim();
        }
    }

    private void PlayRandomIdleAnim()
    {
        // Integer Random.Range excludes the upper bound, so this triggers only idle2 or idle3.
        int index = Random.Range(2, 4);
        string anim = "idle" + index;
        mAnimator.SetTrigger(anim);
    }

    public void PlayJetpackPreviewAnim(bool play, bool loop = true)
    {
        // The looping path sets the bool to play, so it can also turn the preview off. The
        // one-shot path fires its trigger whatever play is.
        if (loop)
        {
            mAnimator.SetBool("previewJetpackBuy", play);
        }
        else
        {
            mAnimator.SetTrigger("previewJetpackEquip");
        }
    }
}
