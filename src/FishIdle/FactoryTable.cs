/*
 * Holds fish-factory rows from the "fishFactory" CSV, one per factory level, and answers questions
 * about the player's saved FactoryLv. Current values come from the row for that level, and
 * next-level previews come from the row for level + 1. At the top level the previews return zero.
 * Cost, storage cap and production amount read the current row, while the work interval is a fixed
 * inspector setting rather than a table column.
 */
using DORLABEX.Logging;
using DORLABEX.Util;
using UnityEngine;
using DORLABEX.Math;

namespace FishIdle
{
    [CreateAssetMenu(fileName = "FactoryTable", menuName = "DL/Factory", order = 0)]
    public class FactoryTable : DLSO_CSV_BASE<FactoryInfo>
    {
        /// <summary>
        /// Seconds between production runs, limited to 0.2–5 by the inspector slider; GetCD returns
        /// it unchanged.
        /// </summary>
        [Range(0.2f, 5f)]
        public float workCD = 2f;

        void OnEnable()
        {
            if (Inited == false)
            {
                Inited = true;
                fileName = "fishFactory";
            }
        }

        /// <summary>
        /// The top level is reached once the saved level equals or exceeds the row count, for
        /// example level 8 of 8.
        /// </summary>
        public bool IsMaxLv()
        {
            int lv = playerData.FactoryLv.value;
            int infoLen = GetInfoLen();
            return lv >= infoLen;
        }

        public FactoryInfo GetCurInfo()
        {
            int lv = playerData.FactoryLv.value;
            return GetInfoByLv(lv);
        }

        /// <summary>
        /// Falls back to zero when no row matches the saved level.
        /// </summary>
        public DORLABEX.Math.HugeNum GetFC_Cur() {
            FactoryInfo info = GetCurInfo();
            if (info != null) return info.num;
            return DORLABEX.Math.HugeNum.zero;
        }

        /// <summary>
        /// Zero at the top level; otherwise the next row's amount, or zero if that row is missing.
        /// </summary>
        public DORLABEX.Math.HugeNum GetFC_Next()
        {
            if (IsMaxLv()) return DORLABEX.Math.HugeNum.zero;

            int lv = playerData.FactoryLv.value;
            FactoryInfo info = GetInfoByLv(lv + 1);
            if (info != null) return info.num;
            return DORLABEX.Math.HugeNum.zero;
        }
        public DORLABEX.Math.HugeNum GetUAV_Cur() {
            FactoryInfo info = GetCurInfo();
            if (info == null) return DORLABEX.Math.HugeNum.zero;
            return info.robotNum;
        }

        public DORLABEX.Math.HugeNum GetUAV_Next() {
            if(IsMaxLv()) return DORLABEX.Math.HugeNum.zero;
            int lv = playerData.FactoryLv.value;
            return GetInfoByLv(lv + 1).robotNum;
        }

        public DORLABEX.Math.HugeNum GetCurCost()
        {
            return GetCurInfo().cost;
        }
        /// <summary>
        /// True when saved gold is at least the current row's cost.
        /// </summary>
        public bool CheckEnoughCost()
        {
            DORLABEX.Math.HugeNum cost = GetCurCost();
            return ( playerData.goldCount.value >= cost );
        }

        /// <summary>
        /// True once the stored fish material reaches the current row's logMax.
        /// </summary>
        public bool IsFishMatFull()
        {
            return playerData.FC_FishMaterial.value >= GetCurInfo().logMax;
        }

        public float GetCD()
        {
            return workCD;
        }

        public DORLABEX.Math.HugeNum GetOnceProduce()
        {
            return GetCurInfo().num;
        }
    }
    [System.Serializable]
    public class FactoryInfo
    {
        public int level;
        public DORLABEX.Math.HugeNum num;
        public DORLABEX.Math.HugeNum cost;
        public DORLABEX.Math.HugeNum robotNum;
        public DORLABEX.Math.HugeNum logMax;
        #region 特殊绘制
        private bool HungeNumDetail = false;
        /// <summary>
        /// Inspector helper: the S button toggles editing of the exponent and significand as text,
        /// and text that doesn't parse leaves that part unchanged.
        /// </summary>
        private DORLABEX.Math.HugeNum DrawHugeNum(DORLABEX.Math.HugeNum value)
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
