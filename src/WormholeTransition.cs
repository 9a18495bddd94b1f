/*
 * Runs the wormhole sequence in three phases, started by StartTransition. ENTRY fades the
 * background out, moves the camera and player to target poses and fades the wormhole cylinder in.
 * TRANSIT slides the cylinder and streaks toward their targets while the cylinder fades out and
 * the background fades back. EXIT returns the camera and player to the poses saved at the start.
 * Two seconds after EXIT ends, EndTransition reports completion to the level manager and stops the
 * wormhole sound. Start must have run before StartTransition, since it finds the child objects the
 * phases use.
 */
using UnityEngine;
using System.Collections;

public class WormholeTransition : MonoBase
{
    public enum Phase { ENTRY, TRANSIT, EXIT };

    public Camera _camera;
    public ParticleSystem _defaultStreaks;
    public MeshRenderer _bgRenderer;
    public BgController _bgController;
    public float _travelDuration;
    public float _fadeDuration;
    public float _cameraMoveDuration;
    public Transform _cameraTargetPos;
    public Transform _playerTargetPos;
    public AudioClip _wormholeSfx;

    private Player mPlayerController;
    private bool mIsActive;

    private Phase mCurrentPhase;
    private float mBgActualAlpha;
    private float mTransitionTimer;
    private Vector3 mCameraActualPos;
    private Quaternion mCameraActualRot;
    private Vector3 mPlayerActualPos;
    private Quaternion mPlayerActualRot;

    private float mTravelTimer;
    private Renderer mWormholeCylinder;
    private ParticleSystem mWormholeStreaks;
    private Transform mCylinderTargetPos;
    private Transform mStreaksTargetPos;
    private Vector3 mCylinderActualPos;
    private Vector3 mStreaksActualPos;

    private AudioSource mWormholeAudioSource;


    #region Public methods

    /// <summary>
    /// True from StartTransition until EndTransition has reported completion.
    /// </summary>
    public bool pIsActive
    {
        get { return mIsActive; }
    }
    #endregion


    void Start()
    {
        // Looks up children by name, so a missing child fails here. The cylinder and streak
        // positions read now are the home positions that TRANSIT restores at its end.
        mWormholeCylinder = transform.Find("WormholeCylinder").GetComponent<Renderer>();
        mWormholeStreaks = transform.Find("WormholeStreaks").GetComponent<ParticleSystem>();
        mCylinderTargetPos = transform.Find("CylinderTargetPos");
        mStreaksTargetPos = transform.Find("StreaksTargetPos");
        mCylinderActualPos = mWormholeCylinder.transform.position;
        mStreaksActualPos = mWormholeStreaks.transform.position;
    }


    private void OnEnable()
    {
        AudioManager._onSfxStarted += AudioManager__onSfxStarted;
    }

    private void AudioManager__onSfxStarted(AudioSource audioSource)
    {
        // Keeps the source AudioManager reports for the wormhole sound, until another sound takes
        // it. EndTransition stops that channel.
        mWormholeAudioSource = AudioManager.KeepChannel(mWormholeAudioSource, audioSource, _wormholeSfx);
    }

    private void OnDisable()
    {
        AudioManager._onSfxStarted -= AudioManager__onSfxStarted;
    }
    

    public void StartTransition()
    {
        mIsActive = true;

        mCurrentPhase = Phase.ENTRY;

        // The saved background alpha, camera pose and player pose are the start values for ENTRY
        // and the end values for EXIT and for TRANSIT's background fade-in.
        mBgActualAlpha = _bgRenderer.material.color.a;

        mTransitionTimer = 0f;
        mTravelTimer = 0f;

        mCameraActualPos = _camera.transform.position;
        mCameraActualRot = _camera.transform.rotation;

        mPlayerController = GameManager.pInstance.pLevelManager.pPlayerController;
        mPlayerActualPos = mPlayerController.transform.position;
        mPlayerActualRot = mPlayerController.transform.rotation;

        mWormholeCylinder.gameObject.SetActive(true);
        mWormholeStreaks.gameObject.SetActive(true);
        // The cylinder starts invisible so ENTRY can fade it in.
        Color cylColor = mWormholeCylinder.material.color;
        cylColor.a = 0f;
        mWormholeCylinder.material.color = cylColor;

        if (_wormholeSfx != null)
        {
            AudioManager.pInstance.PlaySound(_wormholeSfx, false);
        }
    }


	void Update () 
    {
	    if (mIsActive)
	    {
            switch (mCurrentPhase)
            {
                case Phase.ENTRY:
                    {
                        // Each stage below that is still running clears this flag. The phase ends
                        // on the first frame where none ran, which is once the timer is past
                        // _fadeDuration, _cameraMoveDuration and 4 s.
                        bool isTransitionComplete = true;

                        if (mTransitionTimer <= _fadeDuration)
                        {
                            Color color = _bgRenderer.material.color;
                            color.a = Mathf.Lerp(mBgActualAlpha, 0f, mTransitionTimer / _fadeDuration);
                            _bgRenderer.material.color = color;

                            isTransitionComplete = false;
                        }

                        if (mTransitionTimer <= _cameraMoveDuration)
                        {
                            _camera.transform.position = Vector3.Lerp(mCameraActualPos, _cameraTargetPos.position, mTransitionTimer / _cameraMoveDuration);
                            _camera.transform.rotation = Quaternion.Lerp(mCameraActualRot, _cameraTargetPos.rotation, mTransitionTimer / _cameraMoveDuration);
                            mPlayerController.transform.position = Vector3.Lerp(mPlayerActualPos, _playerTargetPos.position, mTransitionTimer / _cameraMoveDuration);
                            mPlayerController.transform.rotation = Quaternion.Lerp(mPlayerActualRot, _playerTargetPos.rotation, mTransitionTimer / _cameraMoveDuration);
                            isTransitionComplete = false;
                        }

                        // The cylinder fades in between the end of the camera move and the 4 s
                        // mark; for example, with _cameraMoveDuration 1, at 2.5 s alpha is 1.5 / 3
                        // = 0.5. If the move lasts 4 s or more, this stage never runs.
                        if (mTransitionTimer > _cameraMoveDuration && mTransitionTimer <= 4)
                        {
                            Color color = mWormholeCylinder.material.color;
                            color.a = Mathf.Lerp(0f, 1f, (mTransitionTimer - _cameraMoveDuration) / (4 - _cameraMoveDuration));
                            mWormholeCylinder.material.color = color;
                            isTransitionComplete = false;
                        }

                        // Advanced after the checks, so the first frame uses 0 and every stage
                        // starts exactly from its saved value.
                        mTransitionTimer += Time.deltaTime;

                        if (isTransitionComplete)
                        {
                            mCurrentPhase = Phase.TRANSIT;
                            mPlayerController.pCurrentSuit.ActivateExhaustType(ExhaustType.HYPER_SPEED);
                            _bgController.SetNewBackground();
                        }
                    }
                    break;

                case Phase.TRANSIT:                    
                    // The end is checked before the lerps, so the last lerp frame is the one
                    // before the timer reaches _travelDuration.
                    if (mTravelTimer >= _travelDuration)
                    {
                        // Reset for EXIT, which reuses the transition timer.
                        mTransitionTimer = 0f;
                        mCurrentPhase = Phase.EXIT;

                        mWormholeStreaks.gameObject.SetActive(false);
                        // Restoring the home positions readies the cylinder and streaks for the
                        // next transition.
                        mWormholeCylinder.transform.position = mCylinderActualPos;
                        mWormholeCylinder.gameObject.SetActive(false);
                        mWormholeStreaks.transform.position = mStreaksActualPos;

                        mPlayerController.pCurrentSuit.ActivateExhaustType(ExhaustType.NORMAL);                        
                    }
                    else
                    {                        
                        mWormholeStreaks.transform.position = Vector3.Lerp(mStreaksActualPos, mStreaksTargetPos.position, mTravelTimer / _travelDuration);
                        mWormholeCylinder.transform.position = Vector3.Lerp(mCylinderActualPos, mCylinderTargetPos.position, mTravelTimer / _travelDuration);

                        Color cylinderColor = mWormholeCylinder.material.color;
                        cylinderColor.a = Mathf.Lerp(1f, 0f, mTravelTimer / _travelDuration);
                        mWormholeCylinder.material.color = cylinderColor;
                        
                        Color bgColor = _bgRenderer.material.color;
                        // The background returns from 0 to its saved alpha over the travel time,
                        // mirroring the cylinder's fade-out.
                        bgColor.a = Mathf.Lerp(0f, mBgActualAlpha, mTravelTimer / _travelDuration);
                        _bgRenderer.material.color = bgColor;
                    }

                    mTravelTimer += Time.deltaTime;
                    break;

                case Phase.EXIT:
                    {
                        bool isTransitionComplete = true;

                        if (mTransitionTimer <= _fadeDuration)
                        {
                            // EXIT times the return move with _fadeDuration, not
                            // _cameraMoveDuration.
                            _camera.transform.position = Vector3.Lerp(_cameraTargetPos.position, mCameraActualPos, mTransitionTimer / _fadeDuration);
                            _camera.transform.rotation = Quaternion.Lerp(_cameraTargetPos.rotation, mCameraActualRot, mTransitionTimer / _fadeDuration);
                            mPlayerController.transform.position = Vector3.Lerp(_playerTargetPos.position, mPlayerActualPos, mTransitionTimer / _fadeDuration);
                            mPlayerController.transform.rotation = Quaternion.Lerp(_playerTargetPos.rotation, mPlayerActualRot, mTransitionTimer / _fadeDuration);

                            isTransitionComplete = false;
                        }
                        
                        mTransitionTimer += Time.deltaTime;

                        if (isTransitionComplete)
                        {
                            // The phase stays EXIT and mIsActive stays true during the delay, so a
                            // coroutine starts on every frame until then. The mIsActive check in
                            // EndTransition lets only the first to finish act.
                            StartCoroutine(EndTransition(2f));
                        }
                    }
                    break;
            }	        
	    }
	}


    private IEnumerator EndTransition(float delay)
    {
        // WaitForSeconds uses scaled time, so a changed time scale stretches or shortens the
        // delay.
        yield return new WaitForSeconds(delay);

        if (mIsActive)
        {
            GameManager.pInstance.pLevelManager.OnWormholeComplete();
            AudioManager.pInstance.StopChannel(mWormholeAudioSource);
            mIsActive = false;
        }
    }
}
