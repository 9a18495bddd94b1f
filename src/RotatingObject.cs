/*
 * Spins the object about an axis at a constant rate after an optional start delay; with
 * _randomAxis, Start instead picks one of four diagonal axes.
 */
using UnityEngine;

public class RotatingObject : MonoBehaviour 
{
	public bool _randomAxis = false;
	public Vector3 _rotationAxis;
	public float _rotateSpeed;		//	used to rotate the object in 1 second
	public float _startDelay;

	private float mTimer = 0f;

	// Use this for initialization
	void Start () 
	{
		if (_randomAxis)
		{
			_rotationAxis = Vector3.zero;

			// 0–99 modulo 4 and modulo 2 give evenly weighted picks. Because the cases overlap,
			// xy, xz, yz and xyz each result a quarter of the time.
			int axisSelection = Random.Range(0, 100) % 4;
			int axisPlane = Random.Range(0, 100) % 2;

			switch (axisSelection)
			{
			case 0:
				{
					_rotationAxis.x = 1f;
					if (axisPlane == 0)
						_rotationAxis.y = 1f;
					else
						_rotationAxis.z = 1f;
				}
				break;
			case 1:
				{
					_rotationAxis.y = 1f;
					if (axisPlane == 0)
						_rotationAxis.x = 1f;
					else
						_rotationAxis.z = 1f;
				}
				break;
			case 2:
				{
					_rotationAxis.z = 1f;
					if (axisPlane == 0)
						_rotationAxis.x = 1f;
					else
						_rotationAxis.y = 1f;
				}
				break;
			case 3:
				{
					_rotationAxis.x = 1f;
					_rotationAxis.y = 1f;
					_rotationAxis.z = 1f;
				}
				break;
			}
		}

		mTimer = _startDelay;
	}
	
	// Update is called once per frame
	void Update () 
	{
		mTimer -= Time.deltaTime;

		if (mTimer <= 0)
		{
			// The angle is _rotateSpeed × 50 degrees per second, so a speed of 2 turns 100 degrees
			// each second.
			transform.Rotate(_rotationAxis, _rotateSpeed * 50f * Time.deltaTime);
		}
	}

	public void SetDelay(float delay)
	{
		_startDelay = mTimer = delay;
	}
}
