/*
 * Revive state. The fish's hit box is off while it jumps from where it is to relivePoint over 0.6
 * s, after which it switches to Move. Exit restores the box and plays the out-of-water effect.
 * Update faces the fish along its per-frame motion.
 */
using DG.Tweening;
using UnityEngine;

namespace FishIdle
{
    public class FishReliveState : IFishState
    {
        private Vector3 lastPosition;
        private FishTarget _fishTarget;

        public void Enter(FishBase fishBase)
        {
            _fishTarget = fishBase._fishTarget;
            _fishTarget.DisAbleBox();
            lastPosition = fishBase.transform.localPosition;
            var targetpos = fishBase.relivePoint;
            fishBase.transform.DOJump(targetpos, 25f, 1, 0.6f).SetEase(Ease.Linear).onComplete = () =>
            {
                fishBase.stateMachine.ChangeState(FishStateId.Move);
            };
        }

        public void Exit(FishBase fishBase)
        {
            _fishTarget.EnableBox();
            fishBase.PlayOutWaterEffect();
        }

        public FishStateId GetStateId()
        {
            return FishStateId.ReLive;
        }

        public void Update(FishBase fishBase)
        {
            fishBase.transform.localRotation = Quaternion.LookRotation(
                fishBase.transform.localPosition - lastPosition);
            lastPosition = fishBase.transform.localPosition;
        }
    }
}
