/*
 * Flock-level settings asset: inner and outer ring ranges, a depth band, a fish count range, the
 * flock prefab, sight distance, free and escape speeds, idle time, and weights for moving, idling
 * and warning escape. Unlike the per-fish config, it has no attack settings.
 */
using UnityEngine;
using UnityEngine.Serialization;
using DORLABEX.Util;

namespace FishIdle { 
    [CreateAssetMenu(fileName = "FishFlockConf", menuName = "&&FishIdle/鱼群控制配置", order = 0)]
    public class FishFlockConf : ScriptableObject
    {
        [Header("基础配置")]
        [Tooltip("内圈范围")]
        public float innerRange;
        [Tooltip("外圈范围")]
        public float outerRange = 13;
        [Tooltip("深度范围 最高")]
        public float uperRange;
        [Tooltip("深度范围 最低")]
        public float deeperRange = 1;
        /// <summary>
        /// With the defaults, a flock's size is bounded by 10 and 30.
        /// </summary>
        [Tooltip("最小鱼数量")]
        public int minFishCount = 10;
        [Tooltip("最大鱼数量")]
        public int maxFishCount = 30;

        [Header("资源配置")]
        [Tooltip("预制体")]
        public FishFlock prefab;

        [Header("进阶数据")]
        [Tooltip("视觉距离")]
        public float seeDistance = 50;
        [Tooltip("自由移动速度")]
        public float freeMoveSpeed = 3;
        [Tooltip("逃跑移动速度")]
        public float escapeMoveSpeed = 5;
        [Tooltip("待机时长")]
        public float idleDuration = 3;

        [Header("权重数据（多数用于权重随机, 也可以用于开关）")]
        [Tooltip("移动的权重")]
        public int moveWeight = 10;
        [Tooltip("待机的权重")]
        public int idleWeight = 10;
        [Tooltip("警觉逃跑的权重")]
        public int warningEscapeWeight = 10;
    }
}
