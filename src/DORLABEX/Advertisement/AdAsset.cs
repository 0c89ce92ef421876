/*
 * Types for ad playback: ad kinds, the load state of an ad, and the flag sets an ad network
 * adapter uses to report what it can do and what it is doing. IAdPlayerAdapter groups the members
 * that each adapter exposes. Initialize sets it up, LoadRewardVideo and ShowRewardVideo load and
 * play a reward video, and IsRewardVideoReadyToShow checks whether playback can start.
 */
using System;
using UnityEngine;

namespace DORLABEX.Advertisement
{
    public enum AdSdkInitMode
    {
        UnityInit = 0,
        NativeInit = 1
    }

    public enum AdState
    {
        Loading,
        Loaded,
        Playing,
        Closed
    }

    public enum AdType
    {
        NotAd = 0,  //非广告类型
        Banner = 1,  //横幅
        Interstitial = 2,  //插屏
        Reward = 3,  //激励视频
        FullScreenVideo = 4,    //全屏视频
        DrawFeed = 5,   //信息流
    }

    /// <summary>
    /// None and Inability are both 0. Real flags start at bit 1, so combined values add up, e.g.
    /// Load | CheckShowReady = 8 + 16 = 24.
    /// </summary>
    [Flags]
    public enum AdPlayerCapability
    {
        None = 0,
        Inability = 0,                  //廣告廠商無任何能力
        UnityInitial = 1 << 1,          //支援「Unity」初期化
        NativeInitial = 1 << 2,         //支援「Native」初期化
        Load = 1 << 3,                  //支援載入RewardVideo
        CheckShowReady = 1 << 4,        //支援【發送審核時】判斷是否能夠播放RewardVideo
        EditorSupport = 1 << 5,         //支援在【Unity Editor模式下】的表現
    }

    /// <summary>
    /// Combined states add bit values, e.g. Initializing | LoadingRewardVideo = 2 + 256 = 258.
    /// </summary>
    [Flags]
    public enum AdPlayerState
    {
        None = 0,
        Initializing = 1 << 1,
        [Obsolete("初始化完毕状态改为initialCriteria")]
        Initialized = 1 << 2,  //初始化完毕,除了广告商能力,也必须满足我们的逻辑达到初期化必要条件（之前的设计是两个条件分开赋值的，已经没有判断能力的值，只在广告运行状态的枚举里面）
        LoadingRewardVideo = 1 << 8,
        PlayingRewardVideo = 1 << 9,
    }

    /// <summary>
    /// The ready check uses the same argument and result types as ShowRewardVideo, so callers can
    /// handle its answer the same way as a show attempt.
    /// </summary>
    public interface IAdPlayerAdapter
    {
        string name { get; set; }
        string version { get; set; }
        AdPlayerCapability capability { get; set; }
        int initialCriteria { get; set; }
        AdPlayerState playerState { get; set; }
        void Initialize();
        RewardVideoLoadResult LoadRewardVideo(ArgLoadRewardVideo argLoad);
        RewardVideoShowResult ShowRewardVideo(ArgShowRewardVideo argShow);
        RewardVideoShowResult IsRewardVideoReadyToShow(ArgShowRewardVideo argShow);
    }

    /// <summary>
    /// Unlike the other flag enums in this file, these bits start at bit 0: LoadAd = 1, AdState =
    /// 2.
    /// </summary>
    [Flags]
    public enum SdkCapability
    {
        None = 0,
        LoadAd = 1 << 0,
        AdState = 1 << 1,
    }
}
