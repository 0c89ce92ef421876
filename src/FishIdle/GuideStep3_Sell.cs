/*
 * Runs the sell step. Wait moves straight to Guiding, and a transport boat entering WaitToLoad
 * while the cached state is Wait also starts it. Guiding shows the tip for three seconds, hides
 * it, and after three more seconds ends S3 and puts S4_Land in Wait.
 */
using System;
using System.Collections;
using DORLABEX.EventDispacher;
using UnityEngine;

namespace FishIdle
{
    public class GuideStep3_Sell:SysBase
    {
        public   GD_Step  Step;
        public   GD_State state;
        public string GuideTip_Key = "";
        public string GuideTipInfo = "运输船将鱼肉拉走卖钱。";

        protected override void Awake()
        {
            base.Awake();
            // Forced here, overwriting any inspector value.
            Step = GD_Step.S3_Sell;
        }

        protected override void AddEvent()
        {
            base.AddEvent();
            playerData.GD_Step.OnValueChangedTrigger.Add( Refresh );
            BoatMoveBehaviour.stateChange.Add( FRStateChanged );
        }


        protected override void RemoveEvent()
        {
            base.RemoveEvent();
            playerData.GD_Step.OnValueChangedTrigger.Remove( Refresh );
            BoatMoveBehaviour.stateChange.Remove( FRStateChanged );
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
                    StartCoroutine( StartGuiding() );
                    break;
                case GD_State.Over:
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Re-reads the state, so only a step still in Wait is promoted.
        /// </summary>
        private void WaitingCheck()
        {
            state = playerData.GD_Step.Get( Step );
            if ( state == GD_State.Wait )
            {
                new CMD_GUIDE_Step( Step, GD_State.Guiding ).Execute();
            }
        }


        /// <summary>
        /// 捕获出售的时刻，开始引导
        /// </summary>
        private void FRStateChanged( BoatMoveBehaviour.ShipState arg )
        {
            // Uses the cached state from the last Refresh or WaitingCheck, not a fresh read of
            // player data.
            if ( arg == BoatMoveBehaviour.ShipState.WaitToLoad && state == GD_State.Wait )
            {
                new CMD_GUIDE_Step( GD_Step.S3_Sell, GD_State.Guiding ).Execute();
            }
        }

        /// <summary>
        /// Timeline: tip shown at 0 s, hidden at 3 s, step finished at 6 s.
        /// </summary>
        IEnumerator StartGuiding()
        {
            guideManager.SetGuideTipStr( GuideTip_Key, GuideTipInfo );
            yield return new WaitForSeconds( 3 );
            guideManager.GuideTip.Set( false );
            yield return new WaitForSeconds( 3 );
            new CMD_GUIDE_Step( Step, GD_State.Over ).Execute();
            new CMD_GUIDE_Step( GD_Step.S4_Land, GD_State.Wait ).Execute();
        }
    }
}
