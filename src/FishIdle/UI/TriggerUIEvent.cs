/*
 * Emits true on TriggerUIEvent when this object is enabled and false when it is disabled.
 */
using DORLABEX.EventDispacher;
using UnityEngine;
using UnityEngine.UI;

namespace FishIdle.UI
{
    public class TriggerUIEvent : MonoBase
    {

        private void OnEnable()
        {
            GlobalEvent.TriggerUIEvent.Emit(true);
        }

        private void OnDisable()
        {
            GlobalEvent.TriggerUIEvent.Emit(false);
        }
    }
}
