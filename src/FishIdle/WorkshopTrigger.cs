/*
 * Trigger zone with TriggerEventBase's layer filtering and events; its stay and exit overrides
 * only call the base hooks.
 */
using UnityEngine;

namespace FishIdle
{
    public class WorkshopTrigger : TriggerEventBase
    {
        public float pauseTime = 2.0f;

        public override void OnTriggerStayAction(Collider co)
        {
            base.OnTriggerStayAction(co);
        }

        public override void OnTriggerExitAction(Collider co)
        {
            base.OnTriggerExitAction(co);
        }

    }
}
