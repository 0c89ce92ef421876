/*
 * Singleton that keeps the main scene reference, the loaded config objects and a SysBox, and other
 * systems read the SysBox's playerData and tables through DataManager.Instance. SingletonAwake
 * calls Init only while mainScene is unset. Init must therefore have run before playerData,
 * GetTable, GetGeneral or CheckWSUnlock are used, because each of them dereferences _sysBox or
 * playerData without a null check. ConsumeGold is the shared check-then-subtract used to spend
 * gold.
 */
using DORLABEX.EventDispacher;
using DORLABEX.Logging;
using DORLABEX.Math;
using DORLABEX.Util;
using DL.UnityExtensions;
using DL.UnityExtensions.Event;
using DL.View;
using DORLABEX.View;
using FishIdle;
using Mkey;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace FishIdle
{
    /// <summary> 
    /// 管理数据与游戏的主要逻辑，以及一些系统逻辑
    /// 
    /// 主要用来存储临时游戏数据
    /// 
    /// </summary>
    public class DataManager : MBSingleton<DataManager>
    {
        public MainScene mainScene;

        /*游戏用的各种配置*/
        public DebugConf debugConf; //调试用的配置文件
        public PanelConf panelConf; //界面相关的配置
        public GameSettingConf gameSettingConf; //游戏设置相关的配置文件

        /// <summary>
        /// The null-conditional gives null until Init has created _sysBox, so any caller that
        /// dereferences playerData before Init will throw.
        /// </summary>
        public PlayerData playerData => _sysBox?.playerData;//玩家数据

        public SysBox _sysBox;//SO对象的管理类
        
        private DataManager()
        {
            
        }

        protected override void SingletonAwake()
        {
            // If mainScene already holds a value, Init is skipped and _sysBox and the three
            // configs keep whatever they had.
            if (null == mainScene)
            {
                Init();
            }
        }
        public void Init()
        {
            // The as-cast gives null when the registered "MainScene" script is not a MainScene,
            // and the mgrSo access below would then throw.
            mainScene = SceneScriptBase.GetSceneScript("MainScene") as MainScene;
            
            //贮存各种SO对象的盒子
            _sysBox = new SysBox();
            
            //各种配置
            TotalConfSO totalConfSo = mainScene.mgrSo.totalConfSO;
            // The configs come from the scene's own mgrSo, not from _sysBox.
            debugConf = totalConfSo.LoadConf<DebugConf>();
            panelConf = totalConfSo.LoadConf<PanelConf>();
            gameSettingConf = totalConfSo.LoadConf<GameSettingConf>();
     
        }
        /// <summary>
        /// 获取各种表格数据
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public T GetTable<T>() where T : ScriptableObject
        {
            return _sysBox.mgrSo.GetTable<T>();
        }
        
        /// <summary> 获取船皮肤的信息 </summary>
        public SkinState GetBooatState(int boatId)
        {
            return playerData.SkinStates.Get(boatId);
        }
        /// <summary> 获取船皮肤的信息 </summary>
        public static SkinState GetBooatState(int boatId, PlayerData playerData, MgrSO mgrSo)
        {
            return playerData.SkinStates.Get(boatId) ;
        }
        
        /// <summary> 加载scriptableObject </summary>
        private static  T Load<T>() where T : ScriptableObject
        {
            return Resources.Load<T>(typeof(T).Name);
        }

        #region 通用逻辑

        public bool ConsumeGold(HugeNum cost)
        {
            // The balance is checked before subtracting, so this method never takes gold below
            // zero. On false nothing changes: with a balance of 100 and a cost of 150 it returns
            // false and the balance stays 100.
            if (playerData.goldCount.value >= cost)
            {
                playerData.goldCount.Sub(cost);
                return true;
            }
            
            return false;
        }

        public void InitTimeData()
        {
            // Stores the current time in logoutTime as its string form.
            playerData.logoutTime.Set(TimeUtil.Now().ToString());
        }
        /// <summary>
        /// 清除所有存档
        /// </summary>
        public static void ClearAllPlayerPrefs()
        {
            PlayerPrefs.DeleteAll();
        }

        #endregion

        #region 存储的一些没必要做成单独类型的属性

        /// <summary> 
        /// 基础表格信息
        /// </summary>
        /// <returns></returns>
        public GeneralInfo GetGeneral()
        {
            // Only the first row (index 0) of the general table is ever read.
            return _sysBox.totalCsvTablesSo.GetTable<GeneralTable>().GetInfoByIndex(0);
        }
        public bool CheckWSUnlock(int i)
        {
            return _sysBox.totalCsvTablesSo.GetTable<WorkShopTable>().GetWSUnlock(i);
        }
        #endregion       
    }
}
