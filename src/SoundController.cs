/*
 * Drives this object's AudioSource from mute, unmute and pause handlers. Start applies the saved
 * preference: the music or sound key is chosen by IsMusic, and the source is muted only when the
 * stored value is 0 (default 1).
 */
using UnityEngine;

public class SoundController : OnPauseTrigger
{
    public bool IsMusic;
    AudioSource audioSource;
    // Use this for initialization
    protected override void Start()
    {
        audioSource = GetComponent<AudioSource>();
        if (audioSource)
            audioSource.mute = PlayerPrefs.GetInt(IsMusic ? "AudioConfig_Music" : "AudioConfig_Sound", 1) == 0;
    }

    void OnMusicUnMute()
    {
        if(audioSource)
        {
            // Unmuting music also starts playback if the source is not playing.
            if (!audioSource.isPlaying)
                audioSource.Play();
            audioSource.mute = false;
        }
    }

    void OnMusicMute()
    {
        if (audioSource)
            audioSource.mute = true;
    }

    void OnSoundUnMute()
    {
        if (audioSource)
            audioSource.mute = false;
    }

    void OnSoundMute()
    {
        if (audioSource)
            audioSource.mute = true;
    }

    protected override void OnPause(CEvent e)
    {
        // The event data must be a bool: true pauses the source, false calls Play.
        if ((bool)e.data)
        {
            if (audioSource)
                audioSource.Pause();
        }
        else
        {
            if (audioSource)
                audioSource.Play();
        }
    }


}
