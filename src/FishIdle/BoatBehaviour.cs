/*
 * Animator state-machine callbacks that call the same BoatMoveComplete hook when the animator
 * leaves a state and when it leaves a whole state machine.
 */
using UnityEngine;

namespace FishIdle {
    public class BoatBehaviour : StateMachineBehaviour {

        public void BoatMoveComplete() {

        }

        /// <summary>
        /// Unity calls this when the animator leaves the sub-state machine this behaviour is
        /// attached to.
        /// </summary>
        public override void OnStateMachineExit(Animator animator, int stateMachinePathHash) {
            base.OnStateMachineExit(animator, stateMachinePathHash);
            BoatMoveComplete();
        }

        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
            base.OnStateExit(animator, stateInfo, layerIndex);
            BoatMoveComplete();
        }
    }
}
