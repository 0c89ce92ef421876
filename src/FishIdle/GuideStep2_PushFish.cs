/*
 * Runs the push-fish step. In Wait it re-checks the warehouse ratio from BoatWeaponTable on each
 * Boat_Fish change and moves to Guiding once the ratio reaches 1. Guiding draws a line from the
 * boat to the "aim" target, shows the tip and blocks pushing for about two seconds. A push event
 * while Guiding clears tip and line, then three seconds later ends S2 and puts S4_Land in Wait, so
 * S3_Sell is not started from here.
 */
using System;
using System.Collections;
using DG.Tweening;
using DL.Config;
using DL.UnityExtensions;
using DORLABEX.Util;
using UnityEngine;

namespace FishIdle
{
    public class GuideStep2_PushFish:SysBase
    {
        public GD_Step    Step;
        public GD_State   state;
        public string GuideTip_Key = "";
        public string GuideTipInfo = "将撞到的鱼运回家，放在加工厂内，把鱼变成鱼肉";
        /// <summary>
        /// Loaded in Awake because WaitingCheck needs it for the warehouse ratio.
        /// </summary>
        private BoatWeaponTable table;

        protected override void Awake()
        {
            base.Awake();
            Step = GD_Step.S2_PushFish;
            Enum.TryParse( "S2_PushFish", out Step );
            table = this.GetCSVTable<BoatWeaponTable>();
        }

        protected override void AddEvent()
        {
            base.AddEvent();
            playerData.GD_Step.OnValueChangedTrigger.Add( Refresh );
            playerData.Boat_Fish.OnValueChangedTrigger.Add( WaitingCheck );
            GlobalEvent.PushFishEvent.Add( OnPushFishEvent );
        }


        protected override void RemoveEvent()
        {
            base.RemoveEvent();
            playerData.GD_Step.OnValueChangedTrigger.Remove( Refresh );
            playerData.Boat_Fish.OnValueChangedTrigger.Remove( WaitingCheck );
            GlobalEvent.PushFishEvent.Remove( OnPushFishEvent );
        }

        

        private void Start()
        {
            Refresh();
        }

        private void Refresh( GD_Step arg )
        {
            if ( arg == Step )
            {
                Refresh();
            }
        }


        private void Refresh()
        {
            state = playerData.GD_Step.Get( Step );

            switch ( state )
            {
                case GD_State.None:
                    guideManager.DisEnableGuideTarget( Step, "aim" );
                    // Outside the guide pushing fish is allowed; NotStep and Wait block it until
                    // guidance starts.
                    brivaRioController.PushFishAble(true);
                    break;
                case GD_State.NotStep:
                    brivaRioController.PushFishAble(false);
                    break;
                case GD_State.Wait:
                    brivaRioController.PushFishAble(false);
                    // Checks at once in case the warehouse is already full on entering Wait.
                    WaitingCheck();
                    break;
                case GD_State.Guiding:
                    StartCoroutine( StartGuiding() );
                    break;
                case GD_State.Over:
                    brivaRioController.PushFishAble(true);
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        
        IEnumerator StartGuiding()
        {
            // Waits one frame before reading scene objects and blocking pushes.
            yield return null;
            brivaRioController.PushFishAble(false);
            guideManager.GuideTip.Set(false);
            var go = GuideManager.GetGuideTarget( Step, "aim" );
            var start = MBSingleton<DataManager>.Instance.mainScene.boatCtr.transform;
            var end = go.transform;
            guideManager.SetLine(start,end);
            guideManager.SetGuideTipStr( GuideTip_Key, GuideTipInfo );
            yield return new WaitForSeconds( 2f );
            // Pushing is allowed again after the two seconds, so OnPushFishEvent can complete the
            // step.
            brivaRioController.PushFishAble(true);
        }


        private void WaitingCheck()
        {
            state = playerData.GD_Step.Get( Step );
            if ( state == GD_State.Wait )
            {
                // A ratio of 0.8 keeps waiting; 1 or more starts guidance.
                var rt = table.CheckWareHouseRatio();
                if ( rt >= 1 )
                {
                    new CMD_GUIDE_Step( Step, GD_State.Guiding ).Execute();
                }
            }
        }


        private void OnPushFishEvent()
        {
            state = playerData.GD_Step.Get( Step );
            if ( state == GD_State.Guiding )
            {
                guideManager.GuideTip.Set( false );
                guideManager.SetLine( null, null );
                // The step stays Guiding during these three seconds before the delayed call ends
                // it.
                DOVirtual.DelayedCall(3f,(() =>
                {
                    guideManager.GuideTip.Set( false );
                    new CMD_GUIDE_Step( Step, GD_State.Over ).Execute();
                    new CMD_GUIDE_Step( GD_Step.S4_Land, GD_State.Wait ).Execute();
                    GameAnalysis.GuideComplete( 2, "2-交鱼引导" );
                }));
                
            }
        }
    }
}
