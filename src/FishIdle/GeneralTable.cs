/*
 * Holds the game's general settings as a CSV-backed table asset named "General", with GeneralInfo
 * as the row type. GeneralInfo gathers tuning values for fish, bots, prices, ad rewards, shops,
 * skills and timers. Three of them (timeValue, skillGain, crystalValue) are raw ints marked
 * Obsolete. Each has a float property that converts it with MathUtil.PercentInt2Float, so callers
 * read the property instead of the field.
 */
using System;
using Sirenix.OdinInspector;
using UnityEngine;
using DORLABEX.Math;
using DORLABEX.Util;

namespace FishIdle
{
    //存储表格（或者游戏设置等）
    [CreateAssetMenu(fileName = "GeneralTable", menuName = "DL/General", order = 1)]
    public class GeneralTable : DLSO_CSV_BASE<GeneralInfo>
    {
        #region 初始化

        /// <summary>
        /// Sets fileName once. After Inited is true, later enables keep the current value.
        /// </summary>
        private void OnEnable()
        {
            if (!Inited && !Inited)
            {
                Inited = true;
                fileName ="General";
            }
        }

        #endregion
    }

    [Serializable]
    public class GeneralInfo
    {
        
        /// <summary>
        /// Initial values held by a newly created GeneralInfo.
        /// </summary>
        public float maxFishNum = 666;
        public float fishRespawnTime = 1f;
        public int refreshFishNum = 1;
        public float fishDensity = .01f;
        public float botMoveSpeed = 3.8f;
        public HugeNum logPrice;
        public HugeNum productPrice;

        public int rainAdGem ;
        public int boatAdGem ;
        public int fishAdGem ;
        public int goodsAdGem ;

        public HugeNum workShopLogCap;
        public float maxOfflineTime;

        [Obsolete("请使用 TimeValue")]
        public int timeValue;
        /// <summary>
        /// Read this instead of timeValue; the Obsolete attribute flags direct uses of the raw
        /// field.
        /// </summary>
        public float TimeValue => MathUtil.PercentInt2Float(timeValue);
        public int doubleExp;
        public int evaluate;
        public HugeNum  maxEnergoy;
        public float skillTime;
        
        public float dropValue;

        public int dailyNum;
        public int adNum;
        public HugeNum hireShipAttack;
        public int boatNum;
        [Obsolete("使用 SkillGain")]
        public int skillGain;
        /// <summary>
        /// Converted view of skillGain, built the same way as TimeValue.
        /// </summary>
        public float SkillGain => MathUtil.PercentInt2Float(skillGain);

        public HugeNum skillValue;
        public int specialTime;

        public int baodi;
        /// <summary>
        /// 宝箱鱼图鉴解锁数量
        /// </summary>
        public int bloodModulus;
        public int timeShopOpenDur;
        public float timeShopCloseDurMin;
        public float timeShopCloseDurMax;
        public float fragmentsWeights;
        
        public int wishNum;
        
        public int adWishNum;
        
        public int baitNum;
        
        public int adBaitNum;
        
        public int piggyBankTime;
      
        [Obsolete("请使用 CrystalValue")]
        public int crystalValue;
        /// <summary>
        /// Converted view of crystalValue.
        /// </summary>
        public float CrystalValue => MathUtil.PercentInt2Float(crystalValue);

        public int treeRespawnTime;
        public int petExp;

        public int trainTime;
        public int trainExp;
        public float fishColliderMaterialProbability;
        public int fishColliderMaterialNum;
        public float fishColliderMatADNum;
        /// <summary>
        /// One flag for the whole instance. Toggling detail in any HugeNum editor shows the
        /// exponent and significand fields for all of them.
        /// </summary>
        private bool HungeNumDetail;
        
        /// <summary>
        /// Editor toggle and direct-entry drawer for HugeNum fields. Non-numeric text is
        /// ignored.
        /// </summary>
        private HugeNum DrawHugeNum(HugeNum value)
        {
            GUILayout.BeginHorizontal();
            {
                if (GUILayout.Button("S", GUILayout.Width(20)))
                {
                    HungeNumDetail = !HungeNumDetail;
                }

                GUILayout.Label($"v:【{value}】", GUILayout.Width(120));
            }
            GUILayout.EndHorizontal();
            if (HungeNumDetail)
            {
                GUILayout.BeginHorizontal();
                {
                    GUILayout.Label("e:",GUILayout.Width(10));
                    var text = GUILayout.TextField(value.exponent.ToString());
              
                    // Parsing happens on every GUI pass. Text that is not a valid int leaves the
                    // exponent unchanged, so a half-typed entry keeps the old value.
                    if (int.TryParse(text, out int exponent)) value.exponent = exponent;
                }
                GUILayout.EndHorizontal();
                GUILayout.BeginHorizontal();
                {
                    GUILayout.Label("s:",GUILayout.Width(10));
                    var text = GUILayout.TextField(value.significand.ToString());
                    if (long.TryParse(text, out long significand)) value.significand = significand;
                }
                GUILayout.EndHorizontal();
            }

            // The edited value is handed back through the return, so the caller must store it.
            return value;
        }
    }
}
