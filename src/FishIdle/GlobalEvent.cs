/*
 * Every game-wide event is a static field here, so a script can raise or listen to an event
 * through GlobalEvent without a reference to the sender. The type arguments are what each listener
 * receives, in order. The regions group the events into app lifecycle, input and UI, fish and
 * boat, and factory, transport and buffs.
 */
using System;
using DORLABEX.EventDispacher;
using DORLABEX.Math;
using UnityEngine;

namespace FishIdle
{
    /// <summary>
    /// The game's event bus: one static signal per event. The fields are not readonly, because a
    /// LazySignal is a struct that creates its backend on the first Add. Names keep the callers'
    /// spelling.
    /// </summary>
    public static class GlobalEvent
    {
        #region app
        /// <summary>
        /// These fields are static structs. Copying one into a local and adding a listener to the
        /// copy would build the backend on the copy, not on this field. Always add, remove and emit
        /// through GlobalEvent's field itself.
        /// </summary>
        public static LazySignal<bool> OnApplicationFocusEvent;
        public static LazySignal<bool> OnApplicationPauseEvent;
        public static LazySignal OnApplicationQuitEvent;
        public static LazySignal<DateTime> OnCrossDays;
        public static LazySignal OnLanguageChanged;
        public static LazySignal onSaveDataWillWriteToFile;
        public static LazySignal<bool> ShowCheatDoor;
        public static LazySignal ShowLoadingEvent;
        #endregion

        #region input / UI
        public static LazySignal<bool> JoystickTouchEvent;
        public static LazySignal<bool> TriggerUIEvent;
        /// <summary>
        /// Listeners receive two arguments, the bool first and then the joystick.
        /// </summary>
        public static LazySignal<bool, CustomFloatingJoystick> playerSwichPos;
        public static LazySignal<Building_Type> BuildingIconVisible;
        public static LazySignal<Building_Type> BuildingIconInVisible;
        public static LazySignal<int, bool> WSLockTipTrigger;
        public static LazySignal<Vector3, Action> onCreateEffecExp;
        #endregion

        #region fish / boat
        public static LazySignal<int> AwakeFish;
        public static LazySignal<FishBase> FishAttackEvent;
        public static LazySignal<FishBase> OnRodFish;
        public static LazySignal<FishBase> RodFishOver;
        public static LazySignal ShakAttackEvent;
        public static LazySignal onFishAboard;
        public static LazySignal PushFishEvent;
        public static LazySignal PushOneFish;
        public static LazySignal fishUnloadCompleted;
        public static LazySignal Fish2Factory;
        public static LazySignal<Transform, Collider> SecondaryWeapon;
        public static LazySignal WeaponSizeChanged;
        public static LazySignal<float> TriggerFirstBoadJointDis;
        public static LazySignal<FloatingRewardType> OnFloatingRewardDeath;
        #endregion

        #region factory / transport / buffs
        public static LazySignal<FCStateId> OnFCStateChanged;
        public static LazySignal OnFCWorkOnce;
        public static LazySignal BotFlyFish;
        /// <summary>
        /// Four arguments, passed in this order: a Transform, an int, a Vector3 and a float.
        /// </summary>
        public static LazySignal<Transform, int, Vector3, float> TriggerFactoryFlyFish;
        public static LazySignal<HugeNum> onCargoBoatSaleComplete;
        /// <summary>
        /// The first argument is the buff timer kind, whose save key is built from its member name.
        /// The second is a float.
        /// </summary>
        public static LazySignal<CDTimerType, float> AdDoubleBuff;
        #endregion
    }
}
