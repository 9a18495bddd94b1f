using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Ink blotches grow in, the player can click them away, and the effect destroys itself when all
/// are wiped or the time runs out.
/// </summary>
public class SquidInkEffect : MonoBehaviour
{
    public List<RectTransform>      _inkBlotchRects;
    public float                    _duration;
    public MinMax                   _growDuration;

    private float                   mTimer;
    private List<float>             mStartDelays;
    private List<float>             mGrowDurations;
    private float                   mMaxGrowDuration;

	// Use this for initialization
	void Start ()
    {
        mTimer = 0;

        mStartDelays = new List<float>();
        mGrowDurations = new List<float>();

        // determine the start delays and grow durations for each blotch RectTransform
        foreach (RectTransform inkRect in _inkBlotchRects)
        {
            inkRect.localScale = Vector3.zero;

            float   startDelay = Random.Range(0, 0.4f);
            mStartDelays.Add(startDelay);

            float   growDuration = _growDuration.GetRandom();
            mGrowDurations.Add(growDuration);

            float   totalGrowDuration = startDelay + growDuration;
            if (totalGrowDuration > mMaxGrowDuration)
            {
                mMaxGrowDuration = totalGrowDuration;
            }
        }
	}
	
	void Update ()
    {
        // while timer is within growth duration...
        if (mTimer <= mMaxGrowDuration)
        {
            // start adjusting size
            for (int i = 0; i < _inkBlotchRects.Count; ++i)
            {
                // determine scale amount
                float   scale = (mTimer - mStartDelays[ i ]) / mGrowDurations[ i ];
                _inkBlotchRects[ i ].localScale = Vector3.one * Mathf.Clamp(scale, 0, 1);
            }
        }
        else
        {
            // at this point, we allow the player to 'clean' the ink
            if (Input.GetMouseButtonDown(0) && GameManager.pInstance.pCurrentGameState != GameState.PAUSED)
            {
                List<RectTransform> inkRects = _inkBlotchRects.FindAll(
                    x => x.gameObject.activeSelf
                );

                foreach (RectTransform inkRect in inkRects)
                {
                    if (RectTransformUtility.RectangleContainsScreenPoint(inkRect, Input.mousePosition))
                    {
                        inkRect.gameObject.SetActive(false);
                        // One click may wipe several overlapping blotches, so the effect ends once
                        // none of them is visible.
                        if (!inkRects.Exists(x => x.gameObject.activeSelf))
                        {
                            // all ink blotches wiped out, disable effect script
                            Destroy(this.gameObject);
                        }
                    }
                }
            }
        }

        mTimer += Time.deltaTime;

        // destroy self if duration has lapsed
        if (mTimer >= (_duration + mMaxGrowDuration))
        {
            Destroy(this.gameObject);
        }
	}

} // class SquidInkEffect
