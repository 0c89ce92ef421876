/*
 * Runs the last step, which needs the player off the boat. Guiding while still on board falls back
 * to Wait, and Wait moves to Guiding once IsOnBoat is false, at refresh or when a position switch
 * reports landing. Guiding waits two seconds, then shows the "aim" target, a line from the player
 * and the first tip. Opening UIBoatWeapon_V while Guiding clears line and target and swaps to the
 * second tip; closing it shows the final tip and three seconds later ends S5, puts S6_PondHouse in
 * Wait and opens UIGuideEnd_V. GuideManager then sets GD_Over, clearing the guide visuals.
 */
using System;
using System.Collections;
using DORLABEX.EventDispacher;
using DL.UnityExtensions;
using DORLABEX.Util;
using DL.View;
using DORLABEX.View;
using DG.Tweening;
using DORLABEX.UI;
using UnityEngine;

namespace FishIdle
{
    public class GuideStep5_BoatWeapon : SysBase
    {
        public   GD_Step   Step =GD_Step.S5_BoatWeapon;
        public   GD_State  state;
        public string GuideTip_Key   = "";
        public string GuideTipInfo   = "升级军事船";
        /// <summary>
        /// Second and third tip texts; their keys are empty, so SetGuideTipStr shows these
        /// literals.
        /// </summary>
        public string GuideTip_Key_2 = "";
        public string GuideTipInfo_2 = "开着小船欢乐的去撞鱼吧";
        public string GuideTip_Key_3 = "";
        public string GuideTipInfo_3 = "恭喜！新手引导结束，开始你的撞鱼生涯吧！";

        protected override void Awake()
        {
            base.Awake();
            Step = GD_Step.S5_BoatWeapon;
        }

        protected override void AddEvent()
        {
            base.AddEvent();
            playerData.GD_Step.OnValueChangedTrigger.Add( Refresh,1000 );
            GlobalEvent.playerSwichPos.Add( HandelSwitchPos ,1000);
            playerData.BoatWeaponLevel.OnValueChangedTrigger.Add(HandleBoatWeaponUpgrade,1000);
            ViewScriptBase.onViewOpened.Add( OnViewOpened ,1000);
            ViewScriptBase.onViewClosed.Add( OnViewClosed ,1000);
        }
        
        
        protected override void RemoveEvent()
        {
            base.RemoveEvent();
            playerData.GD_Step.OnValueChangedTrigger.Remove( Refresh );
            GlobalEvent.playerSwichPos.Remove( HandelSwitchPos );
            playerData.BoatWeaponLevel.OnValueChangedTrigger.Remove( HandleBoatWeaponUpgrade );
            ViewScriptBase.onViewOpened.Remove( OnViewOpened );
            ViewScriptBase.onViewClosed.Remove( OnViewClosed );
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
                    break;
                case GD_State.NotStep:
                    guideManager.DisEnableGuideTarget( Step, "aim" );
                    break;
                case GD_State.Wait:
                    guideManager.DisEnableGuideTarget( Step, "aim" );
                    WaitingCheck();
                    break;
                case GD_State.Guiding:
                    // Guidance needs the player ashore; on board the step returns to Wait until
                    // HandelSwitchPos sees a landing.
                    if ( !brivaRioController.IsOnBoat )
                    {
                        StartCoroutine( StartGuiding() );
                    }
                    else
                    {
                        new CMD_GUIDE_Step( Step, GD_State.Wait ).Execute();
                    }
                    break;
                case GD_State.Over:
                    guideManager.DisEnableGuideTarget( Step, "aim" );
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }


        private void WaitingCheck()
        {
            state = playerData.GD_Step.Get( Step );
            if ( state == GD_State.Wait )
            {
                if ( !brivaRioController.IsOnBoat )
                {
                    new CMD_GUIDE_Step( Step, GD_State.Guiding ).Execute();
                }
            }
        }


        /// <summary>
        /// Only a switch to shore (isOnBoat false) while Waiting starts guidance.
        /// </summary>
        private void HandelSwitchPos( bool isOnBoat, CustomFloatingJoystick joystick )
        {
            var state = playerData.GD_Step.Get( Step );
            if ( !isOnBoat && state == GD_State.Wait )
            {
                new CMD_GUIDE_Step( Step, GD_State.Guiding ).Execute();
            }
        }

        IEnumerator StartGuiding()
        {
            yield return new WaitForSeconds( 2 );
            guideManager.EnableGuideTarget( Step, "aim" );
            var go = GuideManager.GetGuideTarget( Step, "aim" );
            // A missing or destroyed target skips the line but still shows the tip.
            if ( go )
            {
                guideManager.SetLine( playerCtr.transform, go.transform );
            }

            guideManager.SetGuideTipStr( GuideTip_Key, GuideTipInfo );
            yield return null;
        }


        void HandleBoatWeaponUpgrade()
        {
            
        }

    
        void OnViewOpened(ViewScriptBase arg)
        {
            // Matches the view by its runtime class name, so renaming that class stops this
            // handler firing.
            if ( string.Equals( arg.GetType().Name, "UIBoatWeapon_V" ) )
            {
                var state = playerData.GD_Step.Get( Step );
                //两部分同时发送
                if ( state == GD_State.Guiding )
                {
                    guideManager.LandTrigger( true );
                    guideManager.GuideTip.Set( false );
                    // After one second the second tip is set only if the tip is still hidden.
                    DOVirtual.DelayedCall( 1, (() =>
                    {
                        if ( !guideManager.GuideTip.value )
                        {
                            guideManager.SetGuideTipStr( GuideTip_Key_2, GuideTipInfo_2 );
                        }
                    }) );
                    guideManager.SetLine( null, null );
                    guideManager.DisEnableGuideTarget( Step, "aim" );
                }
            }
        }


        private void OnViewClosed( ViewScriptBase arg )
        {
            if ( string.Equals( arg.GetType().Name, "UIBoatWeapon_V" ) )
            {
                var state = playerData.GD_Step.Get( Step );
                if ( state == GD_State.Guiding )
                {
                    
                    guideManager.SetLine( null, null );
                    guideManager.DisEnableGuideTarget( Step, "aim" );
                    guideManager.GuideTip.Set( false );
                    // The final tip is visible from 0.3 s to 3 s after closing, about 2.7 s.
                    DOVirtual.DelayedCall( 0.3f, (() =>
                    {
                        guideManager.SetGuideTipStr(GuideTip_Key_3, GuideTipInfo_3 );
                    }) );
                    DOVirtual.DelayedCall( 3f, (() =>
                    {
                        guideManager.GuideTip.Set( false ); 
                        // Setting Over here makes GuideManager mark the whole guide as finished.
                        new CMD_GUIDE_Step( Step, GD_State.Over ).Execute();
                        new CMD_GUIDE_Step( GD_Step.S6_PondHouse, GD_State.Wait ).Execute();
                        GameAnalysis.GuideComplete( 4, "4-升级武器船" );
                        MainScene.OpenUI<UIGuideEnd_V>();
                    }) );
                }

            }
        }
    }
}
