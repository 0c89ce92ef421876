/*
 * At Start, sets this transform as source 0, with weight 1, of the first ParentConstraint found
 * under its great-grandparent.
 */
using UnityEngine;
using UnityEngine.Animations;

namespace FishIdle {
    public class TargetBoatHead : SysBase {
        ParentConstraint _parentConstraint;
        // Start is called before the first frame update
        void Start() {
            Target();
        }

        public void Target() {
            _parentConstraint = transform.parent.parent.parent.GetComponentInChildren<ParentConstraint>();
            _parentConstraint.SetSource(0, new ConstraintSource { sourceTransform = transform, weight = 1 });
        }
    }
}
