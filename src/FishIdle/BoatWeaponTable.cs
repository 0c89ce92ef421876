/*
 * Holds the boat-weapon rows read from the "fishCollider" CSV and answers upgrade questions about
 * the player's current weapon. AfterRead runs after loading: it pairs each row with an entry in
 * the BoatWeaponSOTarget asset, copies that entry's model paths, builds a name key, and flags rows
 * whose per-level data lengths disagree. The query methods read the saved weapon ID and level from
 * playerData and look up the row by ID. They then take per-level values from that row's lists at
 * index level − 1. BoatWeaponInfo loads its prefabs lazily from its path strings and computes
 * attack and capacity per level.
 */
using DL.Cache;
using DORLABEX.Logging;
using DORLABEX.Math;
using DORLABEX.Util;
using System;
using System.Collections.Generic;
using UnityEngine;


namespace FishIdle
{
    [CreateAssetMenu(fileName = "BoatWeaponTable", menuName = "DL/BoatWeaponTable", order = 0)]
    public class BoatWeaponTable : DLSO_CSV_BASE<BoatWeaponInfo>
    {
        private const string TAG = "WeaponTable";

        /// <summary>
        /// Sets the CSV name only while Inited is false, so the assignment happens once rather than
        /// on every enable.
        /// </summary>
        void OnEnable()
        {
            if ( Inited == false)
            {
                Inited = true;
                fileName = "fishCollider";
            }
        }

        public override void AfterRead()
        {
            // Loads the weapon asset list through the TotalAssetSO resource and refreshes it
            // before its Items are counted.
            BoatWeaponSOTarget weaponAsset = Resources.Load<TotalAssetSO>(nameof(TotalAssetSO)).GetAsset<BoatWeaponSOTarget>(nameof(BoatWeaponSOTarget));
            weaponAsset.RefreshLoad();
            int assetLen = weaponAsset.Items.Count;
            int tableLen = GetInfoLen();
            // A length mismatch only shows a dialog; the loop still runs and reuses asset entries
            // cyclically.
            if (tableLen != assetLen)
            {
                DisplayDialog("请检查", $"武器长度对不上 tableLen{tableLen} assetLen{assetLen} 目前 循环使用武器");
            }
            int cycleTime = Mathf.Min(assetLen, tableLen);
            cycleTime = tableLen;
            // Every table row is visited, and row i takes asset item i % assetLen. With 5 rows and
            // 3 items, rows 3 and 4 reuse items 0 and 1. An empty asset list makes the modulo
            // throw.
            for (int i = 0; i < cycleTime; i++)
            {
                BoatWeaponInfo info = GetInfoByIndex(i);
                int assetIndex = i % assetLen;
                BoatWeaponSOItem assetItem = weaponAsset.Items[assetIndex];
                info.boatweapon_ui_path = assetItem.model_ui_path;
                // The prefab setters discard their values, so these three assignments store
                // nothing; the getters load from the path fields set on the line before each.
                info.Boatweapon_UI = assetItem.Model_UI;
                info.weapon_3d_path = assetItem.weapon_path;
                info.Weapon_3D = assetItem.Weapon;
                info.boat_3d_path = assetItem.boat_path;
                info.Boat_3D = assetItem.Boat;
                // The key uses the 1-based asset index, so a row that cycles back to an asset item
                // shares that item's name key.
                info.nameI2Key = $"D_boat_name_{assetIndex + 1}";
                // Each row needs exactly maxLevel cost and growth entries, because level L reads
                // index L − 1 from both lists; a mismatch only raises a dialog.
                if (info.maxLevel != info.cost.Count || info.maxLevel != info.growUpParameter.Count)
                {
                    DisplayDialog("请检查", $"最大等级和数据长度对不上 maxLv{info.maxLevel} " +
                        $"cost.Count{info.cost.Count} " +
                        $"growUpP.Count{info.growUpParameter.Count}");
                }
            }
        }

        /// <summary>
        /// Looks up the row whose ID equals the saved BoatWeaponID.
        /// </summary>
        public BoatWeaponInfo GetCurInfo()
        {
            int level = playerData.BoatWeaponID.value;
            return GetInfoByID(level);
        }

        /// <summary>
        /// At the last ID this returns the current row instead of looking past the table.
        /// </summary>
        public BoatWeaponInfo GetNextInfo()
        {
            if (IsMaxID())
            {
                return GetCurInfo();
            }
            int level = playerData.BoatWeaponID.value + 1;
            return GetInfoByID(level);
        }
        /// <summary>
        /// Cost to upgrade from the saved level: level L reads cost[L − 1], so level 3 uses
        /// cost[2]. A level above maxLevel logs an error and costs zero.
        /// </summary>
        public DORLABEX.Math.HugeNum GetCost()
        {

            BoatWeaponInfo info = GetCurInfo();
            int lv = playerData.BoatWeaponLevel.value;
            if (lv > info.maxLevel)
            {
                TLog.Error(TAG, $"没有找到 消耗数据 lv:{lv}");
                return DORLABEX.Math.HugeNum.zero;
            }
            return info.cost[lv - 1];
        }

        /// <summary>
        /// True when saved gold covers GetCost; a level past maxLevel costs zero and so always
        /// passes.
        /// </summary>
        public bool CheckUpgradeAble()
        {
            DORLABEX.Math.HugeNum gold = GetCost();
            if (playerData.goldCount.value >= gold)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// The last weapon is reached when the saved ID equals the row count, for example ID 5 in a
        /// 5-row table; the check treats the row count as the highest ID.
        /// </summary>
        public bool IsMaxID()
        {
            int id = playerData.BoatWeaponID.value;
            int max_id = GetInfoLen();
            if (id == max_id)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// True only when the saved level equals the current row's maxLevel exactly.
        /// </summary>
        public bool IsMaxLevel()
        {
            int id = playerData.BoatWeaponID.value;
            BoatWeaponInfo info = GetInfoByID(id);
            if (playerData.BoatWeaponLevel.value == info.maxLevel)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Full means the last ID at its top level.
        /// </summary>
        public bool IsWeaponFull()
        {
            if (IsMaxID() && IsMaxLevel())
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Attack at the saved level via GetAtk, which gives zero for a level past the growth list.
        /// </summary>
        public DORLABEX.Math.HugeNum CalBaseAtk()
        {
            int lv = playerData.BoatWeaponLevel.value;
            int id = playerData.BoatWeaponID.value;
            return GetInfoByID(id).GetAtk(lv);
        }
        /// <summary>
        /// Previews attack after the next upgrade. At a row's top level the preview rolls over to
        /// level 1 of the next ID; otherwise it moves to the next level of the same ID. For
        /// example, ID 2 at maxLevel 10 gives ID 3 with dmg + growUpParameter[0], while ID 2 at
        /// level 4 gives dmg + growUpParameter[4]. A fully upgraded weapon logs an error and
        /// returns zero.
        /// </summary>
        public DORLABEX.Math.HugeNum CalNexBaseAtk()
        {
            if (IsWeaponFull())
            {
                TLog.Error(TAG, "已经满级了，不需要再升级");
                return DORLABEX.Math.HugeNum.zero;
            }
            int lv = playerData.BoatWeaponLevel.value;
            int id = playerData.BoatWeaponID.value;
            if (IsMaxLevel())
            {
                lv = 1;
                id++;
            }
            else
            {
                lv++;
            }
            // lv -1 就是下标
            BoatWeaponInfo nextWeapon = GetInfoByID(id);
            // This is the same sum as GetAtk, but without its bounds check.
            return nextWeapon.dmg + nextWeapon.growUpParameter[lv - 1];
        }

        /// <summary>
        /// 经验条信息
        /// </summary>
        public float GetFillAmount()
        {
            var info = GetCurInfo();
            var lv = playerData.BoatWeaponLevel.value;
            // Level divided by maxLevel, so level 3 of 10 gives 0.3; both operands are cast first
            // so the result isn't integer-divided to 0.
            return (float)lv / (float)info.maxLevel;
        }

        /// <summary>
        /// Width of one level step on the next row's bar, for example 0.1 when that row's maxLevel
        /// is 10.
        /// </summary>
        public float GetNextFillAmount()
        {
            var info = GetNextInfo();
            return 1f / (float)info.maxLevel;
        }

        /// <summary>
        /// 当前船舶可以装载数量
        /// </summary>
        /// <returns></returns>
        public DORLABEX.Math.HugeNum GetCurMaxWareHouse()
        {
            // Capacity is the current row's boatStuck entry for the saved level, or zero beyond
            // the list.
            BoatWeaponInfo weaponInfo = GetCurInfo();
            int lv = playerData.BoatWeaponLevel.value;
            return weaponInfo.GetWareHouse(lv);
        }

        /// <summary>
        /// 魚儲存和船上火力 仓库比例关系
        /// </summary>
        /// <returns></returns>
        public float CheckWareHouseRatio()
        {
            // Compares the fish aboard with that capacity through MathUtil.HugeRatio01.
            DORLABEX.Math.HugeNum maxWareHouse = GetCurMaxWareHouse();
            return MathUtil.HugeRatio01(playerData.Boat_Fish.value, maxWareHouse);
        }
    }
    /// <summary>
    /// One CSV row per weapon. The per-level lists cost, growUpParameter and boatStuck are indexed
    /// by level − 1. The path strings are filled in by BoatWeaponTable.AfterRead.
    /// </summary>
    [Serializable]
    public class BoatWeaponInfo
    {
        public int id;
        public string boatweapon_ui_path;
        /// <summary>
        /// 3d武器路径
        /// </summary>
        public string weapon_3d_path;
        /// <summary>
        /// 船舶 3d路径
        /// </summary>
        public string boat_3d_path;
        public string nameI2Key;
        /// <summary>
        /// 初始伤害
        /// </summary>
        public DORLABEX.Math.HugeNum dmg;
        /// <summary>
        /// 等级上限
        /// </summary>
        public int maxLevel;
        /// <summary>
        /// 成长参数伤害
        /// </summary>
        public List<DORLABEX.Math.HugeNum> growUpParameter;
        /// <summary>
        /// 射击距离
        /// </summary>
        public int range;
        /// <summary>
        /// 升级消耗
        /// </summary>
        public List<DORLABEX.Math.HugeNum> cost;
        /// <summary>
        /// 载鱼参数
        /// </summary>
        public List<DORLABEX.Math.HugeNum> boatStuck;
        /// <summary>
        /// 子弹与鱼碰撞比例
        /// </summary>
        public int[] fishColliderMod;
        public int[] qualityWeight;
        #region 运行时缓存
        /// <summary>
        /// The getter loads through CachedResources from boatweapon_ui_path on each read; the empty
        /// setter drops any assigned value.
        /// </summary>
        public GameObject Boatweapon_UI
        {
            get
            {
                return CachedResources.Load<GameObject>(boatweapon_ui_path);
            }
            set { }
        }
        /// <summary>
        /// Same pattern as Boatweapon_UI, using weapon_3d_path.
        /// </summary>
        public GameObject Weapon_3D
        {
            get
            {
                return CachedResources.Load<GameObject>(weapon_3d_path);
            }
            set { }
        }
        /// <summary>
        /// Same pattern as Boatweapon_UI, using boat_3d_path.
        /// </summary>
        public GameObject Boat_3D
        {
            get
            {
                return CachedResources.Load<GameObject>(boat_3d_path);
            }
            set { }
        }
        /// <summary>
        /// 实际射程
        /// </summary>
        public float Range {
            // Converts the stored integer range with MathUtil.PercentInt2Float on every read.
            get
            {
                return MathUtil.PercentInt2Float(range);
            }
        }
        #endregion
        #region DEBUG
        /// <summary>
        /// Toggled by the S button in DrawHugeNum to show or hide the exponent and significand
        /// fields.
        /// </summary>
        private bool HungeNumDetail = false;
        /// <summary>
        /// Inspector helper that shows a HugeNum and, when toggled, edits its exponent and
        /// significand as raw text; text that is not a number is ignored and the value kept.
        /// </summary>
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

        /// <summary>
        /// Attack for level lv is base dmg plus growUpParameter[lv − 1], so lv 4 adds entry 3. A
        /// level beyond the list returns zero, and lv must be at least 1.
        /// </summary>
        public HugeNum GetAtk(int lv)
        {
            if (lv <= growUpParameter.Count)
            {
                return dmg + growUpParameter[lv - 1];
            }
            return HugeNum.zero;
        }
        /// <summary>
        /// Fish capacity for level lv is boatStuck[lv − 1]; a level beyond the list gives zero.
        /// </summary>
        public HugeNum GetWareHouse(int lv)
        {
            if (lv <= boatStuck.Count)
            {
                return boatStuck[lv - 1];
            }
            return HugeNum.zero;
        }
    }
}
