/*
 * Makes UI flicker by toggling visibility at random intervals for a set time, then restoring what
 * was visible when the flicker began. It toggles either one AvUI component or, when none is
 * assigned, the MaskableGraphics collected under the object at start. Play takes a snapshot of
 * visibility and starts Blink. Reset stops the coroutine and writes the snapshot back; it runs
 * when the loop ends and when the object is disabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UiFlicker : MonoBase
{
    public MinMax _interval;
    public float _duration;
    public bool _applyToChildren;
    public bool _playOnAwake;     
    public AvUI _uiComponent;            //  this is IUI component
    public bool _resetToActualState = true;

    private MaskableGraphic[] mMaskableElements;
    private float mElapsedTime;
    private bool[] mWasVisible;
    private Coroutine mBlinkRoutine;
	
	void Start ()
    {
        //  components
        if (_uiComponent == null)
        {
            mMaskableElements = GetComponentsInChildren<MaskableGraphic>();
            if (mMaskableElements == null)
            {
                AvDebug.LogWarning("Ui components not found.");
            }
        }

        // Runs from Start, after the graphics are collected, since Play needs them.
        if (_playOnAwake)
        {
            Play();    
        }
	}

    void OnDisable()
    {
        Reset();
    }
	
	IEnumerator Blink()
    {
        // && binds tighter than ||, so a positive duration loops while elapsed ≤ duration, a
        // duration of 0 loops forever, and a negative one never loops. With duration 1 and 0.4 s
        // intervals, toggles come at 0.4, 0.8 and 1.2, and then the loop exits.
        while(_duration > 0 && mElapsedTime <= _duration || _duration == 0)
        {
            //  wait for interval
            float randomInterval = _interval.GetRandom();
            yield return new WaitForSeconds(randomInterval);

            mElapsedTime += randomInterval;

            //  no IUI component, toggle graphic component
            if(_uiComponent == null)
            {
                foreach(MaskableGraphic uiComp in mMaskableElements)
                {
                    uiComp.enabled = !uiComp.enabled;
                }
            }
            else
            {   //  IUI component found, toggle IUI
                _uiComponent.SetVisible(!_uiComponent.pIsVisible, true);
            }
        }

        Reset();
    }

    //  resets ui state to what it was when Play() was invoked
    private void Reset()
    {
        if (mBlinkRoutine != null)
        {
            StopCoroutine(mBlinkRoutine);
            mBlinkRoutine = null;
        }
        mElapsedTime = 0f;

        // With _resetToActualState false, the graphics stay in whatever state the last toggle left
        // them.
        if (_resetToActualState && mWasVisible != null)
        {
            if(mMaskableElements != null)
            {
                for(int index = 0; index < mMaskableElements.Length; ++index)
                {
                    mMaskableElements[index].enabled = mWasVisible[index];
                }
            }
            else if (_uiComponent != null)
            {
                _uiComponent.SetVisible(mWasVisible[0], true);
            }
        }
    }

    //  invoke externally to start the flicker
    public void Play()
    {
        if (_uiComponent != null || mMaskableElements != null)
        {
            // Reset comes first so a running flicker is stopped and restored before the new
            // snapshot is taken.
            Reset();

            //  store state of ui
            if (_uiComponent == null)
            {
                mWasVisible = new bool[mMaskableElements.Length];
                for (int index = 0; index < mMaskableElements.Length; ++index)
                {
                    mWasVisible[index] = mMaskableElements[index].enabled;
                }
            }
            else
            {
                mWasVisible = new bool[1];
                mWasVisible[0] = _uiComponent.pIsVisible;
            }

            mBlinkRoutine = StartCoroutine(Blink());
        }
    }
}
