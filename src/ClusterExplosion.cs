/*
 * Plays a repeating explosion sequence across a list of points for a limited time. Activate sets
 * the remaining time and starts Trigger, which restarts each point in turn while Update counts the
 * time down. A pass that ends with time left shuffles the list and starts another.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ClusterExplosion : MonoBehaviour
{
    public float _Duration;
    public float _Speed;
    public List<Transform> _triggerPoints;

    private float mTimeLeft;
    
	// Update is called once per frame
	void Update ()
    {
        mTimeLeft -= Time.deltaTime;
	}

    /// <summary>
    /// Zero or a negative duration falls back to _Duration.
    /// </summary>
    public void Activate(float duration = -1)
    {
        mTimeLeft = duration > 0f ? duration : _Duration;
        if (_triggerPoints != null && _triggerPoints.Count > 0)
        {
            StartCoroutine(Trigger());
        }
    }

    IEnumerator Trigger()
    {
        foreach (Transform explosion in _triggerPoints)
        {
            // bail out if duration has run out
            if (mTimeLeft <= 0f)
            {
                break;
            }
            
            // in case explosion points have particle systems, turn on/off each "explosion point"
            explosion.gameObject.SetActive(false);
            explosion.gameObject.SetActive(true);

            // _Speed is points per second; for example, 4 gives a 0.25 s wait.
            float timeDelay = 1f / _Speed;
            yield return new WaitForSeconds(timeDelay);
        }

        // restart sequence
        if (mTimeLeft > 0f)
        {
            ShuffleOrder();
            StartCoroutine(Trigger());
        }
    }

    private void ShuffleOrder()
    {
        for (int c = 0; c < _triggerPoints.Count; c++)
        {
            // Fisher-Yates shuffle: integer Random.Range excludes its maximum, so slot c swaps
            // with a slot from c to the end.
            int randomIndex = Random.Range(c, _triggerPoints.Count);
            Transform triggerPoint = _triggerPoints[c];
            _triggerPoints[c] = _triggerPoints[randomIndex];
            _triggerPoints[randomIndex] = triggerPoint;
        }
    }
}
