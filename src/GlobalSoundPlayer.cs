/*
 * Shared sound player: Awake stores the latest instance in the static Instance and caches its
 * AudioSource. Play fires a clip as a one-shot through that source, so overlapping sounds do not
 * cut each other off.
 */
using UnityEngine;

public class GlobalSoundPlayer : MonoBehaviour {

    public static GlobalSoundPlayer Instance;
    public AudioClip ButtonClick;
    public AudioClip Pause;
    public AudioClip UnPause;
    public AudioClip PilonHit;
    public AudioClip GoalHit;
    public AudioClip Start;
    public AudioClip Finish;
    public AudioClip Purchase;
    public AudioClip NotificationError;
    public AudioClip Notification;

    private AudioSource audioSource;


    void Awake()
    {
        Instance = this;
        audioSource = GetComponent<AudioSource>();
    }
    public void Play(AudioClip c)
    {
        // Null clips are ignored, so an unassigned clip field just plays nothing.
        if (c != null)
        {
            audioSource.PlayOneShot(c);
        }
    }

}
