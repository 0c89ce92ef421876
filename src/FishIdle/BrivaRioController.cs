/*
 * Wires player data, ad, view and position events to gameplay flags and side effects. Init stores
 * the static instance, caches tables and derives the starting capacity-full, weapon-able and
 * graphics-quality states, and the handlers registered in AddEvent keep them current. A push-fish
 * event depends on pushState (set when the factory icon shows or the player moves to land),
 * EnablePUshFish and UsePushFishTrigger. Floating-reward deaths are counted per type, and every
 * adTimes-th one is queued for a reward view; these views open one at a time. Reward videos pause
 * cameras, audio and scaled time until the video closes.
 */
using System.Collections.Generic;
using UnityEngine;
using FishIdle;

using DG.Tweening;
using UnityEngine.Rendering;

using Cinemachine;
using UnityEngine.UI;
using DORLABEX.Advertisement;
using DORLABEX.EventDispacher;
using DORLABEX.Util;
using DL.View;
using DORLABEX.View;
using Debug = UnityEngine.Debug;
using AudioType = FishIdle.AudioType;
using DL.Cache;
using DORLABEX.Math;
using DORLABEX.UI;
using Manager;
using UnityEngine.Rendering.Universal;
using MoreMountains.NiceVibrations;
using PlayerData = FishIdle.PlayerData;
using Random = UnityEngine.Random;

namespace FishIdle
{
    public class BrivaRioController : SysBase
    {
        /// <summary>
        /// Static because the BindableProperty lambdas below read and write their backing fields
        /// through it, so it must be assigned before those properties are used.
        /// </summary>
        private static BrivaRioController instance;
        private bool pushState;
        public bool EnablePUshFish = true;
        private bool _isOnBoat = true;
        /// <summary>
        /// Rich-text sprite tags for the string helpers; arrIcon holds the same sprite tag that
        /// UpgradeValue writes inline.
        /// </summary>
        public static string goldIcon = "<sprite name=\"Smiling face with smiling eyes\">";
        public static string gemIcon = "<sprite name=\"1f60b\">";
        public static string fishIcon = "<sprite name=\"1f601\">";
        public static string arrIcon = "<sprite name=\"1f60d\">";


        public static string CorlorBrownFormate = "<color=#B14B16>{0}</color>";
        public static string CorlorGreenFormate = "<color=#1FD62F>{0}</color>";

        /// <summary>
        /// Copied into BuildingIconTrigger's static settings in Init, so later edits to these two
        /// fields do not reach it.
        /// </summary>
        public bool DelayIconTrigger = true;

        [Range(0, 10)] public float DelayIconTime = 5f;
        private BoatWeaponTable _boatWeaponTable;

        [SerializeField] private string percentage;

        /// <summary>
        /// Order matters: instance is assigned first because IsCapacityFull and WeaponAble go
        /// through it, and InitCapcityFull runs before InitWeaponAbleState, which reads
        /// IsCapacityFull.value. _isOnBoat is set directly here, so no playerSwichPos event fires.
        /// </summary>
        public void Init()
        {
            instance = this;
            Awake();
            _isOnBoat = true;
            _boatWeaponTable = totalCsvTablesSo.GetTable<BoatWeaponTable>();
            InitFR();

            InitCapcityFull();
            InitWeaponAbleState();
            InitGraphQuality();

            BuildingIconTrigger.DelayTrigger = DelayIconTrigger;
            BuildingIconTrigger.DelayTimer = DelayIconTime;
        }

        /// <summary>
        /// Every handler added here with order 1000 is removed again in RemoveEvent; both position
        /// handlers listen to playerSwichPos, which the IsOnBoat setter emits.
        /// </summary>
        protected override void AddEvent()
        {
            base.AddEvent();

            GlobalEvent.BuildingIconVisible.Add(OnObjectVisible, order: 1000);
            GlobalEvent.BuildingIconInVisible.Add(OnObjectInVisible, order: 1000);
            GlobalEvent.OnFloatingRewardDeath.Add(OnFRDeath, 1000);

            playerData.Boat_Fish.OnValueChangedTrigger.Add(HandleCapacityRatioChanged, 1000);
            playerData.BoatWeaponLevel.OnValueChangedTrigger.Add(HandleCapacityRatioChanged, 1000);

            playerData.fishPondLevel.OnValueChanged.Add(HandleFishPondLevel, 1000);

            AdService.current.onRewardVideoShow.Add(OnRewardVideoShow, 1000);
            AdService.current.onRewardVideoClosed.Add(OnRewardVideoClosed, 1000);

            GlobalEvent.playerSwichPos.Add(HandleLandPushFish, 1000);
            GlobalEvent.playerSwichPos.Add(HandleIsOnBoat, 1000);
            IsCapacityFull.OnValueChangedTrigger.Add(HandleIsCapcityFull, 1000);

            GlobalEvent.ShowLoadingEvent.Add(ShowLoading, 1000);

            ViewScriptBase.onViewOpened.Add(OnViewOpened_FR, 1000);
            ViewScriptBase.onViewClosed.Add(OnViewClosed_FR, 1000);
            playerData.dl_GraphQuality.OnValueChanged.Add(OnDLQualityChanged, 1000);
        }

        protected override void RemoveEvent()
        {
            base.RemoveEvent();

            GlobalEvent.BuildingIconVisible.Remove(OnObjectVisible);
            GlobalEvent.BuildingIconInVisible.Remove(OnObjectInVisible);
            GlobalEvent.OnFloatingRewardDeath.Remove(OnFRDeath);

            playerData.Boat_Fish.OnValueChangedTrigger.Remove(HandleCapacityRatioChanged);
            playerData.BoatWeaponLevel.OnValueChangedTrigger.Remove(HandleCapacityRatioChanged);
            playerData.fishPondLevel.OnValueChanged.Remove(HandleFishPondLevel);

            AdService.current.onRewardVideoShow.Remove(OnRewardVideoShow);
            AdService.current.onRewardVideoClosed.Remove(OnRewardVideoClosed);

            GlobalEvent.playerSwichPos.Remove(HandleLandPushFish);
            GlobalEvent.playerSwichPos.Remove(HandleIsOnBoat);

            IsCapacityFull.OnValueChangedTrigger.Remove(HandleIsCapcityFull);
            GlobalEvent.ShowLoadingEvent.Remove(ShowLoading);


            ViewScriptBase.onViewOpened.Remove(OnViewOpened_FR);
            ViewScriptBase.onViewClosed.Remove(OnViewClosed_FR);
            playerData.dl_GraphQuality.OnValueChanged.Remove(OnDLQualityChanged);
        }

        /// <summary>
        /// Unlocks skins whose condition the new pond level meets. Skin IDs are 1-based, so loop
        /// index i maps to ID i + 1.
        /// </summary>
        private void HandleFishPondLevel(int lv)
        {
            var data = playerData;
            var table = new SysBox().totalCsvTablesSo.GetTable<SkinTable>();
            var total = table.GetInfoLen();
            for (var i = 0; i < total; i++)
            {
                var no = i + 1;
                var infoByID = table.GetInfoByID(no);
                // Only locked skins change: those with no unlock type, or a Pond_Level type whose
                // unlockNum is at most lv. For lv = 3, a skin needing level 3 unlocks and one
                // needing level 4 stays locked.
                if (DataManager.GetBooatState(no, data, mgrSo) == SkinState._1_Lock)
                    if (infoByID.unlockType == UnLockType._0_NONE ||
                        (infoByID.unlockType == UnLockType.Pond_Level &&
                         infoByID.unlockNum <= lv)
                       )
                    {
                        var newState = SkinState._2_NotOwn;
                        // Skins with a system token become owned at once; all others become not
                        // owned.
                        if (infoByID.tokenType == TokenType._0_System) newState = SkinState._3_Own;
                        var cmd = new CMD_SKIN_ChangeState(no, newState);
                        cmd.Execute();
                    }
            }
        }

        /// <summary>
        /// playerSwichPos passes true for the boat, so moving to land marks a push as pending, the
        /// same as the factory icon becoming visible.
        /// </summary>
        private void HandleLandPushFish(bool isBoat, CustomFloatingJoystick joystick)
        {
            if (!isBoat) ApplayPushFish();
        }

        /// <summary>
        /// Re-enabling emits PushFishEvent at once if a push is pending, without the time and
        /// UsePushFishTrigger checks that ApplayPushFish makes; disabling only blocks later emits
        /// and leaves pushState as it is.
        /// </summary>
        public void PushFishAble(bool b)
        {
            if (b)
            {
                EnablePUshFish = true;
                if (pushState) GlobalEvent.PushFishEvent.Emit();
            }

            else
            {
                EnablePUshFish = false;
            }
        }

        private void OnObjectVisible(Building_Type arg)
        {
            if (Building_Type.Factory == arg) ApplayPushFish();
        }

        /// <summary>
        /// pushState is recorded even while pushing is disabled, so PushFishAble(true) can emit it
        /// later. The event also waits until more than 5 seconds of scaled game time have passed,
        /// and it is suppressed while UsePushFishTrigger is set.
        /// </summary>
        private void ApplayPushFish()
        {
            pushState = true;
            if (!EnablePUshFish) return;
            if (Time.time > 5f && !UsePushFishTrigger)
                GlobalEvent.PushFishEvent.Emit();
        }

        /// <summary>
        /// Only the factory icon hiding clears pushState; returning to the boat does not.
        /// </summary>
        private void OnObjectInVisible(Building_Type arg)
        {
            if (Building_Type.Factory == arg) pushState = false;
        }


        /// <summary>
        /// Assigns only on a change, so the setter's playerSwichPos event fires only on a real
        /// switch; returns the resulting state.
        /// </summary>
        public bool OnSwichPlayerPos(bool b)
        {
            if (b != IsOnBoat) IsOnBoat = b;
            return IsOnBoat;
        }

        public bool IsOnBoat
        {
            // Always emits playerSwichPos with the main scene's joystick, which drives
            // HandleLandPushFish and HandleIsOnBoat.
            set
            {
                _isOnBoat = value;
                GlobalEvent.playerSwichPos.Emit(_isOnBoat, mainScene.joystick);
            }

            get => _isOnBoat;
        }


        public bool UsePushFishTrigger { get; set; } = false;


        /// <summary>
        /// Scales the table's base attack by the buff ratio: a base of 100 with a ratio of 0.25
        /// gives 100 × 1.25 = 125.
        /// </summary>
        public HugeNum CalATK()
        {
            var bwt = _boatWeaponTable;

            var atk = bwt.CalBaseAtk();

            var ratio = mgrBuff.GetATKBuff();
            atk *= (HugeNum) (1 + ratio);
            return atk;
        }

        /// <summary>
        /// Divides the current factory amount by the cooldown, then multiplies by 5 and the general
        /// time value: amount 10, cooldown 2 and time value 1 give 10 / 2 × 5 × 1 = 25.
        /// </summary>
        public HugeNum FactoryEarnSpeed()
        {
            var timeScale = MBSingleton<DataManager>.Instance.GetGeneral().TimeValue;

            var table = this.GetCSVTable<FactoryTable>();

            return table.GetCurInfo().num /
                   (HugeNum) table.GetCD() *
                   5 * (HugeNum) timeScale;
        }


        public static string CurVlaue(HugeNum a)
        {
            return string.Format(CorlorBrownFormate, a.ToString());
        }

        public static string NextVlaue(HugeNum b)
        {
            return string.Format(CorlorGreenFormate, b.ToString());
        }

        /// <summary>
        /// Produces the same markup as CurVlaue(a) + arrIcon + NextVlaue(b), as a single string.
        /// </summary>
        public static string UpgradeValue(HugeNum a, HugeNum b)
        {
            return $"<color=#B14B16>{a.ToString()}</color><sprite name=\"1f60d\"><color=#1FD62F>{b.ToString()}</color>";
        }
        #region temp
        /// <summary>
        /// Starts at -1, so the first call always passes the throttle in PlayVibration.
        /// </summary>
        private float _lastVibrateTime = -1f;

        /// <summary>
        /// Truncates toward zero and pads to two digits: 0.5 gives "50%", 0.05 gives "05%", 0.999
        /// gives "99%" and 1.234 gives "123%".
        /// </summary>
        public static string FloatToPercentage(float f)
        {
            return ((int) (f * 100)).ToString("00") + "%";
        }

        void TestPercentage(float f)
        {
            percentage = BrivaRioController.FloatToPercentage(f);
        }

        public void PlayVibration()
        {
            if (playerData.Switch_Vibrator.value)
            {
                float time = Time.unscaledTime;

                // Drops calls less than 0.06 s apart in unscaled time, so the throttle still works
                // while Time.timeScale is 0.
                if (Mathf.Abs(time - _lastVibrateTime) < 60 / 1000f) return;
                _lastVibrateTime = time;
                MMVibrationManager.Haptic(HapticTypes.LightImpact, true, false);
            }
        }
        
        #endregion
        #region FR
        
        /// <summary>
        /// Death count per floating-reward type; only InitFR resets it, so the ad cadence carries
        /// on across the session.
        /// </summary>
        private Dictionary<FloatingRewardType, int> deathTimes;
        private FloatingRewardTable frTable;

        private void InitFR()
        {
            deathTimes = new Dictionary<FloatingRewardType, int>();
            frTable = this.GetCSVTable<FloatingRewardTable>();
        }

        /// <summary>
        /// Every adTimes-th death of a type opens the reward view instead of granting the reward.
        /// With adTimes = 3, deaths 1 and 2 grant the normal reward directly through
        /// CMD_FR_GetReward, and death 3 queues the view.
        /// </summary>
        private void OnFRDeath(FloatingRewardType _type)
        {
            if (!deathTimes.TryGetValue(_type, out var t)) t = 0;

            t++;

            deathTimes[_type] = t;

            var info = frTable.GetByFRType(_type);

            if (t % info.adTimes == 0)
            {
                frUITypeQueue.Enqueue(_type);
                // A count of 1 means no reward view is showing, so this one opens now; otherwise
                // OnViewClosed_FR opens it after the earlier views close.
                if (frUITypeQueue.Count == 1) MainScene.OpenUI<UIFloatingReward_V, FloatingRewardType>("frtype", _type);
            }
            else
            {
                var cmd = new CMD_FR_GetReward(_type, false);
                cmd.Execute();
            }
        }

        /// <summary>
        /// The head is the type whose view is showing; it stays queued until that view closes.
        /// </summary>
        private Queue<FloatingRewardType> frUITypeQueue = new Queue<FloatingRewardType>();

        private void OnViewOpened_FR(ViewScriptBase arg)
        {
            // Views are matched by type name; buff updates pause while any reward view is open.
            if (string.Equals(arg.GetType().Name, "UIFloatingReward_V")) adBuffManager.canUpdate = false;
        }

        private void OnViewClosed_FR(ViewScriptBase arg)
        {
            if (string.Equals(arg.GetType().Name, "UIFloatingReward_V"))
            {
                // Removes the type whose view just closed and opens the next one, which stays at
                // the head; buff updates resume only once the queue is empty.
                frUITypeQueue.Dequeue();
                if (frUITypeQueue.Count > 0)
                {
                    var _type = frUITypeQueue.Peek();
                    MainScene.OpenUI<UIFloatingReward_V, FloatingRewardType>("frtype", _type);
                }
                else
                {
                    adBuffManager.canUpdate = true;
                }
            }
        }
        #endregion
        

        #region WeaponCapacityFull

        

        private bool isCapacityFull = true;

        /// <summary>
        /// The getter and setter go through the static instance, so they need Init to have assigned
        /// it.
        /// </summary>
        public BindableProperty<bool> IsCapacityFull = new BindableProperty<bool>(v => instance.isCapacityFull = v,
            () => instance.isCapacityFull, () => true, () => true);

        private BoatWeaponTable bwTable;

        private void InitCapcityFull()
        {
            bwTable = this.GetCSVTable<BoatWeaponTable>();
            var ratio = bwTable.CheckWareHouseRatio();
            // Full means the warehouse ratio is at least 1: a ratio of 1.0 is full and 0.99 is
            // not.
            isCapacityFull = ratio >= 1;
        }

        private void HandleCapacityRatioChanged()
        {
            var ratio = bwTable.CheckWareHouseRatio();
            var b = ratio >= 1;
            // Set is called only when the full state actually flips.
            if (IsCapacityFull.value != b) IsCapacityFull.Set(b);
        }
        #endregion
        
        #region WeaponAble

        private bool weaponAble = true;

        public BindableProperty<bool> WeaponAble = new BindableProperty<bool>(v => instance.weaponAble = v,
            () => instance.weaponAble, () => true, () => true);

        private void InitWeaponAbleState()
        {
            // Weapons are usable only on the boat while capacity is not full; this sets the
            // backing field without going through WeaponAble.Set.
            weaponAble = !IsCapacityFull.value && IsOnBoat;
        }

        private void HandleIsCapcityFull()
        {
            RefreshWeaponAble();
        }

        private void HandleIsOnBoat(bool isOn, CustomFloatingJoystick joystick)
        {
            RefreshWeaponAble();
        }

        private void RefreshWeaponAble()
        {
            // Reads the backing fields directly; the capacity handler and the position handler
            // both end up here, and Set runs only on a change.
            var b = !isCapacityFull && _isOnBoat;
            if (b != weaponAble) WeaponAble.Set(b);
        }
        #endregion
        #region Res
        private Camera[] cams;

        private void OnRewardVideoShow(ArgShowAd arg1, ArgLoadAd arg2)
        {
            // Inactive cameras are replaced with null, so the array reused in OnRewardVideoClosed
            // holds only cameras that were active when the ad started.
            cams = FindObjectsOfType<Camera>();
            for (int i = 0; i < cams.Length; i++)
            {
                Camera cam = cams[i];
                if (null != cam && !cam.gameObject.activeSelf)
                {
                    cams[i] = null;
                }
            }

            MonoBase.SetActive(cams, false);

            audioMgr.Mute();

            // Pausing scaled time stops scaled-time updates such as Time.time for the length of
            // the ad.
            Time.timeScale = 0f;
        }

        /// <summary>
        /// Re-enables the cameras collected at show time and then clears the array; timeScale goes
        /// back to 1 whatever it was before the ad.
        /// </summary>
        private void OnRewardVideoClosed(bool arg1, ArgShowAd arg2, ArgLoadAd arg3)
        {
            MonoBase.SetActive(cams, true);

            cams = null;

            audioMgr.CancelMute();

            Time.timeScale = 1f;
        }
        #endregion

        #region Loading

        /// <summary>
        /// Seconds the loading view stays open.
        /// </summary>
        public float loadingDur = 0.8f;

        private void ShowLoading()
        {
            MainScene.OpenUI<UILoading_V>();
            // DOVirtual.DelayedCall ignores Time.timeScale by default, so the view still closes
            // while time is paused.
            DOVirtual.DelayedCall(loadingDur, () => { MainScene.ClosePanel<UILoading_V>(); });
        }
        #endregion
        #region graphics

        private void InitGraphQuality()
        {
            // The enum's integer value is used as the quality level index, so the enum order must
            // match the project's quality levels.
            QualitySettings.SetQualityLevel((int)playerData.dl_GraphQuality.value);
        }

        private void OnDLQualityChanged(DL_GraphQuality q)
        {
            QualitySettings.SetQualityLevel((int) q);
        }
        #endregion
    }
}
