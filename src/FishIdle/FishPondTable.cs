/*
 * Holds fishing-pond rows from the "fishingGround" CSV, one per pond level, and drives pond
 * upgrades from the saved fishPondLevel and CurrentExp. The saved level is clamped to the row
 * count before lookups, so a level past the table reads the last row. Experience measured against
 * the current row's upgradeExp fills the bar and marks the pond ready to upgrade. It also sets the
 * chance that a spawned fish is the row's high fish rather than its low one. Upgrade previews read
 * the next row and fetch its two fish from FishTable.
 */
using UnityEngine;
using DORLABEX.Util;
using DORLABEX.Math;
namespace FishIdle
{
    [CreateAssetMenu(fileName = "FishPondTable", menuName = "DL/FishPond", order = 0)]
    public class FishPondTable : DLSO_CSV_BASE<FishPondInfo>
    {


        void OnEnable()
        {
            if ( Inited == false)
            {
                Inited = true;
                fileName = "fishingGround";
            }
        }
        /// <summary>
        /// The row count serves as the highest level.
        /// </summary>
        public int MaxLv() {
            return infos.Length;
        }

        public FishPondInfo GetCurInfo()
        {
            int lv = playerData.fishPondLevel.value;
            // Clamps so that a saved level above the table maps to the last row instead of a
            // missing one.
            lv = Mathf.Min(lv, MaxLv());
            return GetInfoByLv(lv);
        }
        public FishPondInfo GetNextInfo()
        {
            // At the top level the preview shows the current row.
            if (IsMaxLv())
            {
                return GetCurInfo();
            }
            int lv = playerData.fishPondLevel.value;
            lv++;
            lv = Mathf.Min(lv, MaxLv());
            return GetInfoByLv(lv);
        }

        /// <summary>
        /// 鱼塘升级鱼预览
        /// </summary>
        /// <param name="gos"></param>
        /// <param name="weight"></param>
        public void GetUpgradeInfos(out GameObject[] gos,out HugeNum[] weight,out int[] lvs)
        {
            // Index 0 of each output is the next row's low fish and index 1 is its high fish; the
            // fish IDs are looked up in FishTable by level.
            FishPondInfo pondInfo = GetNextInfo();
            gos = new GameObject[2];
            FishTable fishInfoTable = Resources.Load<TotalCSVTablesSO>(nameof(TotalCSVTablesSO)).GetTable<FishTable>();
            int lowLvID = pondInfo.lowFishId;
            int highLvID = pondInfo.highFishId;
            FishInfo infoLow = fishInfoTable.GetInfoByLv(lowLvID);
            FishInfo infoHigh = fishInfoTable.GetInfoByLv(highLvID);
            gos[0] = infoLow.Model_UI;
            gos[1] = infoHigh.Model_UI;
            weight = new HugeNum[2];
            weight[0] = infoLow.produce;
            weight[1] = infoHigh.produce;
            lvs = new int[] { pondInfo.lowFishId, pondInfo.highFishId };
        }

        public int GetCurTotalExp()
        {
            FishPondInfo info = GetCurInfo();
            if (info == null)
            {
                // Zero when no row is found for the clamped level.
                return 0;
            }
            return info.upgradeExp;
        }

        public int GetUpgradeNeedExp(int lv)
        {
            // Unlike GetCurTotalExp, lv is not clamped here; a level with no row gives zero.
            FishPondInfo info = GetInfoByLv(lv);
            if (info == null)
            {
                return 0;
            }
            return info.upgradeExp;
        }

        /// <summary>
        /// 经验满了
        /// </summary>
        /// <returns></returns>
        public bool ExpIsFull()
        {
            // A total of zero, such as when no row is found, makes any experience count as full.
            int totalExp = GetCurTotalExp();
            if (playerData.CurrentExp.value >= totalExp)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 经验条 图片数据
        /// </summary>
        /// <returns></returns>
        public float ExpFill()
        {
            int totalExp = GetCurTotalExp();
            // Experience over the upgrade total, clamped to 0–1: 30 of 120 gives 0.25, and 150 of
            // 120 gives 1.
            return Mathf.Clamp01(playerData.CurrentExp.value * 1f / totalExp);
        }

        public bool IsMaxLv()
        {
            int lv = playerData.fishPondLevel.value;
            int maxLv = MaxLv();
            return lv >= maxLv;
        }

        /// <summary>
        /// 升级奖励权重
        /// </summary>
        /// <returns></returns>
        public int GetUpgradeReward()
        {
            FishPondInfo info = GetCurInfo();
            if (info == null)
            {
                return 0;
            }
            return info.gemReward;
        }
        /// <summary>
        /// 是否能升级
        /// </summary>
        /// <returns></returns>
        public bool CheckUpgrade()
        {
            // With 10 rows, level 9 can upgrade and level 10 cannot.
            if (playerData.fishPondLevel.value + 1 > MaxLv())
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 按经验概率 抽取下一只鱼
        /// </summary>
        /// <returns></returns>
        public int RandomFishLv()
        {
            // Reads player data through DataManager.Instance instead of the playerData member the
            // other methods use.
            int exp = DataManager.Instance.playerData.CurrentExp.value;
            int level = DataManager.Instance.playerData.fishPondLevel.value;
            // The level is clamped here, as in GetCurInfo, so a saved level past the table
            // uses the last row.
            FishPondInfo info = GetInfoByLv(Mathf.Min(level, MaxLv()));
            // The high fish's chance is exp / upgradeExp, so 30 of 120 experience gives a 25%
            // chance. At or above upgradeExp the high fish is always picked.
            if (Random.value <= exp * 1f / info.upgradeExp)
            {
                return info.highFishId;
            }
            return info.lowFishId;
        }
        /// <summary>
        /// 购买花费
        /// </summary>
        /// <param name="count"></param>
        /// <returns></returns>
        public HugeNum GetBuyFishCost(int count, out bool isEnough)
        {
            // Cost scales linearly with count, so 3 fish at a resetCost of 50 cost 150; isEnough
            // compares that cost with saved gold.
            HugeNum cost = GetCurInfo().resetCost * count;
            isEnough = playerData.goldCount.value >= cost;
            return cost;
        }
    }
    /// <summary>
    /// One pond level. upgradeExp is the experience needed to fill the bar, and lowFishId and
    /// highFishId are the two fish levels that spawn. resetCost is the per-fish price used by
    /// GetBuyFishCost, and gemReward is the value GetUpgradeReward returns.
    /// </summary>
    [System.Serializable]
    public class FishPondInfo
    {
        public int level;
        public int upgradeExp;
        public int lowFishId;
        public int highFishId;
        public HugeNum resetCost;
        public int gemReward;
        public int maxCrysNum;
        #region 特殊绘制
        /// <summary>
        /// Toggled by the S button to show the raw exponent and significand fields.
        /// </summary>
        private bool HungeNumDetail = false;
        private HugeNum DrawHugeNum(DORLABEX.Math.HugeNum value)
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
