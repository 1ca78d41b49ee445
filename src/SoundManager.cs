using UnityEngine;

/// <summary>
/// Plays the music and the UI and gameplay sounds by id (the clip's name under Resources), as
/// the settings allow. The settings are kept as Context holds them, 0 meaning on, under the
/// "Sound" and "Music" keys; the Get/Set*Pref calls speak the switches' language, 1 meaning on.
/// </summary>
public class SoundManager : Singleton<SoundManager>
{
    public const float MAX_VOLUME = 1f;
    public static SoundManager instance;

    public AudioClip menuMusic;
    public AudioSource musicSource;
    public AudioSource uiSource;
    public AudioSource fxSource;

    void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
        if (musicSource == null)
        {
            musicSource = gameObject.AddComponent<AudioSource>();
            uiSource = gameObject.AddComponent<AudioSource>();
            fxSource = gameObject.AddComponent<AudioSource>();
        }
        Context.soundSetting = PlayerPrefs.GetInt("Sound", 0);
        Context.musicSetting = PlayerPrefs.GetInt("Music", 0);
    }

    public int GetSoundPref()
    {
        return Context.soundSetting == 0 ? 1 : 0;
    }

    public int GetMusicPref()
    {
        return Context.musicSetting == 0 ? 1 : 0;
    }

    public void SetSoundPref(int value)
    {
        Context.soundSetting = value == 1 ? 0 : 1;
        PlayerPrefs.SetInt("Sound", Context.soundSetting);
    }

    public void SetMusicPref(int value)
    {
        Context.musicSetting = value == 1 ? 0 : 1;
        PlayerPrefs.SetInt("Music", Context.musicSetting);
        if (Context.musicSetting == 0)
        {
            if (musicSource.clip != null && !musicSource.isPlaying)
            {
                musicSource.Play();
            }
        }
        else
        {
            musicSource.Pause();
        }
    }

    public void PlaySoundUI(string id, bool loop = false)
    {
        Play(uiSource, Resources.Load<AudioClip>(id), loop, Context.soundSetting == 0);
    }

    public void StopSoundUI()
    {
        uiSource.Stop();
    }

    public void PlaySoundFx(string id)
    {
        PlaySoundFx(Resources.Load<AudioClip>(id));
    }

    public void PlaySoundFx(AudioClip clip)
    {
        Play(fxSource, clip, false, Context.soundSetting == 0);
    }

    public void PlayMusic(string id, bool loop = false)
    {
        Play(musicSource, Resources.Load<AudioClip>(id), loop, Context.musicSetting == 0);
    }

    public void PlayMenuMusicBg()
    {
        Play(musicSource, menuMusic, true, Context.musicSetting == 0);
    }

    static void Play(AudioSource source, AudioClip clip, bool loop, bool enabled)
    {
        source.Stop();
        source.clip = clip;
        source.loop = loop;
        if (enabled)
        {
            source.Play();
        }
    }

    /// <summary>
    /// The mixer group that gameplay sound sources (a boss's) play through.
    /// </summary>
    public UnityEngine.Audio.AudioMixerGroup mixerGroupSFX;
}
