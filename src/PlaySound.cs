/*
 * Central audio helper for the menus. Start publishes the instance and sets two groups of scene
 * AudioSources: awakeAudioSources play or pause by data_utility.music, and awakeSoundSources by
 * data_utility.sound. The Play...Sound methods play a one-off clip at the audio_listner_camera
 * position, but only while sound is 1. They log a warning when the clip or camera is missing. The
 * static PlayEffect lets other scripts route their own AudioSources through the same sound flag.
 * The boost methods change the volume of this object's AudioSource rather than starting or
 * stopping it.
 */
using UnityEngine;

public class PlaySound : MonoBehaviour
{

    public Camera audio_listner_camera;
    public AudioSource[] awakeAudioSources;
    public AudioSource[] awakeSoundSources;
    public AudioClip buttonClickSound;
    public AudioClip buttonOneSound;
    public AudioClip buttonTwoSound;
    public AudioClip buttonThreeSound;
    public AudioClip buttonWhooshSound;
    public AudioClip buttonWrongWaySound;
    public AudioClip buttonStatAnimationSound;
    public AudioClip buttonNosPickUpSound;

    /// <summary>
    /// Null until this object's Start has run.
    /// </summary>
    public static PlaySound instance;
    /// <summary>
    /// The AudioSource on this same GameObject, fetched in Start. The boost methods use it.
    /// </summary>
    AudioSource NosSound;

    void Start()
    {
        instance = this;
        BgMusicCheck();
        soundCheck();
        // The global listener volume is set to full. Muting is handled through the two flags
        // instead.
        AudioListener.volume = 1;
        NosSound = GetComponent<AudioSource>();
    }

    /// <summary>
    /// Does nothing unless sound is 1. Checks run in order. With loop set, it calls Play on the
    /// source's own clip and ignores clip and volume. Otherwise it plays the given clip once, or
    /// else the source's own clip once. With no clip at all, nothing plays. For example,
    /// PlayEffect(src, null, 0.5f) plays src.clip once at half volume. With sound off, a source
    /// that is already looping is not stopped here.
    /// </summary>
    public static void PlayEffect(AudioSource audioSrc, AudioClip clip = null, float volume = 1.0f, bool loop = false)
    {
        if (data_utility.instance.sound == 1)
        {
            if (loop)
            {
                audioSrc.Play();
            }
            else if (clip)
            {
                audioSrc.PlayOneShot(clip, volume);
            }
            else if (audioSrc.clip)
            {
                audioSrc.PlayOneShot(audioSrc.clip, volume);
            }
        }
    }

    /// <summary>
    /// Forwards every argument to PlayEffect, so loop = true still calls Play.
    /// </summary>
    public static void PlayOneShot(AudioSource audioSrc, AudioClip clip = null, float volume = 1.0f, bool loop = false)
    {
        PlayEffect(audioSrc, clip, volume, loop);
    }

    /// <summary>
    /// Plays from a temporary source at the given position, and only while sound is 1 and the clip
    /// is assigned.
    /// </summary>
    public void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1.0f)
    {
        if( data_utility.instance.sound == 1 && clip)
        {
            AudioSource.PlayClipAtPoint(clip, position, volume);
        }
    }

    public void BgMusicCheck()
    {
        if (data_utility.instance.music == 1)
        {
            // Empty slots are skipped when playing and when pausing.
            for(int i = 0 ; i < awakeAudioSources.Length ; i++)
            {
                if (awakeAudioSources[i])
                {
                    awakeAudioSources[i].Play();
                }
            }
        }
        else
        {
            for (int i = 0; i < awakeAudioSources.Length; i++)
            {
                if (awakeAudioSources[i])
                {
                    awakeAudioSources[i].Pause();
                }
            }
        }
    }

    public void soundCheck()
    {
        if (data_utility.instance.sound == 1)
        {
            for (int i = 0; i < awakeSoundSources.Length; i++)
            {
                if (awakeSoundSources[i])
                {
                    awakeSoundSources[i].Play();
                }
            }
        }
        else
        {
            for (int i = 0; i < awakeSoundSources.Length; i++)
            {
                if (awakeSoundSources[i])
                {
                    awakeSoundSources[i].Pause();
                }
            }
        }
    }

    /// <summary>
    /// Pauses every music source whatever the music flag is. BgMusicCheck plays them again when
    /// music is 1.
    /// </summary>
    public void PauseBgMusic()
    {
        for (int i = 0; i < awakeAudioSources.Length; i++)
        {
            if (awakeAudioSources[i])
            {
                awakeAudioSources[i].Pause();
            }
        }
    }

    /// <summary>
    /// The volume passed is the sound flag itself, which is always 1 inside this branch, so the
    /// clip plays at full volume.
    /// </summary>
    public void PlayButtonSound()
    {
        if (data_utility.instance.sound == 1)
        {
            if (buttonClickSound && audio_listner_camera)
            {
                AudioSource.PlayClipAtPoint(buttonClickSound, audio_listner_camera.transform.position, data_utility.instance.sound);
            }
            else
            {
                Debug.LogWarning("Audio Clip Or AudioListner Missing!");
            }
        }
    }

    /// <summary>
    /// The methods from here to PlayNosPicUpSound follow PlayButtonSound's pattern, each with its
    /// own clip. The warning is logged only while sound is on.
    /// </summary>
    public void PlayOneSound()
    {
        if (data_utility.instance.sound == 1)
        {
            if (buttonOneSound && audio_listner_camera)
            {
                AudioSource.PlayClipAtPoint(buttonOneSound, audio_listner_camera.transform.position, data_utility.instance.sound);
            }
            else
            {
                Debug.LogWarning("Audio Clip Or AudioListner Missing!");
            }
        }
    }
    public void PlayTwoSound()
    {
        if (data_utility.instance.sound == 1)
        {
            if (buttonTwoSound && audio_listner_camera)
            {
                AudioSource.PlayClipAtPoint(buttonTwoSound, audio_listner_camera.transform.position, data_utility.instance.sound);
            }
            else
            {
                Debug.LogWarning("Audio Clip Or AudioListner Missing!");
            }
        }
    }
    public void PlayThreeSound()
    {
        if (data_utility.instance.sound == 1)
        {
            if (buttonThreeSound && audio_listner_camera)
            {
                AudioSource.PlayClipAtPoint(buttonThreeSound, audio_listner_camera.transform.position, data_utility.instance.sound);
            }
            else
            {
                Debug.LogWarning("Audio Clip Or AudioListner Missing!");
            }
        }
    }
    public void PlayWhooshSound()
    {
        if (data_utility.instance.sound == 1)
        {
            if (buttonWhooshSound && audio_listner_camera)
            {
                AudioSource.PlayClipAtPoint(buttonWhooshSound, audio_listner_camera.transform.position, data_utility.instance.sound);
            }
            else
            {
                Debug.LogWarning("Audio Clip Or AudioListner Missing!");
            }
        }
    }

    public void PlayWrongWaySound()
    {
        if (data_utility.instance.sound == 1)
        {
            if (buttonWrongWaySound && audio_listner_camera)
            {
                AudioSource.PlayClipAtPoint(buttonWrongWaySound, audio_listner_camera.transform.position, data_utility.instance.sound);
            }
            else
            {
                Debug.LogWarning("Audio Clip Or AudioListner Missing!");
            }
        }
    }

    public void PlayStatAnimationSound()
    {
        if (data_utility.instance.sound == 1)
        {
            if (buttonStatAnimationSound && audio_listner_camera)
            {
                AudioSource.PlayClipAtPoint(buttonStatAnimationSound, audio_listner_camera.transform.position, data_utility.instance.sound);
            }
            else
            {
                Debug.LogWarning("Audio Clip Or AudioListner Missing!");
            }
        }
    }

public void PlayNosPicUpSound()
    {
        if (data_utility.instance.sound == 1)
        {
            if (buttonNosPickUpSound && audio_listner_camera)
            {
                AudioSource.PlayClipAtPoint(buttonNosPickUpSound, audio_listner_camera.transform.position, data_utility.instance.sound);
            }
            else
            {
                Debug.LogWarning("Audio Clip Or AudioListner Missing!");
            }
        }
    }

    /// <summary>
    /// Only raises the volume, so NosSound must already be playing for anything to be heard. With
    /// sound off, the volume is left as it was.
    /// </summary>
    public void play_boost_sound()
    {
        if (data_utility.instance.sound == 1)
        {
            NosSound.volume = 1;
        }
    }
    /// <summary>
    /// Sets the volume to zero whatever the sound flag is. The source keeps playing silently.
    /// </summary>
    public void off_boost_sound()
    {
        NosSound.volume = 0;
    }
}
