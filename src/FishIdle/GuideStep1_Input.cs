/*
 * Runs the first guide step, reacting to S1_Input state changes and joystick touches. Wait hands
 * straight to Guiding; Guiding fades the joystick out, hides the boat info, shows the "input"
 * target and shows the tip after a delay. The first touch while Guiding restores the joystick,
 * ends S1 and puts S2_PushFish in Wait.
 */
using System;
using System.Collections;
using DL.UnityExtensions;
using UnityEngine;

namespace FishIdle
{
    //导航1
    public class GuideStep1_Input : SysBase
    {
        public GD_Step Step;
        public GD_State state;
        public string GuideTip_Key = "";
        public string GuideTipInfo = "哇，好多鱼呀，滑动屏幕用撞角撞鱼，讲船填满吧";
        /// <summary>
        /// Seconds between entering Guiding and the tip appearing.
        /// </summary>
        [Range( 1,5 )] public float delayTip = 3f;

        protected override void Awake()
        {
            base.Awake();
            // Step is forced here, so an inspector value is overwritten.
            Step = GD_Step.S1_Input;
            Enum.TryParse( "S1_Input", out Step );
        }

        protected override void AddEvent()
        {
            base.AddEvent();
            playerData.GD_Step.OnValueChangedTrigger.Add( Refresh );
            GlobalEvent.JoystickTouchEvent.Add( HandleTouch );
        }


        protected override void RemoveEvent()
        {
            base.RemoveEvent();
            playerData.GD_Step.OnValueChangedTrigger.Remove( Refresh );
            GlobalEvent.JoystickTouchEvent.Remove( HandleTouch );
        }


        private void Start()
        {
            Refresh();
        }

        /// <summary>
        /// Ignores changes to other steps.
        /// </summary>
        private void Refresh( GD_Step arg )
        {
            if ( arg == Step )
            {
                Refresh();
            }
        }

        /// <summary>
        /// Alpha only changes visibility; touches can still reach the joystick, which HandleTouch
        /// relies on.
        /// </summary>
        private void JoystickAlpha( float a )
        {

            joystick.GetOrAddComponent<CanvasGroup>().alpha = a;
        }

        private void Refresh()
        {
            state = playerData.GD_Step.Get( Step );

            switch ( state )
            {
                case GD_State.None:
                    guideManager.DisEnableGuideTarget( Step, "input" );
                    JoystickAlpha( 1f );
                    break;
                case GD_State.NotStep:
                    guideManager.DisEnableGuideTarget( Step, "input" );
                    JoystickAlpha( 0f );
                    break;
                case GD_State.Wait:
                    guideManager.DisEnableGuideTarget( Step, "input" );
                    JoystickAlpha( 0f );
                    new CMD_GUIDE_Step( Step, GD_State.Guiding ).Execute();
                    break;
                case GD_State.Guiding:
                    JoystickAlpha( 0f );
                    StartCoroutine( StartGuiding() );
                    break;
                case GD_State.Over:
                    guideManager.DisEnableGuideTarget( Step, "input" );
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// SetGuideTipStr turns the tip on, so it is hidden again at once; with delayTip 3 it
        /// appears three seconds later.
        /// </summary>
        IEnumerator StartGuiding()
        {
            guideManager.BoatInfoActive.Set( false );
            guideManager.SetGuideTipStr( GuideTip_Key, GuideTipInfo );
            guideManager.GuideTip.Set( false );
            guideManager.EnableGuideTarget( Step, "input" );
            yield return new WaitForSeconds( delayTip );
            guideManager.GuideTip.Set( true );
            yield return null;
        }


        /// <summary>
        /// Only a touch-down (arg true) while this step is Guiding completes it; later touches find
        /// the step Over and do nothing.
        /// </summary>
        private void HandleTouch( bool arg )
        {
            if ( arg && playerData.GD_Step.Get( Step ) == GD_State.Guiding )
            {
                guideManager.BoatInfoActive.Set( true );
                guideManager.DisEnableGuideTarget( Step, "input" );
                JoystickAlpha( 1 );
                new CMD_GUIDE_Step( Step, GD_State.Over ).Execute();
                new CMD_GUIDE_Step( GD_Step.S2_PushFish, GD_State.Wait ).Execute();
                GameAnalysis.GuideComplete( 1, "1-操作引导" );
            }
        }
    }
}
