/*
 * Destroys this GameObject once its AudioSource has been seen playing and has then stopped.
 */
using UnityEngine;

public class AudioDestroy : MonoBehaviour
{
    /// <summary> 音效组件 </summary>
    AudioSource snd;
    bool audioStarted = false;

    void Awake()
    {
        snd = GetComponent<AudioSource>();
    }

    void Update()
    {
        // Waiting for playback to begin first keeps a source that has not started yet from
        // destroying the object at once.
        if (audioStarted)
        {
            if (!snd.isPlaying)
            {
                Destroy(gameObject);
            }
        }
        else
        {
            if (snd.isPlaying)
            {
                audioStarted = true;
            }
        }
    }
}
