/*
 * Entry state of a workshop's production state machine. On Enter it resets the number displays,
 * snapshots the current fish material and product, and stops any work animation. It then routes
 * unlocked workshops to FullProduct, Work or NoFishMat. Locked or unplanned workshops stay here,
 * and the state-change handler moves them to NoFishMat once the state becomes UnLock_Upgrade.
 */
using System;
using DORLABEX.Util;
using FishIdle.FSM;

namespace FishIdle
{
    public class FSM_WS_1_StartState : WS_BaseState, IState<FSM_WS_StateId>, IChangeState<FSM_WS_StateId>
    {
        public FSM_WS_StateId StateId { get; } = FSM_WS_StateId.Start;

        public FSM_WS_1_StartState(WSWorkCtr ctr) : base(ctr)
        {
        }

        public void Enter()
        {
            // Hides both jump-number labels and records the current fish material (left) and
            // product (right) as both old and displayed values, so later changes animate from the
            // present amounts.
            MonoBase.SetAlpha(refs.L_JumpNum, 0);
            MonoBase.SetAlpha(refs.R_JumpNum, 0);
            refs.oldValue_L     = playerData.WS_FishMat.Get(ws_id);
            refs.oldValue_R     = playerData.WS_Product.Get(ws_id);
            refs.L_Numtext      = playerData.WS_FishMat.Get(ws_id);
            refs.R_Numtext      = playerData.WS_Product.Get(ws_id);
            refs.tipContainer.gameObject.SetActive(false);
            refs.StopWork();
            // Subscribes before routing, so a workshop that stays here, such as a locked one,
            // still hears its state changes.
            AddEvents();

            // Fullness is checked before fish material, so a full warehouse goes to FullProduct
            // even when material is left. Any state not listed throws.
            switch (playerData.WS_States.Get(ws_id))
            {
                case WSState.UnLock_Upgrade:
                case WSState.Unlock_Advance:
                case WSState.Unlock_Max:
                    if (IsProductFull())
                        ChangeState(FSM_WS_StateId.FullProduct);
                    else
                    {
                        if (IsHavFishMat())
                        {
                            ChangeState(FSM_WS_StateId.Work);
                        }
                        else
                        {
                            ChangeState(FSM_WS_StateId.NoFishMat);
                        }
                    }
                    break;

                // These states leave the machine parked in Start and waiting for
                // OnWSStatesChanged.
                case WSState.None:
                case WSState.NoPlan:
                case WSState.Plan:
                case WSState.Lock:
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

        }


        /// <summary>
        /// Reacts only to this workshop's id. Only UnLock_Upgrade changes state. Advance and Max
        /// arriving here show a dialog, and an unknown value throws.
        /// </summary>
        protected override void OnWSStatesChanged(int _wsId , WSState state)
        {
            if (CheckId(_wsId))
            {
                switch (state)
                {
                    case WSState.None:
                        break;
                    case WSState.NoPlan:
                        break;
                    case WSState.Plan:
                        break;
                    case WSState.Lock:
                        break;
                    case WSState.UnLock_Upgrade:
                        // Goes to NoFishMat first, and that state's fish material handler starts
                        // work once material arrives.
                        ChangeState(FSM_WS_StateId.NoFishMat);
                        break;
                    case WSState.Unlock_Advance:
                    case WSState.Unlock_Max:
                        TableBase<WorkShopInfo>.DisplayDialog("不应该", "工坊新解锁不应该走这里的"+$"wsid{_wsId} {"state"} {state}", "ok", "");
                        break;
                    default:
                        throw new ArgumentOutOfRangeException(nameof(state) , state , null);
                }
            }
        }

        public void Update()
        {
        }



        public void Exit()
        {
            RemoveEvents();
        }
    }
}
