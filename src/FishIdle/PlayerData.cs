using System;
using UnityEngine;
using DL;
using DORLABEX.EventDispacher;
using DORLABEX.Util;
using DL.Sound;
using FishIdle;
using Newtonsoft.Json;
using DORLABEX.Math;

namespace FishIdle
{
    public class PlayerData : SysBase
    {
        public IndexProperty<CDTimerType, float> ADBUFF_Timer = new IndexProperty<CDTimerType, float>(
            exists: t => _save.ADBUFF_TimerExists(t),
            get:    t => _save.ADBUFF_TimerGet(t),
            set:    (t, f) => _save.ADBUFF_TimerSet(t, f),
            fallback: t => 0f   // 不存在时回 0
        );
        public IntProperty FactoryLv = new IntProperty(
            value => { _save.FactoryLevel = value; },
            () => _save.FactoryLevel,
            () => _save.FactoryLevelExists(),
            1);
        public HugeNumProperty FC_Fish = new HugeNumProperty(
            value => { _save.FC_Fish = value; },
            () => _save.FC_Fish,
            () => _save.FC_FishExists(),
            HugeNum.zero);
        public HugeNumProperty FC_FishMaterial = new HugeNumProperty(
            value => { _save.FC_FishMaterial = value; },
            () => _save.FC_FishMaterial,
            () => _save.FC_FishMaterialExists(),
            HugeNum.zero);
        public BindableProperty<bool> UAVUnlcok = new BindableProperty<bool>(
            value => { _save.UAVUnlock = value; },
            () => _save.UAVUnlock,
            () => _save.UAVUnlockExists(),
            () => { return false; });
        public HugeNumProperty FC_Bot_FishMaterial = new HugeNumProperty(
            value => { _save.FC_Bot_FishMaterial = value; },
            () => _save.FC_Bot_FishMaterial,
            () => _save.FC_Bot_FishMaterialExists(),
            HugeNum.zero);
        public IntProperty fishPondLevel = new IntProperty(
            value => { _save.FishPondLevel = value; },
            () => _save.FishPondLevel,
            () => _save.FishPondLevelExists(),
            1);
        public IntProperty CurrentExp = new IntProperty(
            value => { _save.CurrentExp = value; }, 
            () => _save.CurrentExp, 
            () => _save.CurrentExpExists(), 0);
        public FlockSaveItemArrProperty flockSaveData = new FlockSaveItemArrProperty(
            value => { _save.FlockData = value; },
            () => _save.FlockData,
            () => _save.FlockDataExists());
        public FishSavItemArrProperty fishSavdata = new FishSavItemArrProperty(
            value => { _save.FishCdData = value; },
            () => _save.FishCdData,
            () => _save.FishCdDataExists());
        public BindableProperty<bool> GD_Over = new BindableProperty<bool>(
            value => { _save.GD_Over = value; },
            () => _save.GD_Over,
            () => _save.GD_OverExists(),
            () => { return false; });
        public IndexProperty<GD_Step, GD_State> GD_Step = new IndexProperty<GD_Step, GD_State>(
            exists: i => _save.GD_StepExists(i), 
            get:    i => _save.GD_StepGet(i),
            set:    (i, v) => _save.GD_StepSet(i, v),
            fallback: i => i == FishIdle.GD_Step.S1_Input ? FishIdle.GD_State.Wait : FishIdle.GD_State.NotStep);

        public IntProperty FreighterStage = new IntProperty(
            value => { if (_save != null) _save.FreighterID = value; }, // setter
            () => _save.FreighterID,                                     // getter
            () => _save.FreighterIDExists(),                             // exists
            1);                                                          // fallback
            
        public IntProperty FreighterLevel = new IntProperty(
            value => { if (_save != null) _save.FreighterLevel = value; }, // setter
            () => _save.FreighterLevel,                                     // getter
            () => _save.FreighterLevelExists(),                             // exists
            1);  

        private static SaveScript_Enum _save;
        private bool isInited;
        private static bool isDirty;
        public bool IsInited
        {
            get { return isInited; }
        }

        public BindableProperty<DL_GraphQuality> dl_GraphQuality = new BindableProperty<DL_GraphQuality>(
            v => { _save.DL_GraphQuality = v; },
            () => _save.DL_GraphQuality,
            () => _save.DL_GraphQualityExists(),
            () =>
            {
                //查询机型
                if (AppUtil.IsLowPerformanceDevice())
                {
                    return DL_GraphQuality.Low;
                }
                return DL_GraphQuality.Medium;
            }
        );

        public HugeNumProperty goldCount = new HugeNumProperty(
            v => { if (_save != null) _save.GoldCount = v; },
            () => _save.GoldCount,
            () => _save.GoldCountExists(),
            HugeNum.zero);
        public IntProperty Gem = new IntProperty(
            v => { if (_save != null) _save.GemCount = v; },
            () => _save.GemCount,
            () => _save.GemCountExists(),
            0);
        
        /// <summary>
        /// 拍卖船船鱼
        /// </summary>
        public HugeNumProperty Boat_Fish = new HugeNumProperty(
            v => { if (_save != null) _save.Boat_Fish = v; },
            () => _save.Boat_Fish,
            () => _save.Boat_FishExists(),
            default);
        
        public DicIntIntProperty Boat_FishDic = new DicIntIntProperty(
            v => { _save.Boat_FishDic = v; },
            () => _save.Boat_FishDic,
            () => _save.Boat_FishDicExists());
        
        public BindableProperty<string> logoutTime = new BindableProperty<string>(
            v => { if (_save != null) _save.LogoutTime = v; },
            () => _save.LogoutTime,
            () => _save.LogoutTimeExists(),
            () => TimeUtil.Now().ToString());

        public BindableProperty<float> offlineTotalTime = new BindableProperty<float>(
            v => { if (_save != null) _save.OfflineTotalTime = v;},
            () => (float)_save.OfflineTotalTime,
            () => _save.OfflineTotalTimeExists(),
            () => 0f);
        
        public IntProperty runningTime = new IntProperty(
            v => { if (_save != null) _save.RunningTime = v; },
            () => _save.RunningTime,
            () => _save.RunningTimeExists(),
            0);

        /// <summary>
        /// 音乐开关
        /// </summary>
        public BindableProperty<bool> Switch_Music = new BindableProperty<bool>(
            v => { _save.Switch_Music = v; },
            () => _save.Switch_Music,
            () => _save.Switch_MusicExists(),
            () =>
            {
                return true;
            }
        );
        
        /// <summary>
        /// 震动开关
        /// </summary>
        public BindableProperty<bool> Switch_Vibrator = new BindableProperty<bool>(
            v => { _save.Switch_Vibrator = v; },
            () => _save.Switch_Vibrator,
            () => _save.Switch_VibratorExists(),
            () =>
            {
                return true;
            }
        );

        public IntProperty BoatWeaponID = new IntProperty(
            v => { if (_save != null) _save.BoatWeaponID = v; },
            () => _save.BoatWeaponID,
            () => _save.BoatWeaponIDExists(),
            1);
        public IntProperty BoatWeaponLevel = new IntProperty(
            v => { if (_save != null) _save.BoatWeaponLevel = v; },
            () => _save.BoatWeaponLevel,
            () => _save.BoatWeaponLevelExists(),
            1);
        public IntProperty CurSkinID = new IntProperty(
            v => { if (_save != null) _save.CurSkinID = v; },
            () => _save.CurSkinID,
            () => _save.CurSkinIDExists(),
            1);
        
        public IndexProperty<int, SkinState> SkinStates = new IndexProperty<int, SkinState>(
            exists: i => _save.SkinStatesExists(i), 
            get:    i => _save.SkinStatesGet(i),
            set:    (i, v) => _save.SkinStatesSet(i, v),
            fallback: i => SkinState._1_Lock);
        
        
        public IndexProperty<int, WSState> WS_States = new IndexProperty<int, WSState>(
            exists: i => _save.WS_StatesExists(i), 
            get:    i => _save.WS_StatesGet(i),
            set:    (i, v) => _save.WS_StatesSet(i, v),
            fallback: i => i == 2 ? WSState.Plan : (i == 1 ? WSState.Lock: WSState.NoPlan));

        public IndexProperty<int, int> WS_Level = new IndexProperty<int, int>(
            exists: i => _save.WS_LevlesExists(i), 
            get:    i => _save.WS_LevlesGet(i),
            set:    (i, v) => _save.WS_LevlesSet(i, v),
            fallback: i => 1);
        
        public IndexProperty<int, int> WS_Stage = new IndexProperty<int, int>(
            exists: i => _save.WS_StagesExists(i), 
            get:    i => _save.WS_StagesGet(i),
            set:    (i, v) => _save.WS_StagesSet(i, v),
            fallback: i => 1);
        
        public IndexHugeNumProperty<int> WS_FishMat = new IndexHugeNumProperty<int>(
            exists: i => _save.WS_FishMatExists(i), 
            get:    i => _save.WS_FishMatGet(i),
            set:    (i, v) => _save.WS_FishMatSet(i, v),
            fallback: i => HugeNum.zero);
        
        public IndexHugeNumProperty<int> WS_Product = new IndexHugeNumProperty<int>(
            exists: i => _save.WS_ProductExists(i), 
            get:    i => _save.WS_ProductGet(i),
            set:    (i, v) => _save.WS_ProductSet(i, v),
            fallback: i => HugeNum.zero);

        public int fishSpawnables(int fallback)
        {
            return _save.FishSpawnablesOrDefault(fallback);
        }

        public void SetFishSpawnables(int value)
        {
            _save.FishSpawnables = value;
        }

        public float GetFishRespawnWait(float fallback)
        {
            return _save.FishRespawnWaitOrDefault(fallback);
        }

        public void SetFishRespawnWait(float value)
        {
            _save.FishRespawnWait = value;
        }

        public bool TryGetRespawnLeaveTime(out DateTime time)
        {
            return _save.FishRespawnLeaveTimeQuery(out time);
        }

        public void SetRespawnLeaveTime(DateTime time)
        {
            _save.FishRespawnLeaveTime = time;
        }



        public void Init()
        {
            if (isInited)
            {
                return;
            }
#if UNITY_EDITOR
            string fileName = "game.sav";
#else
        string fileName = "game.sav";
#endif
            string encryptKey = "YOUR_SAVE_ENCRYPTION_KEY";
            _save = new SaveScript_Enum(fileName, encryptKey, true);
            isInited = true;
            InitAppVerLog();
        }

        protected override void AddEvent()
        {
            base.AddEvent();
            GlobalEvent.OnApplicationPauseEvent.Add(FlushPD, 1000, false);
            GlobalEvent.OnApplicationQuitEvent.Add(FlushPD, 1000, false);
            GlobalEvent.OnApplicationFocusEvent.Add(FlushPD, 1000, false);
        }

        protected override void RemoveEvent()
        {
            base.RemoveEvent();
            GlobalEvent.OnApplicationPauseEvent.Remove(FlushPD);
            GlobalEvent.OnApplicationQuitEvent.Remove(FlushPD);
            GlobalEvent.OnApplicationFocusEvent.Remove(FlushPD);
        }

        public void WriteToFile()
        {
            if (isInited)
            {
                GlobalEvent.onSaveDataWillWriteToFile.Emit();
                _save.Flush();
            }
        }
        
        #region Version
        void InitAppVerLog()
        {
            string appVer = AppUtil.AppVersion;
            string[] appVers = _save.AppVerLog;
            if (appVers == null || appVers.Length == 0)
            {
                _save.AppVerLog = new string[] { appVer };
            }
            else 
            {
                // 检查是否已存在
                int index = Array.FindIndex(appVers, v => v == appVer);
                if (index < 0)
                {
                    string[] newVers = new string[appVers.Length + 1];
                    Array.Copy(appVers, newVers, appVers.Length);
                    newVers[appVers.Length] = appVer;
                    _save.AppVerLog = newVers;
                }
            }
        }
        #endregion

        private void FlushPD()
        {
            if (isDirty)
            {
                GlobalEvent.onSaveDataWillWriteToFile.Emit();
                _save.Flush();
                isDirty = false;
            }
        }

        private void FlushPD(bool f)
        {
            if (isDirty)
            {
                _save.Flush();
                isDirty = false;
            }
        }

        public static void Save()
        {
            isDirty = true;
        }
    }
}
