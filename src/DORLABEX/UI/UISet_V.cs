/*
 * Drives the settings screen: language selection, music and vibration toggles, and layout refresh.
 * ViewDidLoad caches the player data and attaches a layout tool. ViewWillOpen syncs the dropdown
 * and controls from the current state before ViewDidOpen registers any listeners, and
 * ViewWillClose removes those same listeners. A language is chosen by its index in I2's
 * GetAllLanguages list: index 0 is treated as Chinese and index 1 as English. Toggle changes are
 * written to the player's switches and play a click sound.
 */
using DORLABEX.EventDispacher;
using DORLABEX.UnityExtensions;
using DL.UnityExtensions;
using DORLABEX.Util;
using DORLABEX.View;
using FishIdle;
using I2.Loc;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace DORLABEX.UI
{
    /// <summary>
    /// 设置界面的视图层
    /// </summary>
    [DisallowMultipleComponent]
    public class UISet_V : ViewScriptBase
    {
        #region UI组件
        [SerializeField]
        protected UIButtonProxy _refChineseBtn = null;
        public UIButtonProxy refChineseBtn { get { return _refChineseBtn; } }
        [SerializeField]
        protected UIButtonProxy _refEnglishBtn = null;
        public UIButtonProxy refEnglishBtn { get { return _refEnglishBtn; } }
        [SerializeField]
        protected TextMeshProUGUI _refIDNum = null;
        public TextMeshProUGUI refIDNum { get { return _refIDNum; } }
        [SerializeField]
        protected TMP_Dropdown _refLauguageDp = null;
        public TMP_Dropdown refLauguageDp { get { return _refLauguageDp; } }
        [SerializeField]
        protected Toggle _refTogMusic = null;
        public Toggle refTogMusic { get { return _refTogMusic; } }
        [SerializeField]
        protected Toggle _refTogVibrator = null;
        public Toggle refTogVibrator { get { return _refTogVibrator; } }
        #endregion
        #region 字段
        private const string TAG = "UISet_V";

        /// <summary>
        /// This field is reassigned in ViewDidLoad from GetOrAddComponent on this GameObject.
        /// RefreshUI uses it last to rebuild the layout.
        /// </summary>
        public UILayOutFixTool layOutFixTool;

        //玩家数据
        PlayerData playerData;
        #endregion
        #region 方法
        //初始化
        public override void ViewDidLoad()
        {
            playerData = DataManager.Instance.playerData;
            layOutFixTool = gameObject.GetOrAddComponent<UILayOutFixTool>();
        }
        public override void ViewWillOpen()
        {

            // The dropdown's position must follow the order of GetAllLanguages, because
            // OnLanguageChanged maps the selected index back through the same list. The value is
            // set before ViewDidOpen attaches the listener, so this sync doesn't trigger a
            // language change.
            refLauguageDp.value = LocalizationManager.GetAllLanguages().IndexOf(LocalizationManager.CurrentLanguage);

            // Setting the toggles' isOn here, while no listeners are attached, keeps the sync from
            // writing the value back or playing the click sound.
            RefreshUI();
        }
        public override void ViewDidOpen()
        {

            // OnLanguageChanged changes the language, and that change raises
            // GlobalEvent.OnLanguageChanged, which runs RefreshLaguageLabel to swap the visible
            // language button.
            refLauguageDp.onValueChanged.AddListener(OnLanguageChanged);
            //监听语言更改事件
            GlobalEvent.OnLanguageChanged.Add(RefreshLaguageLabel);

            //监听中英文按钮
            refChineseBtn.onClick.Add(OnChineseBtnClick);
            // The proxies use their own Add and Remove methods instead of UnityEvent listeners.
            // Each Add must be matched by the Remove in ViewWillClose.
            refEnglishBtn.onClick.Add(OnEnglishBtnClick);

            //监听音乐开关
            refTogMusic.onValueChanged.AddListener(OnTogMusicChanged);
            //监听震动开关
            refTogVibrator.onValueChanged.AddListener(OnTogVibratorChanged);
        }


        //关闭前
        public override void ViewWillClose()
        {
            // These removals mirror each registration in ViewDidOpen. Missing one would leave a
            // listener alive, and it would fire twice after the next open.
            refLauguageDp.onValueChanged.RemoveListener(OnLanguageChanged);
            //取消监听语言更改事件
            GlobalEvent.OnLanguageChanged.Remove(RefreshLaguageLabel);

            //取消监听中英文按钮
            refChineseBtn.onClick.Remove(OnChineseBtnClick);
            refEnglishBtn.onClick.Remove(OnEnglishBtnClick);

            //取消监听音乐开关
            refTogMusic.onValueChanged.RemoveListener(OnTogMusicChanged);
            //取消监听震动开关
            refTogVibrator.onValueChanged.RemoveListener(OnTogVibratorChanged);
        }

        //切换为英文
        void OnEnglishBtnClick()
        {
            // Index 1 is treated as English. This needs at least two languages in the list, or the
            // indexer throws.
            LocalizationManager.CurrentLanguage = LocalizationManager.GetAllLanguages()[1];
        }

        //切换为中文
        void OnChineseBtnClick()
        {
            LocalizationManager.CurrentLanguage = LocalizationManager.GetAllLanguages()[0];
        }

        //修改语言逻辑
        void OnLanguageChanged(int arg0)
        {
            // arg0 is the dropdown option index. It is used directly as an index into
            // GetAllLanguages, so the options must be in the same order and no longer than the
            // list.
            LocalizationManager.CurrentLanguage = LocalizationManager.GetAllLanguages()[arg0];
        }
        //关闭后
        public override void ViewDidClose()
        {

        }

        /// <summary>
        /// 刷新UI所有组件
        /// </summary>
        void RefreshUI()
        {
            // The toggles and language buttons are updated first. The layout is refreshed last so
            // it takes account of the buttons that were just shown or hidden.
            RefreshMusic();
            RefreshV();
            RefreshLaguageLabel();
            layOutFixTool.RefreshLayout();


        }

        /// <summary>
        /// 刷新音乐开关
        /// </summary>
        void RefreshMusic()
        {
            refTogMusic.isOn = DataManager.Instance.playerData.Switch_Music.value;
        }
        /// <summary>
        /// 当音乐开关变化的时候回调该函数
        /// </summary>
        /// <param name="arg0"></param>
        void OnTogMusicChanged(bool arg0)
        {
            // The new value is saved to the player's switch first, then a click sound plays as
            // feedback.
            DataManager.Instance.playerData.Switch_Music.Set(arg0);
            DataManager.Instance._sysBox.audioMgr.Play(FishIdle.AudioType.ClickButton);
        }
        /// <summary>
        /// 刷新震动开关
        /// </summary>
        void RefreshV()
        {
            refTogVibrator.isOn = DataManager.Instance.playerData.Switch_Vibrator.value;
        }
        /// <summary>
        /// 当震动开关变化的时候回调该函数
        /// </summary>
        /// <param name="arg0"></param>
        void OnTogVibratorChanged(bool arg0)
        {
            DataManager.Instance.playerData.Switch_Vibrator.Set(arg0);
            DataManager.Instance._sysBox.audioMgr.Play(FishIdle.AudioType.ClickButton);
        }

        /// <summary>
        /// 刷新语言标签
        /// </summary>
        void RefreshLaguageLabel()
        {
            // The screen shows the button for the other language. With Chinese at index 0, the
            // English button is shown; with index 1, the Chinese button is shown. An index of -1
            // or above 1 leaves both buttons as they were.
            int index = LocalizationManager.GetAllLanguages().IndexOf(LocalizationManager.CurrentLanguage);
            switch (index)
            {
                case 0:
                    refEnglishBtn.gameObject.SetActive(true);
                    refChineseBtn.gameObject.SetActive(false);
                    break;
                case 1:
                    refEnglishBtn.gameObject.SetActive(false);
                    refChineseBtn.gameObject.SetActive(true);
                    break;
                default:
                    break;
            }
        }
        #endregion

    }
}
