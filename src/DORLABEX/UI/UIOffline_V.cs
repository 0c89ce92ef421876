/*
 * Shows the offline-earnings popup and pays out the gold. ViewWillOpen takes the panel config and
 * the icon-fly manager from DataManager, computes the base reward and a doubled amount through
 * Refresh, and marks the config as open. ViewDidOpen wires the close button and the rewarded-video
 * callback, which ViewWillClose removes again. Both exits pay gold, play the fly animation and
 * close the view. The close button grants the base amount; the ad callback grants the doubled
 * amount only when the ad reports a reward.
 */
using DORLABEX.Advertisement;
using DORLABEX.Math;
using DORLABEX.MessageCenter;
using DORLABEX.Util;
using DORLABEX.View;
using FishIdle;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace DORLABEX.UI
{
    /// <summary>
    /// 离线收益的视图层
    /// </summary>
    [DisallowMultipleComponent]
    public class UIOffline_V : ViewScriptBase
    {
        #region UI组件
        [SerializeField]
        protected UIButtonProxy _refBT_Close = null;
        public UIButtonProxy refBT_Close { get { return _refBT_Close; } }
        [SerializeField]
        protected SimpleRewardVideoButton _refBT_GetReward = null;
        public SimpleRewardVideoButton refBT_GetReward { get { return _refBT_GetReward; } }
        [SerializeField]
        protected TextMeshProUGUI _refGoldNum = null;
        public TextMeshProUGUI refGoldNum { get { return _refGoldNum; } }
        [SerializeField]
        protected I2FormatText _refInfo = null;
        public I2FormatText refInfo { get { return _refInfo; } }
        [SerializeField]
        protected TextMeshProUGUI _refRewardLabel = null;
        public TextMeshProUGUI refRewardLabel { get { return _refRewardLabel; } }

        #endregion
        #region 字段
        private const string TAG = "UIOffline_V";

        /// <summary>
        /// 离线收益的金币数量
        /// </summary>
        HugeNum _offlineGoldCount;
        /// <summary>
        /// Twice the offline gold. It is shown on the ad button's label and paid only when the ad
        /// callback reports haveReward true.
        /// </summary>
        HugeNum _BeforeAdsCount;

        //面板参数
        FishIdle.PanelConf.UIOfflineConf _panelConfig;

        /// <summary>
        /// 图标飞行管理器
        /// </summary>
        AwardFlyMgr flyIconMgr;

        #endregion

        public override void ViewWillOpen()
        {
            // The config must be fetched before Refresh and before the IsOpenView assignment,
            // since both read it. IsOpenView stays true until ViewDidClose clears it.
            _panelConfig = DataManager.Instance.panelConf.m_UIOfflineConfig;
            flyIconMgr = DataManager.Instance._sysBox.flyIconMgr;
            Refresh();
            _panelConfig.IsOpenView = true;
        }
        public override void ViewDidOpen()
        {
            refBT_Close.button.onClick.AddListener(OnCloseBtnClick);
            //广告逻辑回调
            refBT_GetReward.onRewardVideoClosed.Add(AdsCallBack);
        }
        public override void ViewWillClose()
        {
            refBT_Close.button.onClick.RemoveListener(OnCloseBtnClick);
            refBT_GetReward.onRewardVideoClosed.Remove(AdsCallBack);
        }
        public override void ViewDidClose()
        {
            _panelConfig.IsOpenView = false;
        }

        /// <summary>
        /// 刷新UI
        /// </summary>
        void Refresh()
        {
            _offlineGoldCount = _panelConfig.GetOfflineReward();
            // Worked example: if GetOfflineReward returns 500, the gold text shows 500 and the ad
            // label shows the gold icon followed by 1000.
            _BeforeAdsCount = _offlineGoldCount * 2;
            refGoldNum.text = _offlineGoldCount.ToString();
            // The offline time label is passed as the only argument to the localized format text.
            refInfo.TextFormate(new string[] { _panelConfig.OfflineTimeLabel });
            refRewardLabel.text = BrivaRioController.goldIcon + _BeforeAdsCount.ToString();
        }

        /// <summary>
        /// 点击关闭按钮的回调
        /// </summary>
        void OnCloseBtnClick()
        {
            GetReward(_offlineGoldCount);
            Close();
        }

        /// <summary>
        /// 领取奖励
        /// </summary>
        void GetReward(HugeNum count, bool isDouble = false)
        {
            // The gold is added to the player's data first, then icons fly from this panel's
            // transform: 20 when isDouble is set, otherwise 10.
            DataManager.Instance.playerData.goldCount.Add(count);
            flyIconMgr.AwardFlyFunc(AwardType.Gold, transform, isDouble ? 20 : 10);
        }
        /// <summary>
        /// 获得广告回调
        /// </summary>
        void AdsCallBack(bool haveReward, ArgShowAd argShowAd, ArgLoadAd argLoadAd)
        {
            ExtentionFun.CLog("广告播放结束" + haveReward.ToString());
            HugeNum reward = _offlineGoldCount;
            // When haveReward is false, the base offline gold is still granted and the panel still
            // closes. Because isDouble is passed as true here in both cases, 20 icons fly even
            // when only the base amount is paid.
            if (haveReward)
                reward = _BeforeAdsCount;
            GetReward(reward, true);
            Close();
        }
    }
}
