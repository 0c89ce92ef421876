/*
 * Base class for game systems. Awake runs at most once; it copies manager and asset references
 * from the main scene held by DataManager into protected fields, then calls AddEvent. OnDestroy
 * calls RemoveEvent, so subclasses pair their subscriptions in those two overrides. The table and
 * asset helpers read the fields filled in Awake.
 */
using DORLABEX.Util;
using UnityEngine;

namespace FishIdle
{
    /// <summary>
    /// 系统基类
    /// </summary>
    public abstract class SysBase : MonoBase
    {
        protected MainScene mainScene;
        protected MgrSO mgrSo;
        protected TotalCSVTablesSO totalCsvTablesSo;
        protected TotalAssetSO totalAssetSo;
        protected TotalConfSO totalConfSo;
        protected PlayerData playerData;
        protected BrivaRioController brivaRioController;
        protected BoatCtr boatCtr;
        protected PlayerCtr playerCtr;
        protected AdBuffManager adBuffManager;
        protected MgrBuff mgrBuff;
        protected CustomFloatingJoystick joystick;
        protected AudioMgr audioMgr;
        protected GuideManager guideManager;
        public TotalCSVTablesSO TotalCsvTablesSo => totalCsvTablesSo;
        bool _isAwaked = false;
        public bool IsAwaked => _isAwaked;
        protected override void Awake()
        {
            // Guards against the explicit Awake calls that systems such as MgrBuff make in their
            // Init.
            if (_isAwaked)
            {
                return;
            }
            base.Awake();
            mainScene = MBSingleton<DataManager>.Instance.mainScene;
            // With no main scene, every reference stays null, but the object is still marked awake
            // and AddEvent still runs.
            if(null != mainScene)
            {
                mgrSo = mainScene.mgrSo;
                totalCsvTablesSo = mgrSo.csvTablesSo;
                totalAssetSo = mgrSo.totalAssetSo;
                totalConfSo = mgrSo.totalConfSO;
                playerData = mainScene.playerData;
                brivaRioController = mainScene.brivaRioController;
                boatCtr = mainScene.boatCtr;
                playerCtr = mainScene.playerCtr;
                adBuffManager = mainScene.adBuffManager;
                mgrBuff = mainScene.mgrBuff;
                joystick = mainScene.joystick;
                audioMgr = mainScene.audioMgr;
                guideManager = mainScene.guideManager;
            }
            // Set before AddEvent, so an override of AddEvent that triggers Awake again returns at
            // once.
            _isAwaked = true;
            AddEvent();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            RemoveEvent();
        }

        protected virtual void AddEvent()
        {

        }

        protected virtual void RemoveEvent()
        {

        }

        /// <summary>
        /// Assets are looked up by the type's name in the asset root.
        /// </summary>
        protected T GetSOAsset<T>() where T:ScriptableObject
        {
            return totalAssetSo.GetAsset<T>(typeof(T).Name);
        }

        protected T GetCSVTable<T>() where T : ScriptableObject
        {
            return totalCsvTablesSo.GetTable<T>();
        }
    }
}
