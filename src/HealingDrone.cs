/*
 * Animates a healing drone around the player as a small state machine. Summon eases it from 10
 * units back along z into a docked position (ENTRY), and it then orbits the player (HEALING).
 * Eject detaches it and eases it forward (EXIT), where it destroys itself. The heal particle is
 * shown only while IsHealing is true.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

public class HealingDrone : MonoBehaviour
{
    public enum DroneState
    {
        ENTRY,
        HEALING,
        EXIT
    }
    
    public Vector3 _dockOffset;
    public float _entryDuration;
    public float _exitDuration;
    public GameObject _healEffectParticle;
    
    private Vector3 mEntryPos;
    private Vector3 mExitPos;
    private Vector3 mDockPos;
    
    private DroneState mCurrentState;
    private float mLerpTimer;

    private Player mPlayerController;


    #region Public methods

    public DroneState pCurrentState
    {
        get
        {
            return mCurrentState;
        }
    }
    #endregion

    void Awake()
    {
        mPlayerController = GameManager.pInstance.pLevelManager.pPlayerController;
    }

	void Update () 
    {
		switch (mCurrentState)
	    {
	        case DroneState.ENTRY:
	            float animFactor = mLerpTimer / _entryDuration;
                // Sine easing on the 0..1 progress makes the drone slow down as it arrives; for
                // example, halfway through the time it is sin(45°) ≈ 71% of the way.
                animFactor = Mathf.Sin(animFactor * Mathf.PI * 0.5f);
	            transform.localPosition = Vector3.Lerp(mEntryPos, mDockPos, animFactor);
                mLerpTimer += Time.deltaTime;
	            if (mLerpTimer >= _entryDuration)
	            {
	                mCurrentState = DroneState.HEALING;
	            }
	            break;

            case DroneState.HEALING:
                // Orbits the player about the player's forward axis at 90 degrees per second, one
                // lap every 4 s. The next line counter-rotates the drone about its own forward
                // axis, and the particle circles the drone at the same rate.
                transform.RotateAround(mPlayerController.transform.position, mPlayerController.transform.forward, 90f * Time.deltaTime);
                transform.Rotate(Vector3.forward, -90f * Time.deltaTime);
                _healEffectParticle.transform.RotateAround(transform.position, transform.forward, 90f * Time.deltaTime);
                break;

	        case DroneState.EXIT:
	            // Clamped so progress never passes 1 on the last frame.
	            float exitAnimFactor = Mathf.Min(mLerpTimer / _exitDuration, 1f);
                exitAnimFactor = Mathf.Sin(exitAnimFactor * Mathf.PI * 0.5f);
                // Uses world position, since Eject has unparented the drone and captured its world
                // position as the start.
                transform.position = Vector3.Lerp(mDockPos, mExitPos, exitAnimFactor);
	            mLerpTimer += Time.deltaTime;
	            if (mLerpTimer >= _exitDuration)
	            {
	                Destroy(gameObject);
	            }
	            break;
	    }

        _healEffectParticle.SetActive(IsHealing());

    }


    public void Summon()
    {
        // The dock position is relative to the parent set before this call; the entry point is 10
        // units further back along z.
        mDockPos = transform.localPosition + _dockOffset;
        mEntryPos = mDockPos - new Vector3(0f, 0f, 10f);
        mLerpTimer = 0f; 
        mCurrentState = DroneState.ENTRY;
    }

    public void Eject()
    {
        transform.parent = null;
        mDockPos = transform.position;
        // The exit target is 20 units ahead in world z of where the player was at ejection; it
        // does not follow the player afterward.
        mExitPos = mPlayerController.transform.position + new Vector3(0f, 0f, 20f);       
        mLerpTimer = 0f;
        mCurrentState = DroneState.EXIT;
    }


    public bool IsHealing()
    {
        // Heals only while docked and orbiting, and only while current health is below the suit's
        // maximum, so a player at full health gets no heal and no particle.
        return mCurrentState == DroneState.HEALING && mPlayerController.pCurrentHealth < mPlayerController.pCurrentSuit._health;
    }

    void OnHitBoundary(GameObject collidedObject = null)
    {
        Destroy(gameObject);
    }
}
