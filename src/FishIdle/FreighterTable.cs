/*
 * Builds and queries the freighter upgrade table. Read turns the CSV rows of FreighterInfo into
 * FreighterInfo_Stage entries, one for each run of consecutive rows that share a carId. It also
 * attaches model paths and a name key taken from the UI_3D_Asset_Freighter asset. At runtime the
 * current stage and level come from playerData.FreighterStage and playerData.FreighterLevel. Each
 * query resolves the stage through GetInfoByLv and then picks from its _levels list. The fullness
 * checks feed GetBarValue and GetNextWareHouse, and GetCurInfo_level feeds the cost and capacity
 * getters and EnoughGold.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using DL;
using DL.Cache;
using DORLABEX.Math;
using Sirenix.OdinInspector;
using Sirenix.Utilities;
using TMPro;

namespace FishIdle
{
    [CreateAssetMenu(fileName = "FreighterTable",menuName = "DL/Freighter",order = 0)]
    public class FreighterTable: DLSO_CSV_BASE<FreighterInfo_Stage>
    {
        /// <summary>
        /// Sets the CSV file name to "boat" the first time. Once Inited is true, later enables
        /// leave fileName as it is.
        /// </summary>
        private void OnEnable()
        {
            if (!Inited && !Inited)
            {
                Inited = true;
                fileName ="boat";
            }
        }
        
        [Button("读表",ButtonSizes.Gigantic)]
        public override void Read()
        {
            // Every row is a FreighterInfo, which is also a FreighterInfo_Level, so it goes
            // straight into a stage's level list.
            var infosStyle = ReadCSVBase<FreighterInfo>();
            var levelsByStage = new Dictionary<int, List<FreighterInfo_Level>>();
            // Stage numbering starts at 1 with lastCarId 1, so the first row must have carId 1.
            // Otherwise the counter jumps to 2 at once, stage 1 never exists, and the lookup
            // levelsByStage[1] in the second loop throws.
            int stage = 1;
            int lastCarId = 1;
            for (int i = 0; i < infosStyle.Length; i++)
            {
                FreighterInfo info = infosStyle[i];
                // A new stage starts on each change of carId between neighbouring rows, not on
                // each distinct carId: carIds 1,1,2,2,1 give stages 1,1,2,2,3. Row order inside a
                // run becomes level order.
                if (lastCarId != info.carId)
                {
                    stage++;
                    lastCarId = info.carId;
                }

                if (!levelsByStage.TryGetValue(stage, out var levels))
                {
                    levels = levelsByStage[stage] = new List<FreighterInfo_Level>();
                }
                levels.Add(info);
            }

            // Stages are numbered densely from 1, so array slot i holds stage i + 1.
            infos = new FreighterInfo_Stage[levelsByStage.Count];
            var assetTable = Resources.Load<UI_3D_Asset>("SOAssets/UI_3D_Asset_Freighter");
            // RefreshLoad runs before any GetInfoByID_Cir lookup below.
            assetTable.RefreshLoad();
            for (int i = 0; i < levelsByStage.Count; i++)
            {
                int id = i + 1;
                var info_Stage = infos[i] = new FreighterInfo_Stage();
                var assetInfo = assetTable.GetInfoByID_Cir(id);
                info_Stage.model_3d_path = assetInfo.perfab_3d_path;
                info_Stage.model_ui_path = assetInfo.perfab_ui_path;
                info_Stage.Model_3D = assetInfo.Perfab_3D;
                info_Stage.Model_UI = assetInfo.Perfab_UI;

                // Both id and carId are set to the stage number, not to a carId read from the CSV.
                info_Stage.id = info_Stage.carId = id;
                // The name key wraps around the asset table length: with 5 asset entries, stage 7
                // gives (6 % 5) + 1 = 2, so D_ship_name_2.
                info_Stage.name_key = $"D_ship_name_{(id - 1) % assetTable.GetInfoLen() + 1}";
                info_Stage._levels = levelsByStage[id];
            }
        }

        #region 运行时
        private int Stage
        {
            get => playerData.FreighterStage.value;
        }
        private int Level
        {
            get => playerData.FreighterLevel.value;
        }

        #region 条件判断
        /// <summary>
        /// 船是否升级满了
        /// </summary>
        /// <returns></returns>
        public bool IsFullStageLevel()
        {
            // True only on the last stage and that stage's last level; GetNextWareHouse returns
            // zero in that case.
            return IsFullLevel() && IsFullStage();
        }
        /// <summary>
        /// 船是否达最大级
        /// </summary>
        /// <returns></returns>
        public bool IsFullStage()
        {
            var curStage = playerData.FreighterStage.value;
            var stageLen = GetInfoLen();
            // Compares against the number of stages that Read built.
            return curStage >= stageLen;
        }
        /// <summary>
        /// 船是否升级满了
        /// </summary>
        /// <returns></returns>
        public bool IsFullLevel()
        {
            var curStage = playerData.FreighterStage.value;
            var curLv = playerData.FreighterLevel.value;
            var info = GetInfoByLv(curStage);
            // A level at or above the current stage's level count counts as full, so a saved level
            // above the count is full too.
            return curLv >= info._levels.Count;
        }
        #endregion
        /// <summary>
        ///获取当前等级Info
        /// </summary>
        /// <returns></returns>
        public FreighterInfo_Stage GetCurInfo()
        {
            var curStage = playerData.FreighterStage.value;
            return GetInfoByLv(curStage);
        }

        public GameObject GetCurModel_UI()
        {
            var freighterInfo = GetCurInfo();
            var model = freighterInfo.Model_UI;
            return model;
        }
        /// <summary>
        /// 升级进度条
        /// </summary>
        /// <returns></returns>
        public float GetBarValue()
        {
            if (IsFullLevel())
            {
                return 1;
            }
            var info_Stage = GetInfoByLv(Stage);
            // Progress is level over level count: level 3 of 10 gives 0.3. The full check above
            // returns 1 first, so the last level always shows a full bar.
            return Mathf.Clamp01(1f*Level/info_Stage._levels.Count);
        }
        
        /// <summary>
        /// Capacity of the current level. When GetCurInfo_level finds no row it has already shown a
        /// dialog, and this returns zero.
        /// </summary>
        public HugeNum GetCurWareHouse()
        {
            var info_level = GetCurInfo_level();
            if (info_level!=null)
            {
                return info_level.capacity;
            }

            return HugeNum.zero;
        }

        /// <summary>
        /// Cost of the current level, or zero after the same missing-row dialog.
        /// </summary>
        public HugeNum GetCurCost()
        {
            var info_level = GetCurInfo_level();
            if (info_level!=null)
            {
                return info_level.cost;
            }

            return HugeNum.zero;
        }
        public HugeNum GetNextWareHouse()
        {
            if (IsFullStageLevel())
            {
                return HugeNum.zero;
            }
            // Past the last level of a stage that is not the final one, the next level is level 1
            // of the next stage. At stage 2, level 5 of 5, the result is the capacity of stage 3's
            // first row. Otherwise the level rises by one within the stage.
            int stage = Stage;
            int lv = Level;
            //升一级
            if (IsFullLevel())
            {
                stage++;
                lv = 1;
            }
            else
            {
                lv++;
            }
            return GetInfoByLv(stage)._levels[lv - 1].capacity;
        }

        public FreighterInfo_Level GetCurInfo_level()
        {
            FreighterInfo_Stage curInfo = GetCurInfo();
            // Level is 1-based. Level 0 or a level above Count shows a dialog and returns null.
            if (Level >= 1 && curInfo._levels.Count >= Level)
            {
                return curInfo._levels[Level - 1];
            }
            else
            {
                DisplayDialog("错误",$"{nameof(FreighterTable)}没有找到数据 stage{Stage} level{Level.ToString()} info._levels.Count{curInfo._levels.Count.ToString()}","ok");
                return null;
            }
        }

        /// <summary>
        /// Subtracts the current level's cost from gold and checks the sign of the difference. If
        /// no level row is found, the cost is zero.
        /// </summary>
        public bool EnoughGold()
        {
            var cost = GetCurCost();
            var diff = playerData.goldCount.value - cost;
            return diff.IsPositive();
        }
        #endregion
    }
    
    #region 船+级
    /// <summary>
    /// One ship stage: its ordered level rows plus asset paths. Both id and carId hold the stage
    /// number assigned in Read.
    /// </summary>
    [Serializable]
    public class FreighterInfo_Stage
    {
        public int id;
        public string name_key;
        public int carId;
        
        public string model_ui_path;
        public string model_3d_path;
        public List<FreighterInfo_Level> _levels;
        #region Asset动态属性

        private string index => ((carId-1) % 10 + 1).ToString("D2");
        /// <summary>
        /// Each read loads the model through CachedResources by the stored path.
        /// </summary>
        public GameObject Model_3D
        {
            get => CachedResources.Load<GameObject>(model_3d_path);
            set
            {
            }
        }
        public GameObject Model_UI
        {
            get => CachedResources.Load<GameObject>(model_ui_path);
            set
            {
            }
        }
        #endregion
    }
    /// <summary>
    /// One upgrade level of a stage, with its warehouse capacity and cost.
    /// </summary>
    [Serializable]
    public class FreighterInfo_Level
    {
        public HugeNum capacity;
        public HugeNum cost;
        /// <summary>
        /// Shared by every DrawHugeNum call on this instance, so the S button opens or closes the
        /// detail fields of all its HugeNum editors together.
        /// </summary>
        private bool HungeNumDetail;
        /// <summary>
        /// Editor drawer that shows a HugeNum and, once toggled, lets the exponent and significand
        /// be edited directly. Non-numeric input is ignored and the value kept.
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

            return value;
        }
    }

    /// <summary>
    /// A raw CSV row: the level data plus the carId that Read groups on.
    /// </summary>
    [Serializable]
    public class FreighterInfo: FreighterInfo_Level
    {
        public int id;
        public int carId;
    }
   

    #endregion
   
}
