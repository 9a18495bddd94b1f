/*
 * Shows a one-shot animated high-score badge: Show activates it and fires the "show" trigger, and
 * Update hides it once layer 0's current state has played past its end and is not blending into
 * another.
 */
using UnityEngine;

public class HighScoreIndicator : MonoBase
{
    private Animator mAnimator;

    void Awake()
    {
        mAnimator = GetComponentInChildren<Animator>();
    }

    void Update()
    {
        if(gameObject.activeSelf)
        {
            if(mAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime > 1f && !mAnimator.IsInTransition(0))
            {
                gameObject.SetActive(false);
            }
        }
    }

    public void Show()
    {
        gameObject.SetActive(true);
        mAnimator.SetTrigger("show");
    }
}
