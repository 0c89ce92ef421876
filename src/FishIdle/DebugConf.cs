/*
 * Inspector-tuned debug settings for boat steering and speed, joystick dead zones, fish death
 * timing, fish depth and scale ranges, and knockback and tween parameters, grouped into nested
 * serializable classes. All of it is plain data except FishDeath2BoatTime, the only computed
 * value.
 */
using UnityEngine;
using DG.Tweening;

namespace FishIdle { 
    [CreateAssetMenu(fileName = "DebugConf", menuName = "&&FishIdle/游戏调试配置", order = 0)]
    public class DebugConf : ScriptableObject
    {
        [Header("转向曲线")]
        public AnimationCurve AngleCurve;
        [Header("加速曲线")]
        public AnimationCurve speedCurve;
        public AnimationCurve jumpCurve;
        [Header("最大转向速度")]
        [Range(0, 10)]
        public float AngleSpeed = 2f;
        [Header("最大移动速度")]
        [Range(0, 30)]
        public float MaxSpeed = 5f;
        [Header("速度Lerp")]
        [Range(0, 100)]
        public float BoatSpeedLerp = 10;

        [Header("最小转向位移")]
        [Range(0, 1)]
        public float minRange_Joystick = 0.1f;
        [Header("最小加速位移")]
        [Range(0, 1)]
        public float minRange_Speed = 0.15f;

        [Header("鱼漂浮的时间")]
        [Range(0.1f, 3f)]
        public float floatTime = 0.8f;
        [Header("鱼眩晕的时间")]
        [Range(0.1f, 3f)]
        public float stunTime = 0.8f;
        [Header("鱼飞上船的时间")]
        [Range(0.1f, 3f)]
        public float jumpTime = 0.6f;
        /// <summary>
        /// Sums the three phases a dead fish goes through before reaching the boat; with the
        /// defaults, 0.8 + 0.8 + 0.6 = 2.2 seconds.
        /// </summary>
        public float FishDeath2BoatTime() => floatTime + stunTime + jumpTime;

        public float m_Offset = -20;
        public float m_fishBarHideTime = 1f;

        public float fishMinDepth = -3;
        public float fishMaxDepth = -0.8f;
        public float fishMinScale = 1;
        public float fishMaxScale = 2f;

        // 鱼死设置
        public PushFishConf pushFishConf;
        /// <summary>
        /// Two separate instances of the same settings class, so knockback for fish that survive a
        /// hit and for fish that die can be tuned independently.
        /// </summary>
        public KnockbackFishConf undeathKnockbackFishConf;
        public KnockbackFishConf deathKnockbackFishConf;

        // 大金币头设置
        public KnockbackTreasureConf knockbackTreasureConf;
        //船武器大小配置
        public BoatWeaponSizeConf boatWeaponSizeConf;
    }
    /// <summary>
    /// Holds the curves, scale range and duration used for pushing dead fish.
    /// </summary>
    [System.Serializable]
    public class PushFishConf
    {
        public AnimationCurve JumpCurve; // 顶死鱼的曲线
        public AnimationCurve JumpCurveMove; // 顶死鱼的曲线
        public float minScle = 0.2f;
        public float maxScle = 1;
        public float dur = 1;
    }
    [System.Serializable]
    public class KnockbackFishConf
    {
        public float minAngle = 40; // 死的时候，角度范围
        public float maxAngle = 60;
        public float minDistance = 4; // 鱼的移动距离
        public float maxDistance = 7;
        public float minHeight = 1.5f; // 鱼高度
        public float maxHeight = 3;
        public float speed = 9;
    }
    /// <summary>
    /// Holds the hit count plus distance, jump-power and jump-speed ranges for knocking treasure
    /// back, each as a min/max pair.
    /// </summary>
    [System.Serializable]
    public class KnockbackTreasureConf
    {
        public AnimationCurve moveCurve;
        public int hitCount = 3;    // 击打次数
        public float minDistance = 10; // 宝藏移动距离
        public float maxDistance = 15;
        public float minJumpPower = 3;  //宝箱跳跃高度
        public float maxJumpPower = 10;
        public float minJumpSpeed = 16; //移动速度
        public float maxJumpSpeed = 25;

    }

    [System.Serializable]
    //船武器大小配置
    public class BoatWeaponSizeConf
    {
        public bool useBiggerCustomCurve;   //变大时是否使用自定义缓动曲线
        public AnimationCurve biggerCurve;  //变大时的自定义缓动曲线
        public bool useSmallerCustomCurve;  //变小时是否使用自定义缓动曲线
        public AnimationCurve smallerCurve; //变小时的自定义缓动曲线

        public float biggerDur = 1;   //变大动画时长
        /// <summary>
        /// Ease values come from DOTween and sit beside the custom-curve switches and curves above;
        /// the code here does not say how they are combined.
        /// </summary>
        public Ease biggerEase = Ease.Flash;  //变大使用的曲线
        public float smallerDur = 1;  //变小动画时长
        public Ease smallerEase = Ease.Flash;  //变小使用的曲线
    }
}
