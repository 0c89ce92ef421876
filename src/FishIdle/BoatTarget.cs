/*
 * Builds a joint chain in which the first sibling's CharacterJoint connects to the boat
 * controller's Rigidbody and each later sibling connects to the one before it, so hierarchy order
 * sets the chain.
 */
using DL.View;
using UnityEngine;

namespace FishIdle {
  public class BoatTarget : SysBase {
    private CharacterJoint _joint;

    protected override void Awake() {
    base.Awake();
    }

    private void Start() {
    _joint = GetComponent<CharacterJoint>();
    if (transform.GetSiblingIndex() == 0) {
    _joint.connectedBody = mainScene.boatCtr.GetComponent<Rigidbody>();
    return;
    }

    var parentTarget = transform.parent.GetChild(transform.GetSiblingIndex() - 1);
    _joint.connectedBody = parentTarget.GetComponent<Rigidbody>();
    }
    }
}
