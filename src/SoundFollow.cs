/*
 * Plays an AudioSource according to the global music and sound settings in Context, where 0 means
 * enabled. Music objects (musicNotSound) poll the music setting every frame and play or pause once
 * per change, while other objects play only through PlaySound, optionally at Start with a randomly
 * chosen clip.
 */
using UnityEngine;
using ABIPlugins;

public class SoundFollow : MonoBehaviour
{
    public static bool isMusic;
    public static bool isSound;
    bool checkMusic;
    bool checkMusic2;
    public bool musicNotSound = false;
    public bool playOnAwake = false;
    public bool randomMusic;
    public AudioClip[] clips;
    private AudioSource mAudioSource;

    private void Awake()
    {
        mAudioSource = GetComponent<AudioSource>();
    }

    // Use this for initialization
    void Start()
    {
        // Every instance's Start copies the settings into the shared statics, mapping 0 to true.
        if (Context.musicSetting == 0)
        {
            isMusic = true;
        }
        else
        {
            isMusic = false;
        }
        if (Context.soundSetting == 0)
        {
            isSound = true;
        }
        else
        {
            isSound = false;
        }
        if (randomMusic)
        {
            // The integer Random.Range excludes its upper bound, so any index from 0 to Length-1
            // can be picked; clips must not be empty.
            GetComponent<AudioSource>().clip = clips[Random.Range(0, clips.Length)];
        }
        if (playOnAwake)
            PlaySound();
    }

    // Update is called once per frame
    void Update()
    {
        if (musicNotSound == true)
        {
            if (Context.musicSetting == 0)
            {
                // checkMusic and checkMusic2 latch the last action, so Play or Pause runs only on
                // a setting change, not on every frame.
                if (!checkMusic)
                    mAudioSource.Play();
                checkMusic = true;
                checkMusic2 = false;
            }
            else
            {
                if (!checkMusic2)
                    mAudioSource.Pause();
                checkMusic2 = true;
                checkMusic = false;
            }
        }
    }
    void PlayMusic()
    {
        if (!checkMusic)
            mAudioSource.Play();
        checkMusic = true;
        checkMusic2 = false;
    }
    void PauseMusic()
    {
        if (!checkMusic2)
            mAudioSource.Pause();
        checkMusic2 = true;
        checkMusic = false;
    }

    public void PlaySound()
    {
        if (Context.soundSetting == 0)
        {
            mAudioSource.Play();
        }
    }
    public void StopSound()
    {
        mAudioSource.Stop();
    }
}
