/*
 * Tracks whether an Animator-driven UI element is entering, shown, exiting or hidden. Enter and
 * Exit fire their trigger and set the in-progress state. Update then promotes that state to SHOWN
 * or HIDDEN once layer 0's current state has played past its end and no transition is running.
 */
using UnityEngine;

public class UiTransition : MonoBehaviour
{
    /// <summary>
    /// Must be assigned before Awake when _playOnAwake is set, because Awake then calls Enter.
    /// </summary>
    public Animator _animator;
    public string _entryAnimTrigger;
    public string _exitAnimTrigger;
    public bool _playOnAwake = false;

    private TransitionState mCurrentState;
    private bool mTriggerPending;
    public enum TransitionState
    {
        ENTERING = 0,
        SHOWN,
        EXITING,
        HIDDEN
    };

    void Awake()
    {
        // Starts hidden, so an entry played on awake moves from HIDDEN to ENTERING.
        mCurrentState = TransitionState.HIDDEN;
        
        if (_playOnAwake)
        {
            Enter();
        }
    }

    void Update()
    {
        // The animator takes a new trigger after this frame's Update, so until then the state it
        // sat in before does not count as finished.
        if (mTriggerPending)
        {
            mTriggerPending = false;
            return;
        }

        // normalizedTime above 1 means the state has played through once, e.g. 1.2 is 20% into a
        // second loop; only layer 0 is checked.
        if (mCurrentState == TransitionState.ENTERING && _animator.GetCurrentAnimatorStateInfo(0).normalizedTime > 1.0f)
        {
                if (!_animator.IsInTransition(0))
                {
                    mCurrentState = TransitionState.SHOWN;
                }
        }
        else if (mCurrentState == TransitionState.EXITING && _animator.GetCurrentAnimatorStateInfo(0).normalizedTime > 1.0f)
        {
                if (!_animator.IsInTransition(0))
                {
                    mCurrentState = TransitionState.HIDDEN;
                }
        }
    }

    public void Enter()
    {
        // Calling Enter during an exit, or Exit during an entry, just switches the state and fires
        // the new trigger.
        mCurrentState = TransitionState.ENTERING;
        mTriggerPending = true;
        _animator.SetTrigger(_entryAnimTrigger);
    }

    public void Exit()
    {
        mCurrentState = TransitionState.EXITING;
        mTriggerPending = true;
        _animator.SetTrigger(_exitAnimTrigger);
    }
}
