/*
 * Attack state of a single fish. Enter locks onto the detected target, and Update swims toward it
 * until it is inside attack range. The fish then waits for the length of the eat clip before
 * calling Attack and returning to Move. Leaving chase range before that point also returns to
 * Move. Distances are compared squared, so no square roots are needed.
 */
using DG.Tweening;
using UnityEngine;

namespace FishIdle
{
    public class FIshStateAttack : IFishState
    {
        private Target targetSee;
        private Vector3 direction;
        private float sqrDistance;
        private float sqrChaseDistance;
        private float sqrAttackDistance;
        private float attackTimer;
        private bool hasAttack;
        private FishBase _fishBase;

        public void Enter(FishBase fishBase)
        {
            _fishBase = fishBase;
            targetSee = fishBase.detection.detectTarget;

            direction = targetSee.transform.position - fishBase.transform.position;
            sqrDistance = direction.sqrMagnitude;
            // e.g. a chaseDistance of 5 becomes 25, which is compared directly against
            // sqrMagnitude.
            sqrChaseDistance = fishBase.conf.chaseDistance * fishBase.conf.chaseDistance;
            sqrAttackDistance = fishBase.conf.attackDistance * fishBase.conf.attackDistance;
            fishBase.SetTrigger("fastswim", false);

            hasAttack = false;
            if (null != fishBase.animator)
            {
                // The wind-up lasts as long as the eat clip and is counted down once hasAttack is
                // set.
                attackTimer = fishBase.animator.GetAnimatorClipLength("eat");
            }
            GlobalEvent.ShakAttackEvent.Add(AttackTrigger);
        }

        public void Exit(FishBase fishBase)
        {
            GlobalEvent.ShakAttackEvent.Remove(AttackTrigger);
        }

        public FishStateId GetStateId()
        {
            return FishStateId.Attack;
        }

        private void AttackTrigger()
        {
            Debug.Log("ssss222");
        }

        public void Update(FishBase fishBase)
        {
            // Once committed, the fish stops steering and only waits; leaving range no longer
            // cancels the attack.
            if (hasAttack)
            {
                attackTimer -= Time.deltaTime;
                if (attackTimer <= 0)
                {
                    _fishBase.Attack(targetSee);
                    fishBase.stateMachine.ChangeState(FishStateId.Move);
                }
                return;
            }

            direction = targetSee.transform.position - fishBase.transform.position;
            fishBase.Move(direction, fishBase.conf.attackMoveSpeed, 10f, 60);
            // The distance is from the position before this frame's Move, because direction was
            // computed first.
            sqrDistance = direction.sqrMagnitude;
            if (sqrDistance < sqrChaseDistance)
            {
                if (sqrDistance <= sqrAttackDistance && !hasAttack)
                {
                    hasAttack = true;
                }
            }
            else
            {
                fishBase.stateMachine.ChangeState(FishStateId.Move);
            }
        }
    }
}
