/*
 * Per-species fish settings asset: drop buff and item types, the fish prefab, swim and turn
 * limits, sight, speeds, attack stats, behaviour weights, buff strength and length, drop count,
 * auto-fishing timer and gold reward. Bind writes this asset into the prefab's conf field, so the
 * prefab points back to its config. Bind does nothing when no prefab is assigned.
 */
using System;
using UnityEngine;
using UnityEngine.Serialization;
using DORLABEX.Util;

namespace FishIdle { 
    [CreateAssetMenu(fileName = "FishConf", menuName = "&&FishIdle/鱼配置", order = 0)]
    public class FishConf : ScriptableObject
    {
        [Header("掉落数据")]
        [Header("掉落BUFF数据")]
        [Tooltip("BUFF的类型")]
        public FishDropBuffType dropbuffType;
        [Header("掉落物品数据")]
        [Tooltip("物品类型")]
        public FishDropItemType dropItemType;
        [Header("资源数据")]
        [Tooltip("预制体")]
        public FishBase prefab;

        private void Bind() {
            if (null != prefab) {
                prefab.conf = this; 
            }
        }

        [Header("基础数据")]
        [Tooltip("名称")]
        public string nickname = "fish";
        [Tooltip("编号ID")]
        public int id = 1;
        [Tooltip("描述")]
        public string desc = "it is a fish!";
        [Tooltip("游动速度上限")]
        public float maxSwimSpeed = 4;
        [Tooltip("游动加速度上限")]
        public float maxSwimAccel = 9;
        [Tooltip("转向速度上限")]
        public float maxTurnSpeed = 1f;
        [Tooltip("等级")]
        public int lv = 1;

        [Header("进阶数据")]
        [Tooltip("视觉距离")]
        public float seeDistance = 10;
        [Tooltip("自由移动速度")]
        public float freeMoveSpeed = 3;
        [Tooltip("返回鱼群的移动速度")]
        public float backFlockMoveSpeed = 15;
        [Tooltip("攻击移动速度")]
        public float attackMoveSpeed = 6;
        [Tooltip("逃跑移动速度")]
        public float escapeMoveSpeed = 5;
        [Tooltip("鱼的加速度")]
        public float addDeltaSpeed = 2;
        [Tooltip("攻击力")]
        public int attackPower = 5;
        [Tooltip("攻击间隔")]
        public float attackInterval = 1;
        [Tooltip("攻击距离")]
        public float attackDistance = 2;
        [Tooltip("追击距离")]
        public float chaseDistance = 20;
        [Tooltip("待机时长")]
        public float idleDuration = 3;

        /// <summary>
        /// The header says these weights serve mostly for weighted random choice between
        /// behaviours, but also as on/off switches.
        /// </summary>
        [Header("权重数据（多数用于权重随机, 也可以用于开关）")]
        [Tooltip("移动的权重")]
        public int moveWeight = 10;
        [Tooltip("待机的权重")]
        public int idleWeight = 10;
        [Tooltip("攻击的权重")]
        public int attackWeight = 10;
        [Tooltip("警觉逃跑的权重")]
        public int warningEscapeWeight = 10;
        [Tooltip("受伤逃跑的权重")]
        public int hurtEscapeWeight = 10;

        [Tooltip("BUFF的增幅百分比")]
        public float buffIncPercent = 0.5f;
        [Tooltip("BUFF的持续时间(单位s)")]
        public float buffDuration = 5;
        /// <summary>
        /// 1_00 is just the integer 100 written with a digit separator.
        /// </summary>
        [Tooltip("物品的数量")]
        public int dropItemCount = 1_00;
        [Header("钓鱼时间")]
        public float timer = 2f;    //自动钓鱼时间
        [Header("时间")]
        public int gold = 2;    //钓到鱼获得的帕提卡
        /// <summary>
        /// Marked Obsolete; it still holds a serialized value of 2 by default.
        /// </summary>
        [Obsolete]
        public int impactTime = 2;
    }
}
