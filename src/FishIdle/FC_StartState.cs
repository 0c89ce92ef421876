/*
 * Entry state that syncs the factory panel with player data and then moves straight on to
 * FullFishMat, NoFish or Work. It seeds oldValue_L and oldValue_R so that later change callbacks
 * compute deltas from the current counts, not from zero. Every path through Enter ends in
 * ChangeState, so it subscribes to no events.
 */
using System;
using DORLABEX.Math;
using DORLABEX.Util;
using DL.UnityExtensions;

namespace FishIdle
{
    public class FC_StartState : FC_BaseState, FSM.IState<FCStateId>
    {
        public FC_StartState(FactoryWorkCtr ctr) : base(ctr) { }

        public FCStateId StateId => FCStateId.Start;

        public void Enter()
        {
            refs.L_JumpNum.SetAlpha(0f);
            refs.R_JumpNum.SetAlpha(0f);

            refs.oldValue_L = playerData.FC_Fish.value;
            refs.oldValue_R = playerData.FC_FishMaterial.value;

            refs.Double(_sysBox.adBuffManager.GetBuff(CDTimerType.AD_FC) > 0);
            refs.L_Numtext = playerData.FC_Fish.value;
            refs.R_Numtext = playerData.FC_FishMaterial.value;
            refs.tipContainer.gameObject.SetActive(false);
            refs.StopWork();

            // Full is tested before empty, so a store that is full while no fish are left still
            // lands in FullFishMat.
            if ( _factoryTable.IsFishMatFull())
            {
                ChangeState(FCStateId.FullFishMat);
                return;
            }
            if (playerData.FC_Fish.IsZeroOrNegative())
            {
                ChangeState(FCStateId.NoFish);
                return;
            }
            ChangeState(FCStateId.Work);
        }

        public void Update()
        {
            
        }

        public void Exit()
        {
            
        }
    }
}
