/*
 * State that carries a caught fish into the factory. The fish is reparented to its jump end point,
 * scaled up from zero over 0.3 s and jumped to that point's origin over 0.6 s. It is then hidden
 * before Fish2Factory is emitted. Update turns the fish along its per-frame movement so it faces
 * along the arc.
 */
using DG.Tweening;
using UnityEngine;

namespace FishIdle
{
    public class Fish2FactoryState : IFishState
    {
        private Vector3 lastPosition;

        public void Enter(FishBase fishBase)
        {
            lastPosition = fishBase.transform.localPosition;
            fishBase.transform.SetParent(fishBase.GetJumpEndPoint());
            var scale = fishBase.transform.localScale;
            fishBase.transform.DOScale(scale, 0.3f).From(Vector3.zero).SetEase(Ease.Linear);
            fishBase.transform.DOLocalJump(Vector3.zero, 25f, 1, 0.6f).SetEase(Ease.Linear).onComplete = () =>
            {
                fishBase.gameObject.SetActive(false);
                GlobalEvent.Fish2Factory.Emit();
            };
        }

        public void Exit(FishBase fishBase)
        {
        }

        public FishStateId GetStateId()
        {
            return FishStateId.ToFactory;
        }

        public void Update(FishBase fishBase)
        {
            fishBase.transform.localRotation = Quaternion.LookRotation(
                fishBase.transform.localPosition - lastPosition);
            lastPosition = fishBase.transform.localPosition;
        }
    }
}
