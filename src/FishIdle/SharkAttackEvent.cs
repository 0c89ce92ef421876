/*
 * An animator state behaviour with no members of its own.
 */
using UnityEngine;

namespace FishIdle
{
    public class SharkAttackEvent : StateMachineBehaviour
    {

    }
}
