using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fades a CanvasGroup's alpha to 0 over _duration and blocks interaction until Reset.
/// </summary>
public class UiFadeOut : MonoBase 
{
    public float _duration;
    public bool _playOnAwake;
    
    private CanvasGroup mCanvasGroup;
    private float mInitialAlpha;
    private bool mWasInteractable;

    private bool mRemoveComp;

    //  update time
    private bool mIsActive;
    private float mTimer;
    
	void Awake ()
    {
        mIsActive = false;

        if (_playOnAwake)
        {
            // With _playOnAwake, the fade begins in Awake, before any Start runs.
            Play();
        }
    }

    void Update()
    {
        if(mIsActive){
            //	If the timer we have created isn't finished
            if(mTimer <= _duration)
            {
                //	Increase timer by change in time (gametime dependent)
                mTimer += Time.deltaTime;

                //	Lerp from the initial alpha to 0 : where 1 is the end of the timer and mTimer is the time elapsed
                mCanvasGroup.alpha = Mathf.Lerp(mInitialAlpha, 0, mTimer/_duration);
            }
            else{
            //	if the timer is complete
                mIsActive = false;
            }
        }
    }
    
    void OnDestroy()
    {
        // Removes the CanvasGroup whether Play found it or added it.
        Destroy(mCanvasGroup);
        mCanvasGroup = null;
    }

    //  Starts fading the screen out
    public void Play()
    {
        mTimer = 0f;
        mIsActive = true;

        mCanvasGroup = GetComponent<CanvasGroup>();
        if (mCanvasGroup == null)
        {
            mCanvasGroup = gameObject.AddComponent<CanvasGroup>();
        }
        
        // Alpha and interactable are saved before being changed, so Reset can restore them.
        mInitialAlpha = mCanvasGroup.alpha;
        mWasInteractable = mCanvasGroup.interactable;
        mCanvasGroup.interactable = false;
    }

    //  invoked externally to restore state of ui to original one
    public void Reset()
    {
        // A fade still running stops, so it does not overwrite the restored alpha.
        mIsActive = false;
        // Only restores after Play has run at least once.
        if (mCanvasGroup != null)
        {
            mCanvasGroup.alpha = mInitialAlpha;
            mCanvasGroup.interactable = mWasInteractable;
        }
    }
}
