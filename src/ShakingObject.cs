/*
 * Jitters the object's local x and z around its starting position for _duration seconds. It then
 * restores that position and, by default, removes itself.
 */
using UnityEngine;

public class ShakingObject : MonoBehaviour 
{
	public float _duration;
	public float _intensity;
    public bool _removeAfterShake = true;
    public bool _timeScaleIndependent = true;

    private float mTimer;
	private Vector3 mInitialPos;

	// Use this for initialization
	void Start ()
	{
		mTimer = 0f;
		mInitialPos = transform.localPosition;
	}

	// Update is called once per frame
	void Update () 
	{
		// With a _duration of zero or less, nothing happens at all.
		if (_duration > 0f)
		{
			if (mTimer <= _duration)
			{
				Vector3 shakenPos = mInitialPos;
				shakenPos.x += Random.insideUnitSphere.x * _intensity;
				shakenPos.z += Random.insideUnitSphere.z * _intensity;
				transform.localPosition = shakenPos;

                //  shaking is time-scale independent
                if (_timeScaleIndependent)
                {
                    // Dividing by timeScale gives unscaled time, e.g. 0.01 / 0.5 = 0.02. At
                    // timeScale 0 the timer jumps past _duration, so the shake ends on the next
                    // frame.
                    mTimer += Time.timeScale > 0f ? Time.deltaTime / Time.timeScale : _duration;
                }
                //  shaking is time-scale dependent
                else
                {
				    mTimer += Time.deltaTime;
                }
			}
			else
			{
				transform.localPosition = mInitialPos;
				if (_removeAfterShake)
				{
					Destroy(this);
				}
			}
		}
	}
}
