/*
 * Fishing-ground settings asset holding a name, level, total fish count, and home and pond ranges.
 */
using System;
using UnityEngine;
using DORLABEX.Util;

namespace FishIdle { 
    [CreateAssetMenu(fileName = "FishPondConf", menuName = "&&FishIdle/渔场配置", order = 0)]
    public class FishPondConf : ScriptableObject
    {
        [Header("基础数据")]
        [Tooltip("昵称")]
        public string nickname = "pond";
        [Tooltip("等级")]
        public int lv = 1;

        [Header("进阶数据")]
        [Tooltip("鱼总数量")]
        [Range(10, 1000)]
        public int totalFishCount = 250;
        [Tooltip("基地范围")]
        public float homeRange = 20f;
        [Tooltip("渔场范围")]
        public float pondRange = 100f;
    }
}
