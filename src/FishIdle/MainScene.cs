/*
 * Scene script that holds inspector references to the game's systems and provides static helpers
 * to open and close UI panels by name. Awake stores this scene's UIDirector in the static UIKit
 * before Init creates the award fly manager. Every panel helper ends in OpenPanel or ClosePanel,
 * which log an error and do nothing while UIKit is null. Start then instantiates the freighter and
 * fish-movement prefabs from Resources at the world origin.
 */
using DORLABEX.Logging;
using DORLABEX.UI;
using DL.View;
using DORLABEX.View;
using DG.Tweening;
using FishIdle;
using UnityEngine;

namespace FishIdle
{
    /*
     * 主游戏场景
     * - 主要负责全局游戏管理
     * - 主要用作全局变量的管理
     */
    public class MainScene : SceneScriptBase
    {
        [Header("游戏系统")] public GameRoot gameRoot;
        public MgrSO mgrSo;
        public PlayerData playerData;
        public BrivaRioController brivaRioController;
        public CinemachineCtr cinemachineCtr;
        public BoatCtr boatCtr;
        public PlayerCtr playerCtr;
        public FishMananger fishMananger;
        public CustomFloatingJoystick joystick;
        public AdBuffManager adBuffManager;
        public MgrBuff mgrBuff;
        public FishingBarMgr fishingBarMgr;
        public GuideManager guideManager;

        [Header("全局引用")] public Canvas[] topCanvas;
        public ViewScriptBase[] topContainers;

        static string TAG { get { return "MainScene"; } }

        public Transform landPos;
        public Transform fishBoard;

        public  AwardFlyMgr     flyIconMgr;
        public  AudioMgr        audioMgr;
        /// <summary>
        /// Static so the panel helpers work without a scene reference; it holds the director set by
        /// whichever MainScene last ran Awake.
        /// </summary>
        public static UIDirector UIKit;
        
        public FishMoveEnv fishMoveEnv;

        public UIScriptObject uIScriptObject;
        
        protected override  void Awake()
        {
            base.Awake();
            SetUIKit();
            Init();
        }

        void Start()
        {
            InitTransportBot();
            InitFreighter();
            InitFishMoveEnv();
        }

        private void InitTransportBot()
        {
            DOVirtual.DelayedCall(1f, () =>
            {
            });
        }

        private void InitFreighter()
        {
            //货运商船处理
            var freighterView = Instantiate(Resources.Load<GameObject>("Freighter/FreighterObject"), Vector3.zero, Quaternion.identity);
        }

        private void InitFishMoveEnv()
        {
            var fish_move_env_obj = Instantiate(Resources.Load<GameObject>("FishMoveEnv/FishMoveEnv"), Vector3.zero, Quaternion.identity);
            // fishMoveEnv is replaced by the component on the new instance, and is null if that
            // prefab has no FishMoveEnv.
            fishMoveEnv = fish_move_env_obj.GetComponent<FishMoveEnv>();
        }

        private void Init()
        {
            flyIconMgr = new AwardFlyMgr();
        }

        void SetUIKit()
        {
            UIKit = GetUIDirector(gameObject);
        }
        
        public static void OpenPanel<T>(object args = null, bool ignoreAnimation = false)
        {
            // Generic helpers use the type's short name as the panel key, so a view must be
            // registered under its class name. For example, a type named ShopPanel opens the view
            // keyed "ShopPanel".
            OpenPanel(typeof(T).Name, args, ignoreAnimation);
        }

        public static void OpenUI<T, V>(string key, V a)
        {
            // Wraps the single key/value pair in a DynamicObject, which the panel receives as its
            // open arguments.
            DORLABEX.Util.DynamicObject obj = new DORLABEX.Util.DynamicObject();
            obj.Set(key, a);
            OpenPanel(typeof(T).Name, obj);
        }

        public static void OpenUI<T>(DORLABEX.Util.DynamicObject args = null)
        {
            OpenPanel(typeof(T).Name, args);
        }

        public static void OpenPanel(string panelName, object argsOpen = null, bool ignoreAnimation = false)
        {
            // Panels cannot be opened before some MainScene's Awake has set UIKit.
            if (UIKit == null)
            {
                TLog.Error(TAG, "UIKit对象为空");
                return;
            }
            UIKit.OpenView(panelName, argsOpen, ignoreAnimation);
        }
        
        public static void ClosePanel<T>(object argsClose = null, bool ignoreAnimation = false)
        {
            ClosePanel(typeof(T).Name, argsClose, ignoreAnimation);
        }

        public static void ClosePanel(string panelName, object argClose = null, bool ignoreAnimation = false)
        {
            if (UIKit == null)
            {
                TLog.Error(TAG, "UIKit对象为空");
                return;
            }
            UIKit.CloseView(panelName, argClose, ignoreAnimation);
        }
        
    }
}
