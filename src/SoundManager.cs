/*
 * A scene-surviving singleton plays sound on two AudioSources created in Awake. One plays a
 * looping BGM clip named after a BGMSound value. The other plays one-shot effects whose clips are
 * cached by name. All clips load from Resources/Sounds. Instance finds an existing SoundManager or
 * creates one.
 */
using System.Collections.Generic;
using UnityEngine;

public enum BGMSound
{
    bgm_lobby
}

/// <summary>
/// Plays the looping BGM on one AudioSource and effects on another, from Resources/Sounds.
/// </summary>
public class SoundManager : MonoBehaviour
{
    private static SoundManager _instance;

    public AudioSource bgmSource;
    public AudioSource sfxSource;

    private Dictionary<string, AudioClip> sfxClips = new Dictionary<string, AudioClip>();

    public static SoundManager Instance
    {
        get
        {
            if (null == _instance)
            {
                _instance = FindObjectOfType(typeof(SoundManager)) as SoundManager;
                if (!_instance)
                {
                    GameObject obj = new GameObject();
                    obj.name = "SoundManager";
                    _instance = obj.AddComponent(typeof(SoundManager)) as SoundManager;

                    // Sets this to not be destroyed when reloading scene
                    DontDestroyOnLoad(obj);
                }
            }

            return _instance;
        }
    }

    /// <summary>
    /// Instance adds this component to a new active object, so Awake runs during AddComponent and
    /// both sources exist before Instance returns.
    /// </summary>
    void Awake()
    {
        bgmSource = gameObject.AddComponent<AudioSource>();
        sfxSource = gameObject.AddComponent<AudioSource>();
    }

    public bool IsPlayBGM()
    {
        return bgmSource.isPlaying;
    }

    public void PlayBGM(BGMSound bgmSound)
    {
        // The enum's name forms the path, so bgm_lobby loads "Sounds/bgm_lobby". A missing clip
        // leaves clip null.
        bgmSource.clip = Resources.Load("Sounds/" + bgmSound) as AudioClip;
        bgmSource.loop = true;
        bgmSource.Play();
    }

    public void InitializeBGM()
    {
        // The BGM only stops here; its clip stays assigned.
        bgmSource.Stop();
    }

    public void PreloadSFX(string name)
    {
        // A name that fails to load is stored as null and is not reloaded by PlaySFX.
        sfxClips[name] = Resources.Load("Sounds/" + name) as AudioClip;
    }

    public void PlaySFX(string name)
    {
        if (!sfxClips.ContainsKey(name))
        {
            PreloadSFX(name);
        }
        sfxSource.PlayOneShot(sfxClips[name]);
    }
}
