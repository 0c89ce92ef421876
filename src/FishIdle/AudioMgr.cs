/*
 * Plays the game's sound effects and looping background music, and switches the master volume
 * through an audio mixer. Awake loads the mixer and the AudioSO asset itself when the inspector
 * leaves them empty. Start applies the saved music switch and starts the background clip. The
 * first Play call builds one pool of AudioObject instances and two CachedAudioGroup instances that
 * share it; Update ticks both groups only after that. Play loads each clip by its enum name and
 * sends fish-hit and hand-fish sounds to one group and all other sounds to the other.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.Audio;

using DORLABEX.Util;
using DL.DesignPattern;
using DL.Cache;
using EventLoop;
using FishIdle.Game;
using Random = UnityEngine.Random;
using FishIdle.Excel;

namespace FishIdle
{
    public class AudioMgr : SysBase
    {
        public AudioMixer _audioMixer;

        public AudioSource audioSource_BGM;

        /// <summary>
        /// Created in LazyInitAudio and shared by both audio groups, so hit sounds and general
        /// sounds draw from the same set of pooled objects.
        /// </summary>
        private ObjectPoolV2<AudioObject> _audioPool;
        private CachedAudioGroup _hitFishAudioGroup;
        private CachedAudioGroup _generalAudioGroup;

        public AudioSO audioSo;
        protected override void Awake()
        {
            base.Awake();

            _transform = transform;

            if (null == this._audioMixer)
            {
                _audioMixer = Resources.Load<AudioMixer>("AudioMixer/MasterAudioMixer");
            }
            if (null == audioSo)
            {
                audioSo = GetSOAsset<AudioSO>();
            }
        }
        /// <summary>
        /// The groups stay null until the first Play, so Update must check this flag before ticking
        /// them.
        /// </summary>
        private bool _audioInited = false;
        #region 内部逻辑
        #region 生命周期
        private void Update()
        {
            if (_audioInited)
            {
                _hitFishAudioGroup.Update();
                _generalAudioGroup.Update();
            }
        }
        #endregion


        #region 事件关联
        protected override void AddEvent()
        {
            base.AddEvent();
            GlobalEvent.AdDoubleBuff.Add(RefreshCdBuffBg);
            playerData.Switch_Music.OnValueChanged.Add(OnSwitchMusicValueChanged);
        }
        protected override void RemoveEvent()
        {
            base.RemoveEvent();
            GlobalEvent.AdDoubleBuff.Remove(RefreshCdBuffBg);
            playerData.Switch_Music.OnValueChanged.Remove(OnSwitchMusicValueChanged);
        }
        private void Start()
        {
            OnSwitchMusicValueChanged(playerData.Switch_Music.value);
            // A clip assigned in the inspector is kept; the AudioSO bgm clip is only a fallback.
            if (null == audioSource_BGM.clip)
            {
                audioSource_BGM.clip = audioSo.GetAudioClip(AudioType.bgm);
            }

            audioSource_BGM.loop = true;
            audioSource_BGM.Play();
        }
        public void Mute()
        {
            OnSwitchMusicValueChanged(false);
        }
        public void CancelMute()
        {
            var result = playerData.Switch_Music.value;
            OnSwitchMusicValueChanged(result);
        }
        /// <summary>
        /// Sets the exposed MasterVolume parameter in decibels: 0 leaves the mix at full level and
        /// -80 is the mixer floor, which silences it. Mute and CancelMute go through here without
        /// changing the saved switch, so CancelMute restores whatever the player chose.
        /// </summary>
        private void OnSwitchMusicValueChanged(bool arg)
        {
            _audioMixer.SetFloat("MasterVolume", arg ? 0 : -80);
        }
        #endregion

        #region 工具方法
        private void RefreshCdBuffBg(CDTimerType t, float timer)
        {
        }
        #endregion
        #endregion

        Transform _transform;

        public void Play(AudioType type = AudioType.hitFish)
        {
            LazyInitAudio();

            // The path is built from the enum name, so AudioType.hitFish loads Audio/hitFish. A
            // missing asset gives null, and the call then plays nothing.
            var clip = CachedResources.Load<AudioClip>($"Audio/{type.ToString()}");
            if (null != clip)
            {
                if (AudioType.hitFish == type || AudioType.handFish == type)
                {
                    _hitFishAudioGroup.PlayOneShot(clip);
                }
                else
                {
                    _generalAudioGroup.PlayOneShot(clip);
                }
            }

        }

        private void LazyInitAudio()
        {
            if (_audioInited)
                return;
            // Every pooled object is instantiated from the hitFish prefab under this manager's
            // transform. The destructor destroys the object's whole GameObject.
            _audioPool = new ObjectPoolV2<AudioObject>(16, false,
                allocator: () => GameObject.Instantiate(CachedResources.Load<AudioObject>("AudioGo/hitFish"), _transform),
                destructor: obj => GameObject.Destroy(obj.gameObject));

            // Only the hit group sets minPlayInterval, here to 0.09 seconds. The general group
            // leaves it at its default.
            _hitFishAudioGroup = new CachedAudioGroup(8, _audioPool);
            _hitFishAudioGroup.minPlayInterval = 0.09f;
            _generalAudioGroup = new CachedAudioGroup(4, _audioPool);
            _audioInited = true;
        }
    }
}
