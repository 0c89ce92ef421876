/*
 * Flee state after a hit. While hurtTarget exists, the fish swims straight away from it at
 * escapeMoveSpeed. Once the target is gone, it keeps the last direction and calls Move with speed
 * 0 until moveSpeed falls to freeMoveSpeed or below, then returns to Move.
 */
using UnityEngine;

namespace FishIdle
{
    public class FishStateHurtEscape : IFishState
    {
        private Vector3 direction;

        public void Enter(FishBase fishBase)
        {
            direction = fishBase.transform.position - fishBase.hurtTarget.transform.position;
        }

        public void Exit(FishBase fishBase)
        {
        }

        public FishStateId GetStateId()
        {
            return FishStateId.HurtEscape;
        }

        public void Update(FishBase fishBase)
        {
            if (fishBase.hurtTarget != null)
            {
                direction = fishBase.trfFish.position - fishBase.hurtTarget.transform.position;
                fishBase.Move(direction, fishBase.conf.escapeMoveSpeed,10,60);
            }
            else
            {
                fishBase.Move(direction, 0, 1, 60);
                if (fishBase.moveSpeed <= fishBase.conf.freeMoveSpeed)
                {
                    fishBase.stateMachine.ChangeState(FishStateId.Move);
                }
            }
        }
    }
}
