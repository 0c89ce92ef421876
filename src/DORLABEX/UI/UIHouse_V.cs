/*
 * Drives a panel with two reward-video buttons that extend timed ad buffs and grant gems, plus a
 * slider for choosing how many fish to buy. ViewWillOpen caches the system box, player data and ad
 * buff manager, then RefreshUI fills the buff timers and resets the purchase slider. ViewDidOpen
 * subscribes to button, slider, gold and fish-count events, and ViewWillClose removes them again.
 * Slider changes recompute the count and gold cost from the fish pond table and enable the buy
 * button only when the table allows the purchase. The buy click sends those cached values in a
 * command.
 */
using System.Collections.Generic;
using DG.Tweening;
using DORLABEX;
using DORLABEX.Advertisement;
using DORLABEX.EventDispacher;
using DORLABEX.Logging;
using DORLABEX.Math;
using DORLABEX.UnityExtensions;
using DL.UnityExtensions;
using DORLABEX.Util;
using DORLABEX.View;
using FishIdle;
using FishIdle.Game;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

#pragma warning disable CS0108
#pragma warning disable CS0109

namespace DORLABEX.UI
{
    [DisallowMultipleComponent]
    public class UIHouse_V : ViewScriptBase
    {
        /// <summary>
        /// Serialized scene references, each exposed read-only through the matching public ref
        /// property below.
        /// </summary>
        [SerializeField] protected I2Label _refActive_1;
        [SerializeField] protected I2Label _refActive_2;
        [SerializeField] protected UIButtonProxy _refBT_Buy;
        [SerializeField] protected SimpleRewardVideoButton _refBT_Free_1;
        [SerializeField] protected SimpleRewardVideoButton _refBT_Free_2;
        [SerializeField] protected TextMeshProUGUI _refBtnNum_1;
        [SerializeField] protected TextMeshProUGUI _refBtnNum_2;
        [SerializeField] protected TextMeshProUGUI _refCost_3;
        [SerializeField] protected UnityEngine.UI.Slider _refFishSlider;
        [SerializeField] protected I2Label _refInActive_1;
        [SerializeField] protected TimerLabelTargetI2Format _refTime_1;
        [SerializeField] protected TimerLabelTargetI2Format _refTime_2;
        [SerializeField] protected I2FormatText _refTxt_buyFishCount;

        public I2Label refActive_1 => _refActive_1;

        public I2Label refActive_2 => _refActive_2;

        public UIButtonProxy refBT_Buy => _refBT_Buy;

        public SimpleRewardVideoButton refBT_Free_1 => _refBT_Free_1;

        public SimpleRewardVideoButton refBT_Free_2 => _refBT_Free_2;

        public TextMeshProUGUI refBtnNum_1 => _refBtnNum_1;

        public TextMeshProUGUI refBtnNum_2 => _refBtnNum_2;

        public TextMeshProUGUI refCost_3 => _refCost_3;

        public UnityEngine.UI.Slider refFishSlider => _refFishSlider;

        public I2Label refInActive_1 => _refInActive_1;

        public TimerLabelTargetI2Format refTime_1 => _refTime_1;

        public TimerLabelTargetI2Format refTime_2 => _refTime_2;

        public I2FormatText refTxt_buyFishCount => _refTxt_buyFishCount;

        private const string TAG = "UIHouse_V";

        /// <summary>
        /// Cached in ViewWillOpen; ViewDidOpen and every handler rely on these being set first.
        /// </summary>
        private SysBox sysBox;
        
        private PlayerData playerData;

        private AdBuffManager _adBuffManager;
        public UILayOutFixTool layOutFixTool;

        /// <summary>
        /// Fish count and gold cost as last computed by OnSliderValueChanged; OnBuyFishClick sends
        /// exactly these cached values.
        /// </summary>
        private int count;
        private HugeNum cost;
        public override void ViewWillOpen() {
            // The layout helper must exist before RefreshUI, which calls RefreshLayout on it as
            // its last step.
            layOutFixTool = gameObject.GetOrAddComponent<UILayOutFixTool>();
            sysBox = DataManager.Instance._sysBox;
            playerData = sysBox.playerData;
            _adBuffManager = sysBox.adBuffManager;
            RefreshUI();
        }

        public override void ViewDidOpen() {
            _refBT_Free_1.onRewardVideoClosed.Add(OnRewardCallBack_1);
            _refBT_Free_2.onRewardVideoClosed.Add(OnRewardCallBack_2);
            refBT_Buy.onClick.Add(OnBuyFishClick);

            refFishSlider.onValueChanged.AddListener(OnSliderValueChanged);
            // Any gold change reruns RefreshUI in full, including InitBuyFish, so the slider
            // returns to its default position after each gold change.
            playerData.goldCount.OnValueChangedTrigger.Add(RefreshUI);

            GameLoop.onFishNumChange.Add(OnFishNumChanged);
        }

        /// <summary>
        /// Removes exactly the handlers added in ViewDidOpen, so a closed view stops receiving
        /// button, slider, gold and fish-count callbacks.
        /// </summary>
        public override void ViewWillClose() {
            _refBT_Free_1.onRewardVideoClosed.Remove(OnRewardCallBack_1);
            _refBT_Free_2.onRewardVideoClosed.Remove(OnRewardCallBack_2);
            refBT_Buy.onClick.Remove(OnBuyFishClick);
            refFishSlider.onValueChanged.RemoveListener(OnSliderValueChanged);
            
            playerData.goldCount.OnValueChangedTrigger.Remove(RefreshUI);

            GameLoop.onFishNumChange.Remove(OnFishNumChanged);
        }

        /// <summary>
        /// Timer labels and the slider are updated first, and layout runs last so it measures the
        /// final texts.
        /// </summary>
        private void RefreshUI() {
            RefreshExpInfo();
            RefreshCDInfo();
            InitBuyFish();
            layOutFixTool.RefreshLayout();
        }

        private void RefreshExpInfo() {
            // The experience buff value from the ad buff manager feeds the countdown label; the
            // button number shows the configured doubleExp amount.
            float ssExp = _adBuffManager.GetBuff(CDTimerType.AD_EXP);
            refTime_1.SetTime(ssExp);
            refBtnNum_1.text = $"+{DataManager.Instance.GetGeneral().doubleExp}";
        }

        /// <summary>
        /// arg1 tells whether the reward was earned; otherwise nothing happens. On success it adds
        /// 600 to the experience buff and plays a flying gem animation from the button. It then
        /// adds doubleExp gems, passing false, calls Board on the gem value after 0.3 s, and
        /// refreshes the timer label.
        /// </summary>
        private void OnRewardCallBack_1(bool arg1, ArgShowAd arg2, ArgLoadAd arg3) {
            if (arg1) {
                _adBuffManager.AddBuff(CDTimerType.AD_EXP, 10 * 60f);//600f
                sysBox.flyIconMgr.AwardFlyFunc(AwardType.Gem, refBT_Free_1.transform, 10, true);
                playerData.Gem.Add(DataManager.Instance.GetGeneral().doubleExp, false);
                DOVirtual.DelayedCall(0.3f, () => {
                    DataManager.Instance.playerData.Gem.Board();
                });
                RefreshExpInfo();
            }
        }

        private void RefreshCDInfo() {
            float fish = _adBuffManager.GetBuff(CDTimerType.AD_FISH_CD);
            refTime_2.SetTime(fish);
            refBtnNum_2.text = $"+{DataManager.Instance.GetGeneral().rainAdGem}";
        }

        /// <summary>
        /// Same flow as OnRewardCallBack_1, but for the fish cooldown buff and the rainAdGem
        /// amount.
        /// </summary>
        private void OnRewardCallBack_2(bool arg1, ArgShowAd arg2, ArgLoadAd arg3) {
            if (arg1) {
                _adBuffManager.AddBuff(CDTimerType.AD_FISH_CD, 10 * 60f);//600f
                sysBox.flyIconMgr.AwardFlyFunc(AwardType.Gem, refBT_Free_2.transform, 10, true);
                playerData.Gem.Add(DataManager.Instance.GetGeneral().rainAdGem, false);
                DOVirtual.DelayedCall(0.3f, () => {
                    DataManager.Instance.playerData.Gem.Board();
                });
                RefreshCDInfo();
            }
        }
        
        /// <summary>
        /// RefreshBuyFish is used here instead of InitBuyFish, so the player's slider position is
        /// kept where the new range allows it.
        /// </summary>
        private void OnFishNumChanged(int arg1, int arg2) {
            RefreshBuyFish();
        }
        /// <summary>
        /// Read live from the game loop on every access, never cached.
        /// </summary>
        private int shortFishCount => GameLoop.Instance.buyableFishNum;

        /// <summary>
        /// Rebuilds the slider range and default position from the buyable count. 0 gives range
        /// 0..0 at 0, 1 gives 1..1 at 1, and 2 gives 1..2 at 1. Larger counts give 1..n at half,
        /// rounded down; for example, 7 gives 1..7 at 3.
        /// </summary>
        [ContextMenu("InitBuyFish")]
        private void InitBuyFish() {
            int _shortFish = shortFishCount;
            count = 0;

            // A negative count is only logged; the slider keeps its old range and value.
            if (0 > _shortFish) {
                TLog.Error(TAG, $"shortFish {_shortFish}");
                count = 0;
            } else if (_shortFish == 0) {
                refFishSlider.minValue = 0;
                refFishSlider.maxValue = 0;
                count = 0;
                refFishSlider.value = count;
            } else if (1 == _shortFish) {
                refFishSlider.minValue = 1;
                refFishSlider.maxValue = 1;
                refFishSlider.value = count = 1;
            } else if (2 == _shortFish) {
                refFishSlider.minValue = 1;
                refFishSlider.maxValue = 2;
                refFishSlider.value = count = 1;
            } else {
                refFishSlider.minValue = 1;
                refFishSlider.maxValue = _shortFish;
                refFishSlider.value = count = Mathf.FloorToInt(_shortFish * 0.5f);
            }

            // Called directly because the listener is not attached yet during ViewWillOpen, and
            // setting an unchanged value raises no event.
            OnSliderValueChanged(refFishSlider.value);
        }
        
        [ContextMenu("RefreshBuyFish")]
        private void RefreshBuyFish() {
            int _shortFish = shortFishCount;
            // Starts from the current slider position. For counts of 3 or more only the range
            // changes, and the Slider clamps its value into it; for example, 8 with a new count of
            // 5 becomes 5.
            count = (int)refFishSlider.value;

            if (_shortFish < 0) {
                TLog.Error(TAG, $"shortFish {_shortFish}");
                count = 0;
            } else if (_shortFish == 0) {
                refFishSlider.minValue = 0;
                refFishSlider.maxValue = 0;
                count = 0;
                refFishSlider.value = count;
            } else if (1 == _shortFish) {
                refFishSlider.minValue = 1;
                refFishSlider.maxValue = 1;
                refFishSlider.value = count = 1;
            } else if (2 == _shortFish) {
                refFishSlider.minValue = 1;
                refFishSlider.maxValue = 2;
                refFishSlider.value = count = 1;
            } else {
                refFishSlider.minValue = 1;
                refFishSlider.maxValue = _shortFish;
            }
            
            OnSliderValueChanged(refFishSlider.value);
        }

        /// <summary>
        /// 购买小怪
        /// </summary>
        private void OnBuyFishClick() {
            // The command is built and executed at once with the cached count and cost.
            CMD_UIHOUSE_BUYFISH cmd = new(count, cost);
            cmd.Execute();
        }
        
        /// <summary>
        /// Count is read back from the slider and truncated to int, rather than taken from arg0.
        /// </summary>
        private void OnSliderValueChanged(float arg0) {
            count =(int)refFishSlider.value;
            refTxt_buyFishCount.TextFormate(count.ToString());
            
            var fishPondTable = DataManager.Instance.GetTable<FishPondTable>();
            // The gold price for count fish; canBuy decides below whether the button is enabled.
            cost = fishPondTable.GetBuyFishCost(count, out var canBuy);
            refCost_3.text = BrivaRioController.goldIcon+"x"+cost;

            // A value of 0, as in the empty 0..0 range, always disables the button, whatever
            // canBuy says.
            if (canBuy && arg0 > 0) {
                // Both the proxy component and its underlying Button are toggled together.
                refBT_Buy.enabled = true;
                refBT_Buy.button.interactable = true;
            } else {
                refBT_Buy.enabled = false;
                refBT_Buy.button.interactable = false;
            }
            
        }
    }
}
