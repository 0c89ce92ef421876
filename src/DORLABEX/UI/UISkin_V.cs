/*
 * Builds the skin list once, when the view loads. ViewDidLoad caches the system box, player data
 * and SkinTable, and destroys every existing child of the content container. It then loads the
 * item prefab from Resources and creates one UISkinItem per table entry, each started with a key
 * that counts from 1. Finally it hides the tip object.
 */
using DORLABEX.UnityExtensions;
using DL.UnityExtensions;
using DORLABEX.Util;
using DORLABEX.View;
using FishIdle;
using UnityEngine;

namespace DORLABEX.UI
{
    /// <summary>
    /// 皮肤界面的视图层
    /// </summary>
    [DisallowMultipleComponent]
    public class UISkin_V : ViewScriptBase
    {
        #region UI组件
        [SerializeField]
        protected RectTransform _refContent = null;
        public RectTransform refContent { get { return _refContent; } }
        [SerializeField]
        protected RectTransform _refTip = null;
        public RectTransform refTip { get { return _refTip; } }
        #endregion
        #region 字段
        private const string TAG = "UISkin_V";

        //皮肤式样表
        SkinTable table;
        //系统盒子
        SysBox sysBox;
        //玩家数据
        PlayerData playerData;

        /// <summary>
        /// The path is relative to a Resources folder. It is public, so an Inspector value replaces
        /// it, but it must be set before ViewDidLoad loads the prefab.
        /// </summary>
        public string itemPath = "DLGUI/UISkinItem_V";
        //皮肤模板（皮肤Prefab）
        GameObject skinItemPrefab;
        #endregion

        //视图初始化，清理游戏对象内的所有子物体，然后重新初始化
        //只创建Prefab
        //然后发现条目个数，创建同等数量的Prefab
        public override void ViewDidLoad()
        {
            base.ViewDidLoad();
            sysBox = DataManager.Instance._sysBox;
            playerData = sysBox.playerData;
            table = DataManager.Instance.GetTable<SkinTable>();
            //清理所有子物体
            refContent.DestroyChildren();
            //加载皮肤模板
            skinItemPrefab = Resources.Load<GameObject>(itemPath);
            //发现条目个数
            int num = table.GetInfoLen();
            // Worked example: if GetInfoLen returns 3, three items are created with keys 1, 2 and
            // 3, because entry 0 is skipped.
            for (int i = 0; i < num; i++)
            {
                //初始化，0号string缺省，从1开始
                int key = i + 1;

                // Each copy is parented under refContent, so it appears in the list the children
                // were just cleared from.
                GameObject gameObj = Instantiate(skinItemPrefab, refContent);
                gameObj.SetActive(true);

                UISkinItem item = gameObj.GetComponent<UISkinItem>();
                item.Init(key);

            }

            refTip.gameObject.SetActive(false);

        }
    }
}
