/*
 * Shows a sequence of sprites in one Image, spread evenly over the duration given to Init. Each
 * new sprite scales up from 30% to full size, and the object deactivates itself once the last
 * sprite's interval has passed.
 */
using UnityEngine;
using UnityEngine.UI;

public class Countdown : MonoBehaviour {

    public Sprite[] _countdownSprites;
    public Image _targetImage;

    float mDuration;
    float mSpriteSwitchInterval;

    float mTimer;
    int mCurrentSpriteIndex = 0;

    float mSpriteScaleDuration = 0;

    void Update () {
        mTimer += Time.deltaTime;

        if(mTimer >= mSpriteSwitchInterval) {
            mTimer = 0;
            if(mCurrentSpriteIndex < _countdownSprites.Length - 1) {
                mCurrentSpriteIndex++;
                UpdateCountdown();
            } else {
                gameObject.SetActive(false);
            }
        }

        if(mTimer <= mSpriteScaleDuration) {
            _targetImage.rectTransform.localScale = Vector3.Lerp(Vector3.one * 0.3f, Vector3.one, mTimer/mSpriteScaleDuration);
        }
	}

    public void Init (float duration) {
        gameObject.SetActive(true);
        mDuration = duration;
        mSpriteSwitchInterval = mDuration / _countdownSprites.Length;
        mTimer = 0;
        mCurrentSpriteIndex = 0;
        // With a duration of 3 and three sprites, each sprite shows for 1 second and its scale-up
        // takes the first 0.6 seconds.
        mSpriteScaleDuration = mSpriteSwitchInterval * 0.6f;

        _targetImage.sprite = _countdownSprites[mCurrentSpriteIndex];
        UpdateCountdown();
    }

    void UpdateCountdown() {
        _targetImage.sprite = _countdownSprites[mCurrentSpriteIndex];
    }

}
