// Stand-in for UnityEngine.AudioSource, AudioClip and UnityEngine.Audio.AudioMixer: no sound. A source
// counts as playing for its clip's length (unscaled time) after Play/PlayOneShot, or until Stop when
// looping; the mixer stores the exposed parameters it is given. Prefab JSON sets m_audioClip, Loop.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        public float length { get; set; }
    }

    public sealed class AudioSource : Behaviour
    {
        bool playing, looping;
        float endTime;

        [SerializeField] AudioClip m_audioClip;
        [SerializeField] bool Loop;
        public AudioClip clip { get => m_audioClip; set => m_audioClip = value; }
        public bool loop { get => Loop; set => Loop = value; }
        public bool mute { get; set; }
        public float volume { get; set; } = 1;
        public bool playOnAwake { get; set; } = true;
        public bool isPlaying => playing && (looping || Time.unscaledTime < endTime);

        public void Play()
        {
            playing = clip != null;
            looping = loop;
            endTime = Time.unscaledTime + (clip == null ? 0 : clip.length);
        }

        public void PlayOneShot(AudioClip clip)
        {
            if (clip == null || (isPlaying && looping)) return;
            endTime = Mathf.Max(isPlaying ? endTime : 0, Time.unscaledTime + clip.length);
            playing = true;
            looping = false;
        }

        public void Stop() => playing = false;
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> values = new Dictionary<string, float>();
        public bool SetFloat(string name, float value) { values[name] = value; return true; }
        public bool GetFloat(string name, out float value) => values.TryGetValue(name, out value);
    }
}
