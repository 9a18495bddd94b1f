/*
 * Scrolls the main texture offset along one axis, easing the speed toward a target that can be
 * scaled by the level's current game speed.
 */
using UnityEngine;

public class ScrollTexture : MonoBehaviour
{
	[System.Serializable]
	public enum ScrollDirection
	{
		HORIZONTAL = 0,
		VERTICAL = 1
	}

	public ScrollDirection _ScrollDirection;
	public float _Speed;
	public bool _ScaleWithGameSpeed;

	//	private fields
	private float mCurrentSpeed = 0f;
	private Vector2 mCurrentTexOffset;
	
	void Start()
	{
		mCurrentTexOffset = GetComponent<Renderer>().sharedMaterial.GetTextureOffset("_MainTex");
	}


	void Update()
	{
		Renderer renderer = GetComponent<Renderer>();
		if (renderer != null)
		{
			float newSpeed = _ScaleWithGameSpeed ? _Speed * GameManager.pInstance.pLevelManager.pCurrentGameSpeed : _Speed;
			// Closes 10% of the remaining gap each frame, so going from 0 toward 2 the speed
			// becomes 0.2, then 0.38.
			mCurrentSpeed = mCurrentSpeed + (newSpeed - mCurrentSpeed) * 0.1f;

			if (_ScrollDirection == ScrollDirection.VERTICAL)
			{
				mCurrentTexOffset.y += mCurrentSpeed * Time.deltaTime;		//	scroll texture along y-axis
			}
			else
			{
				mCurrentTexOffset.x += mCurrentSpeed * Time.deltaTime;		//	scroll texture along x-axis
			}

			// Writes to the per-renderer material instance, while Start read the starting offset
			// from the shared material.
			renderer.material.SetTextureOffset("_MainTex",mCurrentTexOffset);
		}
	}
}
