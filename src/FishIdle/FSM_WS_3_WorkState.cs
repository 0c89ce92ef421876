/*
 * Production state. Each frame it counts a cooldown down, speeding it up while the workshop ad
 * buff is active, and shows progress on the bar. When the cooldown ends it runs one work command
 * and then moves to FullProduct or NoFishMat, or restarts the cooldown. It also shows or hides the
 * double-speed indicator from the buff value and buff events.
 */
using DORLABEX.Util;
using FishIdle.FSM;
using UnityEngine;

namespace FishIdle
{
    public class FSM_WS_3_WorkState : WS_BaseState, IState<FSM_WS_StateId>, IChangeState<FSM_WS_StateId>
    {
        /// <summary>
        /// Seconds left in the current cycle, scaled by speed. It is reset to fullCD on Enter and
        /// after each completed cycle.
        /// </summary>
        float cd;
        private CMD_WS_WorkOnce cmd;
        public FSM_WS_StateId StateId { get; } = FSM_WS_StateId.Work;

        public FSM_WS_3_WorkState(WSWorkCtr ctr):base(ctr)
        {
            // The command is built once per state instance with this workshop's id and table, and
            // is reused for every cycle.
            cmd= new CMD_WS_WorkOnce(ws_id,table);
        }
        
        private float fullCD => table.GetCD(ws_id);
        
        /// <summary>
        /// Any positive remaining AD_WS buff doubles the speed. With fullCD at 10, a cycle then
        /// takes 5 real seconds instead of 10.
        /// </summary>
        private float speed
        {
            get
            {
                if(sysBox.adBuffManager.GetBuff(CDTimerType.AD_WS) > 0)
                {
                    return 2f;
                }else return 1f;
            }
        }

        private float Bar
        {
            set
            {
                value = Mathf.Clamp01(value);
                refs.bar.fillAmount = value;
            }
        }

        public void Enter()
        {
            AddEvents();
            Bar = 0;
            cd  = fullCD;
            bool b1 = sysBox.adBuffManager.GetBuff(CDTimerType.AD_WS) > 0;
            refs.Double(b1);
        }

        protected override void AddEvents()
        {
            base.AddEvents();
            GlobalEvent.AdDoubleBuff.Add(OnDoubleChanged);
        }

        protected override void RemoveEvents()
        {
            base.RemoveEvents();
            GlobalEvent.AdDoubleBuff.Remove(OnDoubleChanged);
        }

        private void OnDoubleChanged(CDTimerType arg1 , float arg2)
        {
            if (CDTimerType.AD_WS == arg1)
            {
                refs.Double(arg2 > 0);
            }
        }

        public void Update()
        {
            // Any time past zero is dropped on reset rather than carried over, so each cycle
            // starts a full fullCD.
            cd-= Time.deltaTime*speed;
            if (cd <= 0)
            {
               cmd.Execute(); 
               // Full is checked before fish material, which matches the order used by the Start
               // state.
               if(IsProductFull())
               {
                   ChangeState(FSM_WS_StateId.FullProduct);
               }else if (!IsHavFishMat())
               {
                   ChangeState(FSM_WS_StateId.NoFishMat);
               }else
               {
                   // Only when work continues are the bar set to full and the cooldown reset.
                   // Leaving the state skips both.
                   Bar = 1;
                   cd  = fullCD;
               }
            }
            else
            {
                // Progress is the elapsed fraction. With cd at 2.5 of 10, the bar is 1 - 0.25 =
                // 0.75.
                float barValue = 1-cd / fullCD;
                Bar = barValue;
            }
        }

        public void Exit()
        {
            RemoveEvents();
            // Unsubscribes from the ad buff event as well as the data events, then stops the work
            // display on every exit.
            refs.StopWork();
        }
    }
}
