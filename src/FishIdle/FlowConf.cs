/*
 * Follow-behaviour settings asset with an offset, a float count, a distance value, move and rotate
 * lerp factors and times, and a speed. It has no logic.
 */
using UnityEngine;
using DG.Tweening;

namespace FishIdle
{
    [CreateAssetMenu(fileName = "FlowConf", menuName = "ScriptableObject/跟随配置")]
    public class FlowConf : ScriptableObject
    {
        public float offset = 10;
        public float count = 100;
        public float disSqr = 50;
        public float moveLerp = 10; // 平移差值因子
        public float rotateLerp = 10;// 旋转差值因子
        public float mLerp = 10;    // 平移时间
        public float rLerp = 10;    // 旋转时间
        public float speed = 1;
    }
}
