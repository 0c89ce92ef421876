using UnityEngine;

namespace FishIdle
{
    /// <summary>
    /// Flees directly away from the target seen on entry for as long as the boat stays detected.
    /// After that it coasts on its last heading while speed decays, then hands back to Move.
    /// </summary>
    public class FishStateWarningEscape : IFishState
    {
        private Target targetSee;
        private Vector3 direction;

        public void Enter(FishBase fishBase)
        {
            // Assumes a target is detected; TryCheckAndChangeSpecialState enters this state only
            // after IsSeeTarget returns true.
            targetSee = fishBase.detection.detectTarget;
            direction = fishBase.transform.position - targetSee.transform.position;
        }

        public void Exit(FishBase fishBase)
        { }

        public FishStateId GetStateId()
        {
            return FishStateId.WarningEscape;
        }

        public void Update(FishBase fishBase)
        {
            if (fishBase.IsSeeTarget())
            {
                direction = fishBase.transform.position - targetSee.transform.position;
                // Runs at escape speed with a minimum turn rate of 10, so the fish turns away
                // faster than the default of 1.
                fishBase.Move(direction, fishBase.conf.escapeMoveSpeed, 10);
            }
            else
            {
                // A target speed of 0 makes moveSpeed decay along the last heading. With escape 6
                // and free 2, Move takes over once the speed has eased down to 2.
                fishBase.Move(direction, 0);

                if (fishBase.moveSpeed <= fishBase.conf.freeMoveSpeed)
                {
                    fishBase.stateMachine.ChangeState(FishStateId.Move);
                }
            }
        }
    }
}
