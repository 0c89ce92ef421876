/*
 * Shows the popup for one floating reward, whose kind is passed in the open arguments under
 * "frtype". ViewWillOpen sets the video button name and button label for that kind, hides all five
 * panels, then shows only the matching one. It fills that panel's title, description and ad-effect
 * text from FloatingRewardTable. Attack, Range and Speed show a percentage and an ad duration;
 * Fish and Gem show a normal amount and an ad amount with an icon. The close button or the end of
 * the video runs CMD_FR_GetReward, with the video result as its flag, and plays a fly effect for
 * Fish and Gem only.
 */
using System;

using System.Collections.Generic;
using DG.Tweening;
using FishIdle;
using TMPro;
using UnityEngine;
using DORLABEX.UnityExtensions;
using DORLABEX.Advertisement;
using DORLABEX.Util;
using DORLABEX.View;

//reset by ResetMono_ByTool
namespace DORLABEX.UI
{
    [DisallowMultipleComponent]
    public partial class UIFloatingReward_V : ViewScriptBase
    {
        const string TAG = "UIFloatingReward_V";

        /// <summary>
        /// Fetched once in ViewDidLoad. Every amount, percentage and duration the popup shows is
        /// read from it when the view opens.
        /// </summary>
        FloatingRewardTable           table;



        #region SerializeField/property refAdEffectInfo
        [SerializeField]
        protected I2FormatText _refAdEffectInfo;

        public I2FormatText refAdEffectInfo
        {
            get { return _refAdEffectInfo; }
        }

        #endregion

        #region SerializeField/property refBT_Active
        [SerializeField]
        protected SimpleRewardVideoButton _refBT_Active;

        public SimpleRewardVideoButton refBT_Active
        {
            get { return _refBT_Active; }
        }

        #endregion

        #region SerializeField/property refBT_Close
        [SerializeField]
        protected UIButtonProxy _refBT_Close;

        public UIButtonProxy refBT_Close
        {
            get { return _refBT_Close; }
        }

        #endregion

        #region SerializeField/property refBtn_Text
        [SerializeField]
        protected I2Label _refBtn_Text;

        public I2Label refBtn_Text
        {
            get { return _refBtn_Text; }
        }

        #endregion

        #region SerializeField/property refBuffdes
        [SerializeField]
        protected TextMeshProUGUI _refBuffdes;

        public TextMeshProUGUI refBuffdes
        {
            get { return _refBuffdes; }
        }

        #endregion

        #region SerializeField/property refFishPanel
        [SerializeField]
        protected RectTransform _refFishPanel;

        public RectTransform refFishPanel
        {
            get { return _refFishPanel; }
        }

        #endregion

        #region SerializeField/property refGemPanel
        [SerializeField]
        protected RectTransform _refGemPanel;

        public RectTransform refGemPanel
        {
            get { return _refGemPanel; }
        }

        #endregion

        #region SerializeField/property refInfo_fish
        [SerializeField]
        protected I2FormatText _refInfo_fish;

        public I2FormatText refInfo_fish
        {
            get { return _refInfo_fish; }
        }

        #endregion

        #region SerializeField/property refInfo_gem
        [SerializeField]
        protected I2FormatText _refInfo_gem;

        public I2FormatText refInfo_gem
        {
            get { return _refInfo_gem; }
        }

        #endregion

        #region SerializeField/property refInfo_power
        [SerializeField]
        protected I2FormatText _refInfo_power;

        public I2FormatText refInfo_power
        {
            get { return _refInfo_power; }
        }

        #endregion

        #region SerializeField/property refInfo_range
        [SerializeField]
        protected I2FormatText _refInfo_range;

        public I2FormatText refInfo_range
        {
            get { return _refInfo_range; }
        }

        #endregion

        #region SerializeField/property refInfo_speed
        [SerializeField]
        protected I2FormatText _refInfo_speed;

        public I2FormatText refInfo_speed
        {
            get { return _refInfo_speed; }
        }

        #endregion

        #region SerializeField/property refPowerPanel
        [SerializeField]
        protected RectTransform _refPowerPanel;

        public RectTransform refPowerPanel
        {
            get { return _refPowerPanel; }
        }

        #endregion

        #region SerializeField/property refRangePanel
        [SerializeField]
        protected RectTransform _refRangePanel;

        public RectTransform refRangePanel
        {
            get { return _refRangePanel; }
        }

        #endregion

        #region SerializeField/property refSpeedPanel
        [SerializeField]
        protected RectTransform _refSpeedPanel;

        public RectTransform refSpeedPanel
        {
            get { return _refSpeedPanel; }
        }

        #endregion

        #region SerializeField/property refText_Title
        [SerializeField]
        protected I2Label _refText_Title;

        public I2Label refText_Title
        {
            get { return _refText_Title; }
        }

        #endregion

        PlayerData                    playerData;
        /// <summary>
        /// These title localization keys are passed to refText_Title.SetKey, one per reward kind.
        /// </summary>
        private string                key_atk   = "D_rewardfish_title_3";
        private string                key_range = "D_rewardfish_title_4";
        private string                key_speed = "D_rewardfish_title_5";
        private string                key_gem   = "D_rewardfish_title_2";
        private string                key_fish  = "D_rewardfish_title_1";
        /// <summary>
        /// Computed on every read. It takes the localized tip text for key_des_atk and substitutes
        /// the Attack entry's normalDuration into its format placeholder.
        /// </summary>
        string                        Des_atk => string.Format(I2Label.GetLabel(key_des_atk),
            table.GetByFRType(FloatingRewardType.Attack).normalDuration);

        /// <summary>
        /// Formatted on every read, using the Attack entry's normalDuration just as Des_atk does.
        /// </summary>
        string Des_range => string.Format(I2Label.GetLabel(key_des_range),
            table.GetByFRType(FloatingRewardType.Attack).normalDuration);

        string Des_speed => string.Format(I2Label.GetLabel(key_des_speed),
            table.GetByFRType(FloatingRewardType.Attack).normalDuration);

        /// <summary>
        /// The Gem and Fish descriptions carry no number; each is only the localized tip text for
        /// its key.
        /// </summary>
        string        Des_gem                 => $"{I2Label.GetLabel(key_des_gem)}";
        string        Des_fish                => $"{I2Label.GetLabel(key_des_fish)}";
        /// <summary>
        /// Holds all five kind panels. ViewWillOpen uses it to hide every panel at once before
        /// showing the one that matches.
        /// </summary>
        List<GameObject> panels;
        /// <summary>
        /// The reward kind for the current open. It is set in ViewWillOpen and read later by the
        /// close handler, the video handler and Fly.
        /// </summary>
        FloatingRewardType frtype;
        private string key_des_atk   = "D_rewardfish_tip_3";
        private string key_des_range = "D_rewardfish_tip_4";
        private string key_des_speed = "D_rewardfish_tip_5";
        private string key_des_gem = "D_rewardfish_tip_2";
        private string key_des_fish = "D_rewardfish_tip_1";

        public override void ViewDidLoad()
        {
            //引用初始化
            playerData = MBSingleton<DataManager>.Instance.playerData;
            table = MBSingleton<DataManager>.Instance.GetTable<FloatingRewardTable>();
            // The order of entries in this list is never used; the list only serves to hide every
            // panel together.
            panels = new List<GameObject>();
            panels.Add(refPowerPanel.gameObject);
            panels.Add(refFishPanel.gameObject);
            panels.Add(refSpeedPanel.gameObject);
            panels.Add(refGemPanel.gameObject);
            panels.Add(refRangePanel.gameObject);
        }

        /// <summary>
        /// Wraps the text in a TextMeshPro color tag, so "30" becomes
        /// &lt;color=#B14916&gt;30&lt;/color&gt;.
        /// </summary>
        private string AdEffectInfo(string s)
        {
            return $"<color=#B14916>{s}</color>";
        }

        public override void ViewWillOpen()
        {
            //UI状态初始化
            frtype = _argOpen.Get<FloatingRewardType>("frtype");
            // Attack, Range and Speed use the button_2 label key, while Fish and Gem use button_1.
            // NONE leaves the button name and label as the last open set them. Any other value
            // throws ArgumentOutOfRangeException.
            switch (frtype)
            {
                case FloatingRewardType.Attack:
                    refBT_Active.videoName = "多倍奖励_3倍攻击力buff时长";
                    refBtn_Text.SetKey("D_rewardfish_button_2");
                    break;
                case FloatingRewardType.Range:
                    refBT_Active.videoName = "多倍奖励_3倍攻击范围buff时长";
                    refBtn_Text.SetKey("D_rewardfish_button_2");
                    break;
                case FloatingRewardType.Speed:
                    refBT_Active.videoName = "多倍奖励_3倍速度buff时长";
                    refBtn_Text.SetKey("D_rewardfish_button_2");
                    break;
                case FloatingRewardType.Fish:
                    refBT_Active.videoName = "多倍奖励_3倍鱼肉奖励";
                    refBtn_Text.SetKey("D_rewardfish_button_1");
                    break;
                case FloatingRewardType.Gem:
                    refBT_Active.videoName = "多倍奖励_3倍钻石奖励";
                    refBtn_Text.SetKey("D_rewardfish_button_1");
                    break;
                case FloatingRewardType.NONE:
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            // Hiding every panel first keeps a panel shown on an earlier open, for another kind,
            // from staying visible.
            MonoBase.SetActive(panels, false);
            var info = table.GetByFRType(frtype);
            table.GetGemReard(false, true);
            switch (frtype)
            {
                case FloatingRewardType.Attack:
                    refPowerPanel.gameObject.SetActive(true);
                    // Parameter[0] of the table entry is shown as a percentage. The ad line uses
                    // the D_rewardfish_time_1 key, and adDuration is filled in wrapped in the
                    // orange color tag.
                    refInfo_power.TextFormate(BrivaRioController.FloatToPercentage(info.Parameter[0]));
                    refText_Title.SetKey(key_atk).SetLable("攻击力增强");
                    refBuffdes.text = Des_atk;
                    refAdEffectInfo.I2_key = "D_rewardfish_time_1";
                    refAdEffectInfo.TextFormate(AdEffectInfo(info.adDuration.ToString()));
                    break;
                case FloatingRewardType.Range:
                    refRangePanel.gameObject.SetActive(true);
                    refInfo_range.TextFormate(BrivaRioController.FloatToPercentage(info.Parameter[0]));
                    refText_Title.SetKey(key_range).SetLable("攻击范围强化");
                    refBuffdes.text = Des_range;
                    refAdEffectInfo.I2_key = "D_rewardfish_time_1";
                    refAdEffectInfo.TextFormate(AdEffectInfo(info.adDuration.ToString()));
                    break;
                case FloatingRewardType.Speed:
                    refSpeedPanel.gameObject.SetActive(true);
                    refInfo_speed.TextFormate(BrivaRioController.FloatToPercentage(info.Parameter[0]));
                    refText_Title.SetKey(key_speed).SetLable("速度强化");
                    refBuffdes.text = Des_speed;
                    refAdEffectInfo.I2_key = "D_rewardfish_time_1";
                    refAdEffectInfo.TextFormate(AdEffectInfo(info.adDuration.ToString()));
                    break;
                case FloatingRewardType.Fish:
                    refFishPanel.gameObject.SetActive(true);
                    // The panel shows GetCurFishReward(false), and the ad line shows
                    // GetCurFishReward(true) through a template whose {0} receives that amount. An
                    // ad amount of 300 yields the fish icon followed by an orange x300.
                    refInfo_fish.TextFormate($"{table.GetCurFishReward(false)}");
                    refText_Title.SetKey(key_fish).SetLable("奖励鱼肉");
                    refBuffdes.text = Des_fish;
                    // The same ad text component serves every kind. The buff cases set its key to
                    // the time key, while Fish and Gem clear the key and supply tmpFmt instead.
                    refAdEffectInfo.I2_key = "";
                    refAdEffectInfo.tmpFmt = $"{BrivaRioController.fishIcon}" + "<color=#B14916>x{0}</color>";
                    refAdEffectInfo.TextFormate($"{table.GetCurFishReward(true)}");
                    break;
                case FloatingRewardType.Gem:
                    refGemPanel.gameObject.SetActive(true);
                    // The Gem panel uses GetGemReard(false, false) and the ad line uses
                    // GetGemReard(true, false); only the first argument differs.
                    refInfo_gem.TextFormate($"{table.GetGemReard(false, false)}");
                    refText_Title.SetKey(key_gem).SetLable("钻石奖励");
                    refBuffdes.text = Des_gem;
                    refAdEffectInfo.I2_key = "";
                    refAdEffectInfo.tmpFmt = $"{BrivaRioController.gemIcon}" + "<color=#B14916>x{0}</color>";
                    refAdEffectInfo.TextFormate($"{table.GetGemReard(true, false)}");
                    break;
                // NONE shows no panel, so every panel stays hidden and the texts keep their
                // earlier values.
                case FloatingRewardType.NONE:
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        public override void ViewDidOpen()
        {
            //事件监听
            refBT_Close.onClick.Add(OnCloseBtnClick, 999, false);
            refBT_Active.onRewardVideoClosed.Add(OnVideoClosed, 999, false);
        }

        /// <summary>
        /// Grants the reward without the ad flag and plays the fly effect. This handler does not
        /// close the view.
        /// </summary>
        private void OnCloseBtnClick()
        {
            new CMD_FR_GetReward(frtype, false).Execute();
            Fly();
        }

        /// <summary>
        /// If arg1 is true, the command runs with the ad flag and then Fly runs. If arg1 is false,
        /// Fly runs first and then the command runs without the flag. The view closes in both
        /// cases.
        /// </summary>
        private void OnVideoClosed(bool arg1, ArgShowAd arg2, ArgLoadAd arg3)
        {
            if (arg1)
            {
                new CMD_FR_GetReward(frtype, true).Execute();
                Fly(true);
            }
            else
            {
                Fly();
                new CMD_FR_GetReward(frtype, false).Execute();
            }

            Close(null, true);
        }



        public override void ViewWillClose()
        {
            //事件取消监听
            refBT_Close.onClick.Remove(OnCloseBtnClick);
            refBT_Active.onRewardVideoClosed.Remove(OnVideoClosed);
        }

        /// <summary>
        /// Fish and Gem each fly 20 icons of their own type from this view's transform. NONE and
        /// the buff kinds play no effect, and unknown values throw ArgumentOutOfRangeException.
        /// </summary>
        private void Fly(bool isAdReward = false)
        {
            switch (frtype)
            {
                case FloatingRewardType.Fish:
                    if (isAdReward)
                        MBSingleton<DataManager>.Instance._sysBox.flyIconMgr.AwardFlyFunc(AwardType.Fish, transform, 20, false);
                    else
                        MBSingleton<DataManager>.Instance._sysBox.flyIconMgr.AwardFlyFunc(AwardType.Fish, transform, 20, false);
                    break;
                case FloatingRewardType.Gem:
                    if (isAdReward)
                        MBSingleton<DataManager>.Instance._sysBox.flyIconMgr.AwardFlyFunc(AwardType.Gem, transform, 20, false);
                    else
                        MBSingleton<DataManager>.Instance._sysBox.flyIconMgr.AwardFlyFunc(AwardType.Gem, transform, 20, false);
                    break;
                case FloatingRewardType.NONE:
                case FloatingRewardType.Attack:
                case FloatingRewardType.Range:
                case FloatingRewardType.Speed:
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
