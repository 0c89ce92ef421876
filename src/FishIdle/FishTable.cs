/*
 * Holds fish rows from the "fish" CSV and, after reading, attaches model paths from the
 * UI_3D_Asset_Fish asset to each row. Row i takes asset entry i % assetLen, so when there are
 * fewer asset entries than rows, the entries are reused in order. Each row's fishID is then parsed
 * from the numeric suffix of its 3D model path. The FishInfo prefab properties load lazily from
 * the stored paths.
 */
using DL.Cache;
using DL.Id;
using DORLABEX.Logging;
using DORLABEX.Math;
using DL.RefactorUI;
using DORLABEX.Util;
using UnityEngine;
namespace FishIdle
{
    [CreateAssetMenu(fileName = "FishTable", menuName = "DL/Fish", order = 0)]
    public class FishTable : DLSO_CSV_BASE<FishInfo>
    {
        void OnEnable()
        {
            if (Inited == false)
            {
                Inited = true;
                fileName = "fish";
            }
        }

        public override void AfterRead()
        {
            // The base post-read work runs first, then resources are attached to the rows it
            // produced.
            base.AfterRead();
            RefreshRes();
        }

        private void RefreshRes()
        {
            UI_3D_Asset fishAsset = Resources.Load<TotalAssetSO>("TotalAssetSO").GetAsset<UI_3D_Asset>("UI_3D_Asset_Fish");
            // Refreshed before counting so that assetLen reflects the current entries; a count of
            // zero makes the modulo below throw.
            fishAsset.RefreshLoad();
            int assetLen = fishAsset.GetInfoLen();

            for (int i = 0; i < this.infos.Length; i++)
            {
                try
                {
                    UI_3D_Info fishInfo = fishAsset.GetInfoByIndex(i % assetLen);
                    FishInfo info = this.infos[i];
                    // Only the paths are stored; the prefab setters discard values, so the getters
                    // load from these paths.
                    info.model_3d_path = fishInfo.perfab_3d_path;
                    info.model_ui_path = fishInfo.perfab_ui_path;
                    info.Model_3D = fishInfo.Perfab_3D;
                    info.Model_UI = fishInfo.Perfab_UI;
                    // 从路径中获取鱼的id
                    string[] pathArr = info.model_3d_path.Split('_');
                    // The ID is the text after the last underscore with leading zeros trimmed, so
                    // a path ending in _012 gives 12. A suffix of only zeros, or one with
                    // non-digits, makes int.Parse throw.
                    string idStr = pathArr[pathArr.Length-1].TrimStart(new char[] { '0' });
                    info.fishID = int.Parse(idStr);
                }
                catch ( System.Exception e)
                {
                    // Any failure is written to the console and rethrown, so reading stops at the
                    // bad row.
                    System.Console.WriteLine(e);
                    throw;
                }
            }
        }
    }

    [System.Serializable]
    public class FishInfo
    {
        public int level;
        /// <summary>
        /// UI模型
        /// </summary>
        public string model_ui_path;
        /// <summary>
        /// 3D模型
        /// </summary>
        public string model_3d_path;
        /// <summary>
        /// 鱼的 id
        /// </summary>
        public int fishID;
        /// <summary>
        /// 鱼的 类型
        /// </summary>
        public int type;
        /// <summary>
        /// 每秒产量
        /// </summary>
        public DORLABEX.Math.HugeNum produce;
        /// <summary>
        /// 生命值
        /// </summary>
        public DORLABEX.Math.HugeNum blood;
        /// <summary>
        /// 击杀经验
        /// </summary>
        public int exp;

        #region 运行时缓存
        public GameObject Model_3D
        {
            get
            {
                // Loads through CachedResources from model_3d_path on each read; the empty setter
                // drops any assigned value.
                return CachedResources.Load<GameObject>(model_3d_path);
            }
            set { }
        }
        public GameObject Model_UI
        {
            get
            {
                return CachedResources.Load<GameObject>(model_ui_path);
            }
            set { }
        }
        #endregion
        #region DEBUG
        /// <summary>
        /// Shows or hides the exponent and significand editors in DrawHugeNum.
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
