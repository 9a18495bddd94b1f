using UnityEngine;
using System.Collections.Generic;

public class AudioManagerDelegates
{
    public delegate void OnSfxStarted(AudioSource audioSource);
}

/// <summary>
/// Plays the game's sounds, kept across scene loads. Each sfx gets a channel (an AudioSource) that
/// is not playing, or a new one; music loops on its own channel. Volumes follow PlayerData.
/// </summary>
public class AudioManager : MonoBase
{
    public AudioClip _music;
    public AudioClip _coinPurchaseSfx;
    public AudioClip _creditPurchaseSfx;

    private AudioSource mMusicSource;
    private List<AudioSource> mSfxSources = new List<AudioSource>();

    private static AudioManager mInstance;
    public static AudioManager pInstance
    {
        get { return mInstance; }
    }

    #region DELEGATES
    /// <summary>
    /// Raised with the channel of every sfx PlaySound starts, so its owner can stop it later.
    /// </summary>
    public static event AudioManagerDelegates.OnSfxStarted _onSfxStarted;
    #endregion

    private float pSFXVolume
    {
        // PlayerData may not exist yet; full volume until it does.
        get { return (PlayerData.pInstance != null) ? PlayerData.pInstance.pSFXVolume : 1.0f; }
    }

    private float pMusicVolume
    {
        get { return (PlayerData.pInstance != null) ? PlayerData.pInstance.pMusicVolume : 1.0f; }
    }

    void Awake()
    {
        mInstance = this;
        DontDestroyOnLoad(gameObject);

        mMusicSource = gameObject.AddComponent<AudioSource>();
        mMusicSource.clip = _music;
        mMusicSource.loop = true;
        mMusicSource.volume = pMusicVolume;
        if (_music != null)
        {
            mMusicSource.Play();
        }
    }

    /// <summary>
    /// Applies PlayerData's volumes to every channel, also to a loop that plays; PlayerData calls it
    /// when they change.
    /// </summary>
    public void UpdateVolumes()
    {
        mMusicSource.volume = pMusicVolume;

        float sfxVolume = pSFXVolume;
        foreach (AudioSource source in mSfxSources)
        {
            source.volume = sfxVolume;
        }
    }

    public void PlaySound(AudioClip clip, bool loop = false)
    {
        AudioSource source = mSfxSources.Find(x => !x.isPlaying);
        if (source == null)
        {
            source = gameObject.AddComponent<AudioSource>();
            mSfxSources.Add(source);
        }

        source.clip = clip;
        source.loop = loop;
        source.volume = pSFXVolume;
        source.Play();

        if (_onSfxStarted != null)
        {
            _onSfxStarted(source);
        }
    }

    /// <summary>
    /// For an owner's _onSfxStarted handler: the channel it holds once a sound has started, the
    /// started one if it plays the owner's clip, none if another sound took the held one.
    /// </summary>
    public static AudioSource KeepChannel(AudioSource held, AudioSource started, AudioClip ownClip)
    {
        if (ownClip != null && started.clip == ownClip)
        {
            return started;
        }
        return (started == held) ? null : held;
    }

    /// <summary>
    /// Stops the channel a sound was started on. Callers may hold no channel yet (null).
    /// </summary>
    public void StopChannel(AudioSource source)
    {
        if (source != null)
        {
            source.Stop();
        }
    }

    /// <summary>
    /// Stops every looping sfx, e.g. the main menu's ambience before a run. Music goes on.
    /// </summary>
    public void ResetAudio()
    {
        foreach (AudioSource source in mSfxSources)
        {
            if (source.loop)
            {
                source.Stop();
            }
        }
    }

    public void PlayCoinPurchaseSfx()
    {
        PlaySound(_coinPurchaseSfx);
    }

    public void PlayCreditPurchaseSfx()
    {
        PlaySound(_creditPurchaseSfx);
    }
}
