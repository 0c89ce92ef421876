/*
 * Editor-creatable audio table that maps each AudioType value to an AudioClip found under
 * Resources/Audio. RefreshLoad rebuilds the table by clip name, and GetAudioClip reads it at run
 * time.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace FishIdle
{
    [CreateAssetMenu(fileName = "AudioSO", menuName = "DORLABEX/AudioSO")]
    public class AudioSO : ScriptableObject, IRefreshLoad
    {
        public List<AudioInfo> Infos;
        private List<AudioClip> otherClips;

        /// <summary>
        /// Linear scan that returns the first entry whose type matches; it returns null if no entry
        /// matches or if that entry's clip was never found.
        /// </summary>
        public AudioClip GetAudioClip(AudioType type)
        {
            for (var i = 0; i < Infos.Count; i++)
            {
                var v = Infos[i];
                if (v.audioType == type)
                {
                    return v.clip;
                }
            }
            return null;
        }

        /// <summary>
        /// Each enum value gets an entry, even without a clip. A clip is matched only if its name
        /// equals the enum name exactly. Matched clips are removed, so the leftovers kept in
        /// otherClips are the clips whose names match no AudioType.
        /// </summary>
        public void RefreshLoad()
        {
            var audios = Resources.LoadAll<AudioClip>("Audio").ToList();
            Infos = new List<AudioInfo>();
            foreach (AudioType item in System.Enum.GetValues(typeof(AudioType)))
            {
                var e = audios.FirstOrDefault(t => t.name == (item.ToString()));

                Infos.Add(new AudioInfo
                {
                    audioType = item,
                    clip = e
                });

                if (null != e) { audios.Remove(e);}
            }
            otherClips = audios;
        }
    }

    [System.Serializable]
    public class AudioInfo
    {
        private const float w = 2.0f;

        public AudioClip clip;
        public AudioType audioType;
    }
}
