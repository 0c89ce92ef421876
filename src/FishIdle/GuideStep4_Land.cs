/*
 * Runs the landing step. In NotStep and Wait the land trigger is off and the "locker" target
 * shown, so the player cannot land early; Wait moves straight to Guiding. Guiding turns the
 * trigger on, hides the locker, draws a line from the boat to the "aim" target and shows the tip.
 * Any player position switch while Guiding clears these, ends S4 and puts S5_BoatWeapon in Wait;
 * None and Over leave the trigger on and the locker hidden.
 */
using System;
using System.Collections;
using DORLABEX.EventDispacher;
using DL.UnityExtensions;
using DORLABEX.Util;
using UnityEngine;

namespace FishIdle
{
    public class GuideStep4_Land : SysBase
    {
        public GD_Step Step;
        public GD_State state;
        public string GuideTip_Key  = "";
        public string GuideTipInfo = "在这里登录我的小基地";

        protected override void Awake()
        {
            base.Awake();
            // Forced here, overwriting any inspector value.
            Step = GD_Step.S4_Land;
        }

        protected override void AddEvent()
        {
            base.AddEvent();
            playerData.GD_Step.OnValueChangedTrigger.Add( Refresh, 1000 );
            GlobalEvent.playerSwichPos.Add( HandLand, 1000 );
        }


        protected override void RemoveEvent()
        {
            base.RemoveEvent();
            playerData.GD_Step.OnValueChangedTrigger.Remove( Refresh );
            GlobalEvent.playerSwichPos.Remove( HandLand );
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
                    GuideLandLocker( false );
                    LandTrigger( true );
                    brivaRioController.PushFishAble(true);
                    break;
                case GD_State.NotStep:
                    LandTrigger( false );
                    GuideLandLocker( true );
                    break;
                case GD_State.Wait:
                    LandTrigger( false );
                    GuideLandLocker( true );
                    WaitingCheck();
                    break;
                case GD_State.Guiding:
                    StartCoroutine( StartGuiding() );
                    break;
                case GD_State.Over:
                    LandTrigger( true );
                    GuideLandLocker( false );
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Delegates to the manager, which finds and caches the scene's BoatLandTrigger.
        /// </summary>
        void LandTrigger( bool b )
        {
            guideManager.LandTrigger( b );
        }

        private void WaitingCheck()
        {
            state = playerData.GD_Step.Get( Step );
            if ( state == GD_State.Wait )
            {
                new CMD_GUIDE_Step( Step, GD_State.Guiding ).Execute();
            }
        }


        /// <summary>
        /// True shows the "locker" target, false hides it.
        /// </summary>
        void GuideLandLocker( bool b )
        {
            GuideManager.SetGuideTarget( Step, b, "locker" );
        }

        /// <summary>
        /// The land trigger must be on before the player can reach the aim target and fire
        /// playerSwichPos.
        /// </summary>
        IEnumerator StartGuiding()
        {
            LandTrigger( true );
            guideManager.DisEnableGuideTarget( Step, "locker" );
            var go = GuideManager.GetGuideTarget( Step, "aim" );
            guideManager.SetLine( boatCtr.transform, go.transform );
            guideManager.EnableGuideTarget( Step, "aim" );
            guideManager.SetGuideTipStr( GuideTip_Key, GuideTipInfo );
            yield return new WaitForSeconds( 2.5f );
        }

        /// <summary>
        /// isOnBoat is not checked, so any position switch during Guiding completes the step.
        /// </summary>
        private void HandLand( bool isOnBoat, CustomFloatingJoystick joystick )
        {
            // Reads the current value rather than the cached field.
            var state = playerData.GD_Step.Get( Step );
            if ( state == GD_State.Guiding )
            {
                guideManager.SetLine( null, null );
                guideManager.GuideTip.Set( false );
                guideManager.DisEnableGuideTarget( Step, "aim" );
                new CMD_GUIDE_Step( Step, GD_State.Over ).Execute();
                new CMD_GUIDE_Step( GD_Step.S5_BoatWeapon, GD_State.Wait ).Execute();
                GameAnalysis.GuideComplete( 3, "3-上岸引导" );
            }
        }
    }
}
