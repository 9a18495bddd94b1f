/*
 * Sets a child Text's string and uniform scale, recentres it and restarts a child UiFadeOut. When
 * _destroyWhenDone is set, a DestroyAfterDelay is added with the fade duration as its delay.
 */
using UnityEngine;
using UnityEngine.UI;

public class FloatingText : MonoBehaviour {

    [System.NonSerialized]
    public bool _destroyWhenDone = false;

    Text mTextComp;
    UiFadeOut mFadeComp;

    void Awake () {
        mFadeComp = GetComponentInChildren<UiFadeOut>();
        mTextComp = GetComponentInChildren<Text>();
    }
	
	public void Show (string text, float scale, float duration = -1) {
        mTextComp.text = text;
        mTextComp.rectTransform.localScale = new Vector3(scale, scale, scale);
        // A duration of -1 keeps the fade component's current duration.
        if(duration != -1) {
            mFadeComp._duration = duration;
        }
        mTextComp.rectTransform.localPosition = Vector3.zero;
        mFadeComp.Reset();
        mFadeComp.Play();

        if(_destroyWhenDone) {
            DestroyAfterDelay destroyAfterDelay = gameObject.AddComponent<DestroyAfterDelay>();
            destroyAfterDelay._delay = mFadeComp._duration;
        }
    }
}
