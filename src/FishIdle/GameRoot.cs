/*
 * Boots the main game scene and relays application lifecycle events. Awake runs in a fixed order:
 * analytics, PreInit (engine settings, clock), FindSysType (collects scene managers onto the main
 * scene object), base.Awake (copies those references into inherited fields), then InitSys. InitSys
 * initialises the managers, counts runs and schedules the offline reward check. Focus and pause
 * callbacks share one flag, so each switch to background saves player data once and each return
 * re-checks the offline reward. Language and cross-day changes are re-emitted as GlobalEvent
 * signals.
 */
using DG.Tweening;
using DORLABEX.Util;
using DL.View;
using DORLABEX.View;
using DL.Threading;
using System.Collections;
using FishIdle.Language;
using UnityEngine;
using DORLABEX.Math;
using FishIdle.Native;

namespace FishIdle
{
    public class GameRoot : SysBase
    {
        PanelConf.UIOfflineConf offlineConf;

        protected override void Awake()
        {
            // ios登录打点
            GameAnalysis.melravan_game_login();

            PreInit();
            GameAnalysis.melravan_game_init(3, "GameRootAwake 2 PreInit");
            //--- 找到所有需要的管理器等系统组件
            FindSysType();
            //--- 和游戏控制相关的系统初始化
            GameAnalysis.melravan_game_init(4, "GameRootAwake 3 FindSysType");
            // Must follow FindSysType: SysBase.Awake copies manager references from the main scene
            // held by DataManager into fields such as mgrSo and playerData, which InitSys then
            // uses.
            base.Awake();
            GameAnalysis.melravan_game_init(5, "GameRootAwake 4 Awake");
             InitSys();
            GameAnalysis.melravan_game_init(6, "GameRootAwake 5 InitSys");

        }

   

        /// <summary>
        /// 游戏如果第一次运行要进行的统一操作
        /// </summary>
        void FirstRunInit()
        {
            ExtentionFun.CLog("游戏初次运行");
            MBSingleton<DataManager>.Instance.InitTimeData();
            var logoutTime = playerData.logoutTime.value;
        }

        /// <summary>
        /// Each lookup searches loaded objects by type, so a manager missing from the scene leaves
        /// its slot null.
        /// </summary>
        void FindSysType()
        {
            mainScene = SceneScriptBase.GetSceneScript(this.gameObject.scene.name) as MainScene;
            mainScene.mgrSo = FindObjectOfType<MgrSO>();
            mainScene.playerData = FindObjectOfType<PlayerData>();
            mainScene.adBuffManager = FindObjectOfType<AdBuffManager>();
            mainScene.mgrBuff = FindObjectOfType<MgrBuff>();
            mainScene.fishMananger = FindObjectOfType<FishMananger>();
            mainScene.brivaRioController = FindObjectOfType<BrivaRioController>();
            mainScene.cinemachineCtr = FindObjectOfType<CinemachineCtr>();
            mainScene.boatCtr = FindObjectOfType<BoatCtr>();
            mainScene.playerCtr = FindObjectOfType<PlayerCtr>();
            mainScene.joystick = FindObjectOfType<CustomFloatingJoystick>();
            mainScene.fishingBarMgr = FindObjectOfType<FishingBarMgr>();
            mainScene.audioMgr = FindObjectOfType<AudioMgr>();
            mainScene.guideManager = FindObjectOfType<GuideManager>();
        }

        /// <summary>
        /// Data is initialised before its consumers: DataManager.Init runs before panelConf is
        /// read, and the player data fix runs before the buff managers read skin states.
        /// </summary>
        void InitSys()
        {
            mgrSo.Init();
            playerData.Init();
            MBSingleton<DataManager>.Instance.Init();
            offlineConf = MBSingleton<DataManager>.Instance.panelConf.m_UIOfflineConfig;
            // Runs the skin state fix command first, then the WS player-data fix.
            FixPlayerData(mainScene.playerData, mainScene.mgrSo);
            adBuffManager.Init();
            mgrBuff.Init();

            brivaRioController.Init();
            guideManager.Init();
        
            // runningTime counts launches. After the increment, a value of 1 means this is the
            // first run.
            playerData.runningTime.Add(1);
            if (playerData.runningTime.value <= 1)
            {
                FirstRunInit();
            }
            StartCoroutine(CheckOfflineReward());
        }

        void FixPlayerData(PlayerData pd, MgrSO mgrSo)
        {
            var cmd1 = new CMD_Skin_StatesFix(pd, mgrSo);
            cmd1.Execute();
            var cmdWS = new CMD_WS_FixPlayerData(pd);
            cmdWS.Execute();
        }

        /// <summary>
        /// Sets frame rate, tween limits and single touch before any system starts. It also hooks
        /// the day-change callback once for the life of this object.
        /// </summary>
        void PreInit()
        {
            ThreadHelper.QueueOnMainThread(() =>
            {

            });
            UnbiasedTime.Instance.Now();
            DOTween.useSafeMode = true;
            // DOTween capacity of 320 tweeners and 200 sequences.
            DOTween.SetTweensCapacity(320, 200);
            Application.targetFrameRate = 56;
            Input.multiTouchEnabled = false;
            ///** 建立全局时钟对象      */
            Clock.Instance.Initialize();
            ///** 跨天逻辑初始化        */
            Clock.Instance.onCrossDays += OnCrossDays;
        }

        /// <summary>
        /// Waits one frame so the rest of startup finishes first. The panel opens only while the
        /// offline reward is active, its view is not already open and at least one run has been
        /// recorded.
        /// </summary>
        IEnumerator CheckOfflineReward()
        {
            yield return null;
            if (offlineConf.OfflineRewardActive() && !offlineConf.IsOpenView && MBSingleton<DataManager>
                .Instance.playerData.runningTime.value > 0)
            {
                MainScene.OpenPanel<DORLABEX.UI.UIOffline_V>();
                ExtentionFun.CLog("打开离线收益界面");
            }
        }

        #region 游戏暂停和进入时会调用的方法
        /// <summary>
        /// Shared by the focus and pause handlers. Platforms often send both callbacks for the same
        /// transition, and this flag stops the background or foreground work from running twice.
        /// </summary>
        bool _gameAppPaused = false;

        // 应用程序焦点改变时被调用
        void OnApplicationFocus(bool hasFocus)
        {
            if (hasFocus)
            {
                // 将应用程序焦点改变时要执行的逻辑代码写在这里
                if (_gameAppPaused)
                {
                    _gameAppPaused = false;
                    OnGameEnterForeground();
                }
            }
            else
            {
                // 将应用程序失去焦点时要执行的逻辑代码写在这里
                if (!_gameAppPaused)
                {
                    _gameAppPaused = true;
                    OnGameEnterBackground();
                }
            }
        }
        // 当应用程序暂停或恢复时被调用
        void OnApplicationPause(bool pauseStatus)
        {
            if (pauseStatus)
            {
                // 将应用程序暂停时要执行的逻辑代码写在这里
                if (!_gameAppPaused)
                {
                    _gameAppPaused = true;
                    OnGameEnterBackground();
                }
            }
            else
            {
                // 将应用程序恢复时要执行的逻辑代码写在这里
                if (_gameAppPaused)
                {
                    _gameAppPaused = false;
                    OnGameEnterForeground();
                }
            }
        }

        /// <summary>
        /// Resets the offline timestamp on leaving, so the offline duration is measured from this
        /// moment.
        /// </summary>
        void OnGameEnterBackground()
        {
            GlobalEvent.OnApplicationFocusEvent.Emit(false);
            MBSingleton<DataManager>.Instance.panelConf.m_UIOfflineConfig.ResetOfflineDateTime();
            // Saves only after PlayerData has finished initialising.
            if (null != playerData && playerData.IsInited)
            {
                playerData.WriteToFile();
            }
        }

        void OnGameEnterForeground()
        {
            GlobalEvent.OnApplicationFocusEvent.Emit(true);
            StartCoroutine(CheckOfflineReward());
        }
#endregion

        /// <summary>
        /// Reports whole seconds of unscaled time since startup.
        /// </summary>
        void OnApplicationQuit()
        {
            //ios 游戏退出打点
            GameAnalysis.melravan_game_logout((int)UnityEngine.Time.unscaledTime);

            GlobalEvent.OnApplicationQuitEvent.Emit();
            ExtentionFun.CLog("游戏退出");
        }

        /// <summary>
        /// Static because Clock holds the subscription made in PreInit.
        /// </summary>
        private static void OnCrossDays(System.DateTime now)
        {
            GlobalEvent.OnCrossDays.Emit(now);
        }

        #region 动态加载
        /// <summary>
        /// Subscribes to the localisation event and re-emits it as OnLanguageChanged. RemoveEvent
        /// detaches it when the object is destroyed.
        /// </summary>
        protected override void AddEvent()
        {
            base.AddEvent();
            I2.Loc.LocalizationManager.OnLocalizeEvent += OnLanguageChanged;
        }

        protected override void RemoveEvent()
        {
            base.RemoveEvent();
            I2.Loc.LocalizationManager.OnLocalizeEvent -= OnLanguageChanged;
        }

        void OnLanguageChanged()
        {
            GlobalEvent.OnLanguageChanged.Emit();
        }

        #endregion
    }
}
