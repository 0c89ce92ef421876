/*
 * Holds special floating-reward rows from the "specialFish" CSV, looked up by reward type, and
 * computes fish and gem payouts. Fish rewards scale the produce of the current pond's low fish.
 * Gem rewards draw a random amount once and keep it in randomGem until a forced refresh. Both
 * payouts apply the row's ad multiplier when the reward comes from an ad. FloatingRewardInfo
 * converts its stored integer parameters to floats with PercentInt2Float.
 */
using DORLABEX.Math;
using DORLABEX.Util;
using static DORLABEX.Util.MathUtil;
using System;
using UnityEngine;

namespace FishIdle
{
    [CreateAssetMenu(fileName = "FloatingRewardTable", menuName = "DL/FloatingReward", order = 0)]
    public class FloatingRewardTable : DLSO_CSV_BASE<FloatingRewardInfo>
    {
        void OnEnable()
        {
            if (Inited == false)
            {
                Inited = true;
                fileName = "specialFish";
            }
        }
        /// <summary>
        /// Linear scan that returns the first row of the given type, or null when none matches.
        /// </summary>
        public FloatingRewardInfo GetByFRType(FloatingRewardType t)
        {
            for (int i = 0; i < this.infos.Length; i++)
            {

                FloatingRewardInfo item = this.infos[i];
                if (item.type == t)
                {
                    return item;
                }
            }
            return null;
        }
        public HugeNum GetCurFishReward(bool _isAdReward)
        {
            FishPondInfo fishPondInfo = DataManager.Instance.GetTable<FishPondTable>().GetCurInfo();
            // The pond row's lowFishId is looked up as an ID in FishTable.
            FishInfo fishInfo = DataManager.Instance.GetTable<FishTable>().GetInfoByID(fishPondInfo.lowFishId);
            FloatingRewardInfo rewardInfo = GetByFRType(FloatingRewardType.Fish);
            if (_isAdReward)
			{
                // Produce times Parameter[0], further multiplied by AdParameter for an ad reward.
                return fishInfo.produce * rewardInfo.Parameter[0] * rewardInfo.AdParameter;
			}
            return fishInfo.produce * rewardInfo.Parameter[0];
        }

		/// <summary>
		/// Cached gem amount; the starting value of -1 makes the first call draw one.
		/// </summary>
		public int randomGem = -1;

		public int GetGemReard(bool isAdRewsrd, bool isRandom)
		{

            FloatingRewardInfo info = GetByFRType(FloatingRewardType.Gem);
            // A new amount is drawn when forced, or when the cache is zero or below. Random.Range
            // with floats includes both ends and the cast truncates, so Parameter {5, 10} yields 5
            // to 10, and a draw of 7.8 becomes 7.
            if (isRandom)// 强制刷新
            {
                randomGem = (int)UnityEngine.Random.Range(info.Parameter[0], info.Parameter[1]);
            }
            else if (randomGem <=0 )
            {
				randomGem = (int)UnityEngine.Random.Range(info.Parameter[0], info.Parameter[1]);
            }
			if (isAdRewsrd)
			{
				// The ad multiplier applies to the cached amount and truncates again, so 7 × 1.5
				// gives 10.
				return (int)(randomGem * info.AdParameter);
			}
            return randomGem;
        }
    }

    [Serializable]
    public class FloatingRewardInfo
    {
        public int id;
        public int model;
        public int icon;
        public FloatingRewardType type;
        public int reward;
        /// <summary>
        /// 机率类使用
        /// </summary>
        [System.Obsolete("使用 Parameter")]
        public int[] parameter;

		/// <summary>
		/// Cache for Parameter, built on the first read.
		/// </summary>
		float[] Parameter_temp;

		/// <summary>
		/// 机率类使用 平均数生成器使用 通用 
		/// </summary>
		public float[] Parameter
		{
			get
			{
                // Rebuilt only while the cache is null or empty, so edits to parameter after the
                // first conversion are not seen.
                if(Parameter_temp == null || Parameter_temp.Length == 0)
				{
                    int length = parameter.Length;
                    Parameter_temp = new float[length];
                    for (int i = 0; i < length; i++)
					{
                        Parameter_temp[i] = PercentInt2Float(parameter[i]);
					}
				}
                return Parameter_temp;
			}
		}
		[System.Obsolete("使用AdParameter")]
        public int adParameter;
        public float AdParameter { get { return PercentInt2Float(adParameter); } }
        public float normalDuration;
        public float adDuration;
        public int adTimes = 3;
        /// <summary>
        /// 登录阶段触发时间
        /// </summary>
        public float[] loginCd;
        /// <summary>
        /// 普通触發時間
        /// </summary>
        public float[] commonCd;
        /// <summary>
        /// 触发数量
        /// </summary>
        public int times;
        [System.Obsolete("请使用 Chance")]
        public int chance;
        /// <summary>
        /// Converted on each read, unlike the cached Parameter.
        /// </summary>
        public float Chance { get { return PercentInt2Float(chance); } }
        #region DEBUG
        private bool HungeNumDetail = false;
        private HugeNum DrawHugeNum(HugeNum value)
        {
            GUILayout.BeginHorizontal();
            if (GUILayout.Button("S", GUILayout.Width(20)))
            {
                HungeNumDetail = !HungeNumDetail;
            }
            GUILayout.Label($"v:【{value}】", GUILayout.Width(120));
            GUILayout.EndHorizontal();
            if (HungeNumDetail)
            {
                GUILayout.BeginHorizontal();
                GUILayout.Label("e:", GUILayout.Width(10));
                string textValue = GUILayout.TextField(value.exponent.ToString());
                if (int.TryParse(textValue, out int exponent)) value.exponent = exponent;
                GUILayout.EndHorizontal();
                GUILayout.BeginHorizontal();
                GUILayout.Label("s:", GUILayout.Width(10));
                string textValue2 = GUILayout.TextField(value.significand.ToString());
                if (long.TryParse(textValue2, out long significand)) value.significand = significand;
                GUILayout.EndHorizontal();
            }
            return value;
        }
        #endregion
    }
}
