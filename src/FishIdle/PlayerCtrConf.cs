/*
 * Character-controller tuning asset: dead-zone threshold, maximum step speed, turn speed and speed
 * lerp, each limited by an inspector slider.
 */
using UnityEngine;

namespace FishIdle
{
    [CreateAssetMenu(fileName = "PlayerCtrConf", menuName = "角色控制器配置")]
    public class PlayerCtrConf : ScriptableObject
    {
        [Range(0, 1)]
        public float minRange_Speed = 0.15f;
        [Range(1, 100)]
        public float maxStepSpeed = 10;
        [Range(1, 50)]
        public float angleSpeed = 10;
        [Range(1, 50)]
        public float SpeedLerp = 0.7f;

    }
}
