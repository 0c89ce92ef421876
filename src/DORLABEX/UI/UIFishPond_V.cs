/*
 * Shows a pond-upgrade popup. On open it reads the upgrade reward and the current and next model,
 * meat count and level from FishPondTable, fills the text fields, and places one copy of each
 * model under its anchor. The close button, or the end of the reward video, runs CMD_POND_Upgrade
 * when the table allows an upgrade, then plays a gem fly effect. Listeners are added in
 * ViewDidOpen and removed in ViewWillClose, so each open registers them once.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using FishIdle;
using TMPro;
using UnityEngine;
using DORLABEX.UnityExtensions;
using DL.UnityExtensions;
using DORLABEX.Advertisement;
using DORLABEX.EventDispacher;
using DORLABEX.Math;
using DORLABEX.View;
using Object = UnityEngine.Object;

//reset by ResetMono_ByTool
namespace DORLABEX.UI
{
    [DisallowMultipleComponent]
    public partial class UIFishPond_V : ViewScriptBase
    {
        const string TAG = "UIFishPond";



        #region SerializeField/property refBT_Close
        [SerializeField] protected UIButtonProxy _refBT_Close;

        public UIButtonProxy refBT_Close { get { return _refBT_Close; } } 
        #endregion

        #region SerializeField/property refBT_Grade
        [SerializeField] protected SimpleRewardVideoButton _refBT_Grade;

        public  SimpleRewardVideoButton  refBT_Grade { get { return _refBT_Grade; } } 
        #endregion

        #region SerializeField/property refDoubleRewardNum
        [SerializeField] protected TextMeshProUGUI _refDoubleRewardNum;

        public  TextMeshProUGUI  refDoubleRewardNum { get { return _refDoubleRewardNum; } } 
        #endregion

        #region SerializeField/property refFishpoint_1
        [SerializeField] protected RectTransform _refFishpoint_1;

        public  RectTransform  refFishpoint_1 { get { return _refFishpoint_1; } } 
        #endregion

        #region SerializeField/property refFishpoint_2
        [SerializeField] protected RectTransform _refFishpoint_2;

        public  RectTransform  refFishpoint_2 { get { return _refFishpoint_2; } } 
        #endregion

        #region SerializeField/property refLv_L
        [SerializeField] protected TextMeshProUGUI _refLv_L;

        public  TextMeshProUGUI  refLv_L { get { return _refLv_L; } } 
        #endregion

        #region SerializeField/property refLv_R
        [SerializeField] protected TextMeshProUGUI _refLv_R;

        public  TextMeshProUGUI  refLv_R { get { return _refLv_R; } } 
        #endregion

        #region SerializeField/property refMeatNum_1
        [SerializeField] protected TextMeshProUGUI _refMeatNum_1;

        public  TextMeshProUGUI  refMeatNum_1 { get { return _refMeatNum_1; } } 
        #endregion

        #region SerializeField/property refMeatNum_2
        [SerializeField] protected TextMeshProUGUI _refMeatNum_2;

        public  TextMeshProUGUI  refMeatNum_2 { get { return _refMeatNum_2; } } 
        #endregion

        #region SerializeField/property refRewardNum
        [SerializeField] protected TextMeshProUGUI _refRewardNum;

        public  TextMeshProUGUI  refRewardNum { get { return _refRewardNum; } } 
        #endregion

        /// <summary>
        /// A new SysBox is built in ViewDidLoad, and _table is read from it once. Every later
        /// handler uses _table, so ViewDidLoad must run before ViewWillOpen.
        /// </summary>
        SysBox sysBox;
        FishPondTable _table;
        public UILayOutFixTool layOutFixTool;
        public override void ViewDidLoad()
        {
            //引用初始化
            sysBox = new SysBox();
            _table = sysBox.totalCsvTablesSo.GetTable<FishPondTable>();
            layOutFixTool = gameObject.GetOrAddComponent<UILayOutFixTool>();
        }

        public override void ViewWillOpen()
        {
            //UI状态初始化
            int reward = _table.GetUpgradeReward();
            // The plain label shows the table reward and the doubled label shows twice that. For a
            // reward of 5 they read "x5" and the sprite followed by "x10".
            refRewardNum.text = $"x{reward}";
            refDoubleRewardNum.text = $"<sprite name=\"1f60b\">x{2 * reward}";

            // Clearing both anchors before instantiating keeps repeated opens from stacking model
            // copies.
            ExtentionFun.ClearAllChild(refFishpoint_1);
            ExtentionFun.ClearAllChild(refFishpoint_2);

            // 1: 当前 2:下一个
            _table.GetUpgradeInfos(out var mode, out var num, out var lv);

            refLv_L.text = $"LV.{lv[0]}";
            refLv_R.text = $"LV.{lv[1]}";

            // Each copy is parented to its anchor and then set to local zero, so it sits exactly
            // on the anchor.
            var go1 = Instantiate(mode[0], refFishpoint_1);
            var go2 = Instantiate(mode[1], refFishpoint_2);

            go1.transform.localPosition = Vector3.zero;
            go2.transform.localPosition = Vector3.zero;


            go1.ChangeLayer("UI3D");
            go2.ChangeLayer("UI3D");
            // Recentring runs after the layer change, once the copies are placed, and only their
            // direct children are adjusted.
            FixtPos(go1);
            FixtPos(go2);

            refMeatNum_1.text = "x"+num[0].ToString();
            refMeatNum_2.text = "x"+num[1].ToString();


            // The layout refresh runs last, after all texts and models are in place.
            layOutFixTool.RefreshLayout();
        }

        /// <summary>
        /// Sets x and z of each direct child's local position to zero and keeps y, so a child at
        /// (3, 2, 1) ends at (0, 2, 0). Deeper descendants are not touched.
        /// </summary>
        private void FixtPos(GameObject go)
        {
            int child = go.transform.childCount;
            for (var i = 0; i < child; i++)
            {
                var tran = go.transform.GetChild(i);
                var localPos = tran.localPosition;
                localPos.x = 0f;
                localPos.z = 0f;
                tran.localPosition = localPos;
            }
        }

        public override void ViewDidOpen()
        {
            //事件监听
            refBT_Close.onClick.Add(OnCloseBtnClick, 999);
            _refBT_Grade.GetComponent<SimpleRewardVideoButton>().onRewardVideoClosed.Add(AdsCallBack);
        }


        public override void ViewWillClose()
        {
            //事件取消监听

            refBT_Close.onClick.Remove(OnCloseBtnClick);
            _refBT_Grade.GetComponent<SimpleRewardVideoButton>().onRewardVideoClosed.Remove(AdsCallBack);
        }

        /// <summary>
        /// Runs when the reward video closes. A completed view (reward true) upgrades with the
        /// double flag and flies 20 gems; otherwise it upgrades plain and flies 10. If CheckUpgrade
        /// fails, no upgrade or fly happens, but Close still runs in every case.
        /// </summary>
        private void AdsCallBack(bool reward, ArgShowAd argShowAd, ArgLoadAd argLoadAd)
        {
            if (reward)
            {
                if (_table.CheckUpgrade())
                {
                    new CMD_POND_Upgrade(_table.GetUpgradeReward(), true).Execute();
                    GetReward(true);
                }
            }
            else
            {
                if (_table.CheckUpgrade())
                {
                    new CMD_POND_Upgrade(_table.GetUpgradeReward(), false).Execute();
                    GetReward(false);
                }
            }

            Close(null, true);
        }

        /// <summary>
        /// Upgrades without the double flag when CheckUpgrade allows it. This handler does not call
        /// Close itself.
        /// </summary>
        private void OnCloseBtnClick()
        {
            if (_table.CheckUpgrade())
            {
                new CMD_POND_Upgrade(_table.GetUpgradeReward(), false).Execute();
                GetReward(false);
            }
        }

        private void GetReward(bool isDouble = false)
        {
            // isDouble chooses 20 gem icons instead of 10, flown from this view's transform.
            sysBox.flyIconMgr.AwardFlyFunc(AwardType.Gem, transform, isDouble ? 20 : 10, true);
        }
    }
}
