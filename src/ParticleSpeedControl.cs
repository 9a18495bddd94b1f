/*
 * Sets the attached particle system's playback speed every frame. The speed comes from the
 * playback speed at start, a fixed multiplier and, optionally, the level's ratio of current to
 * initial game speed.
 */
using UnityEngine;

public class ParticleSpeedControl : MonoBase
{
    public float _speedMultiplier = 1.0f;
    public bool _scaleWithGameSpeed = false;

    private ParticleSystem mParticleSystem;
    private float mOriginalSpeed;

    // Use this for initialization
    void Start ()
    {
        mParticleSystem = GetComponent<ParticleSystem>();
        if (mParticleSystem != null)
        {
            mOriginalSpeed = mParticleSystem.playbackSpeed;
        }
    }

    // Update is called once per frame
    void Update ()
    {
        if (mParticleSystem != null)
        {
            float newSpeed = _speedMultiplier;

            if (_scaleWithGameSpeed && LevelManager.pIsReady)
            {
                // Example: original speed 1, multiplier 2, current game speed 15 and initial 10
                // give a playback of 1 × 2 × 1.5 = 3.
                newSpeed *= GameManager.pInstance.pLevelManager.pCurrentGameSpeed / GameManager.pInstance.pLevelManager._initialGameSpeed;
            }

            mParticleSystem.playbackSpeed = mOriginalSpeed * newSpeed;
        }
    }
}
