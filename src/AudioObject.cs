/*
 * Wraps one AudioSource for one-shot playback. Awake caches the transform and the source and stops
 * anything already playing. PlayOneShot records the unscaled start time and sets playStarted, and
 * Stop clears that flag. Callers read playStartTime and playStarted to find the oldest sound and
 * to notice when a started clip has finished.
 */
using UnityEngine;

public class AudioObject : MonoBehaviour
{
    public delegate void OnComplete();

    public AudioSource audioSource;
    public float playStartTime;
    public bool playStarted;
    public OnComplete onComplete;

    private Transform _transform;

    void Awake()
    {
        _transform = transform;
        audioSource = GetComponent<AudioSource>();
        audioSource.playOnAwake = false;
        if (audioSource.isPlaying)
        {
            audioSource.Stop();
        }
    }

    public void PlayOneShot(AudioClip clip, bool mute)
    {
        if (audioSource.mute != mute)
        {
            audioSource.mute = mute;
        }
        audioSource.PlayOneShot(clip);
        // Unscaled time keeps the start order correct while Time.timeScale is zero or changed.
        playStartTime = Time.unscaledTime;
        playStarted = true;
    }

    public void PlayOneShot(AudioClip clip, bool mute, Vector3 position)
    {
        PlayOneShot(clip, mute);
        _transform.position = position;
    }

    public void UpdatePosition(Vector3 position)
    {
        _transform.position = position;
    }

    public void Stop()
    {
        playStarted = false;
        if (audioSource.isPlaying)
        {
            audioSource.Stop();
        }
    }

    public void Mute()
    {
        if (!audioSource.mute)
        {
            audioSource.mute = true;
        }
    }

    public void Unmute()
    {
        if (audioSource.mute)
        {
            audioSource.mute = false;
        }
    }
}
