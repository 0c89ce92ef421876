/*
 * At Start, makes this transform source 0 of the cabin's PositionConstraint, so the cabin follows
 * this point.
 */
using UnityEngine;
using UnityEngine.Animations;

namespace FishIdle {
    public class TargetFishDropPoint : SysBase {
        void Start() {

            PositionConstraint _posConstraint = boatCtr.cabin.GetComponent<PositionConstraint>();
            _posConstraint.SetSource(0, new ConstraintSource { sourceTransform = transform, weight = 1 });
        }
    }
}
