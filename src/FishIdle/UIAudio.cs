/*
 * Plays sound prefabs as spawned objects that are kept across scene loads. A Button on the same
 * object plays a one-shot UI sound on every click. The static API plays named world sounds and
 * tracks looping ones by name, so they can be found, muted or stopped later. Non-looping sounds
 * get an AudioDestroy component instead of being tracked. The global isMuted flag is applied only
 * when a sound is spawned.
 */
using DL.UnityExtensions;
using DORLABEX.Util;
using UnityEngine;
using UnityEngine.UI;

namespace FishIdle
{
    public class UIAudio : MonoBehaviour
    {
        [Header("音效资源Prefab")] public GameObject soundPrefab;
        public static bool isMuted; // 全局静音状态
        private static System.Collections.Generic.Dictionary<string, AudioSource> worldSounds; // 跟踪世界音效
        private                           GameSettingConf                                 _resConfig;

        private void Awake()
        {
            Button button = GetComponent<Button>();
            if (null != button)
            {
                button.onClick.AddListener(OnButtonClicked);
            }

            //获取音效资源
            _resConfig = DataManager.Instance.gameSettingConf;
        }

        private void OnDestroy()
        {
            Button button = GetComponent<Button>();
            if (null != button)
            {
                button.onClick.RemoveListener(OnButtonClicked);
            }
        }

        private void OnButtonClicked()
        {
            SoundOnce();
        }

        /// <summary>
        /// Looks the name up in the game settings and keeps the current prefab when the lookup
        /// yields nothing. It returns this so calls can be chained.
        /// </summary>
        public UIAudio SetSoundPrefab(string name)
        {
            GameObject prefab = null;
            if (null != _resConfig)
            {
                prefab = _resConfig.GetSoundPrefab(name);
            }

            if (null != prefab)
            {
                soundPrefab = prefab;
            }

            return this;
        }

        public void SoundOnce()
        {
            // Without an assigned prefab, the general UI sound from the settings is used, and it
            // stays assigned for later clicks.
            if (null == soundPrefab)
            {
                soundPrefab = _resConfig.generalUISound;
            }

            if (null != soundPrefab)
            {
                GameObject soundGo = Instantiate(soundPrefab);
                DontDestroyOnLoad(soundGo);
                var audioSource = soundGo.GetComponent<AudioSource>();
                audioSource.mute = isMuted; // 设置初始静音状态
                if (!audioSource.loop)
                {
                    soundGo.GetOrAddComponent<AudioDestroy>();
                }
            }
        }

        public void SetSoundPrefab(GameObject sound)
        {
            soundPrefab = sound;
        }

        /// <summary>
        /// 播放并跟踪世界音效，循环音效可停止
        /// </summary>
        public static void WorldSound(string name)
        {
            GameObject soundPrefab = DataManager.Instance.gameSettingConf.GetSoundPrefab(name);
            if (null != soundPrefab)
            {
                GameObject soundGo = Instantiate(soundPrefab);
                DontDestroyOnLoad(soundGo);
                AudioSource audioSource = soundGo.GetComponent<AudioSource>();
                audioSource.mute = isMuted; // 设置初始静音状态
                // 检查是否为循环音效
                if (audioSource.loop)
                {
                    if (null == worldSounds)
                        worldSounds = new System.Collections.Generic.Dictionary<string, AudioSource>();
                    // Only looping sounds are tracked. A second sound with the same name replaces
                    // the earlier entry, and that earlier object is then no longer reachable
                    // through StopWorldSound.
                    worldSounds[name] = audioSource;
                }
                else
                {
                    soundGo.GetOrAddComponent<AudioDestroy>();
                }
            }
        }

        /// <summary>
        /// 根据音效名称获取当前正在播放的音效组件
        /// </summary>
        public static AudioSource GetWorldSound( string name )
        {
            // Returns the tracked source for the name. The null comparison uses Unity's
            // destroyed-object check, so an entry whose object was destroyed elsewhere is removed
            // and null is returned.
            if( worldSounds != null && worldSounds.TryGetValue( name, out var audioSource ) )
            {
                // 验证音效是否仍在播放
                if( null == audioSource )
                {
                    worldSounds.Remove( name );
                    audioSource = null;
                }

                return audioSource;
            }

            return null;
        }

        /// <summary>
        /// 停止并销毁指定音效
        /// </summary>
        public static void StopWorldSound(string name)
        {
            // GetWorldSound returns a live source only when the dictionary exists, so the Remove
            // below always has a dictionary to work on.
            AudioSource audioSource = GetWorldSound(name);
            if (audioSource)
            {
                Destroy(audioSource.gameObject);
                worldSounds.Remove(name); // 从字典中移除
            }
        }

        /// <summary>
        /// 静音/解除静音所有世界音效
        /// </summary>
        public static void MuteWorldSounds(bool mute)
        {
            // Only tracked looping sounds are affected. isMuted is left unchanged, so sounds
            // spawned later follow isMuted rather than this call.
            if (null == worldSounds) return;
            foreach (var pair in worldSounds)
            {
                var src = pair.Value;
                if (src) src.mute = mute;
            }
        }
    }
}
