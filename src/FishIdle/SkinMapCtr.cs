/*
 * Spins a target slowly around its local Y axis while a collider is inside the skin building's UI
 * trigger, and pauses it on exit. The trigger is looked up once in a static dictionary at Start.
 * If no skin trigger is registered there, no listeners are attached.
 */
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace FishIdle
{
    public class SkinMapCtr : SysBase
    {
        public Transform target;
        UITrigger _trigger;

        void Start()
        {
            if (UITrigger.uiTriggerDic.TryGetValue(Building_Type.Skin, out _trigger))
            {
                _trigger.enterEvent.AddListener(HandleEnter);
                _trigger.exitEvent.AddListener(HandleExit);
            }
        }

        protected override void RemoveEvent()
        {
            base.RemoveEvent();
            if (null != _trigger)
            {
                _trigger.enterEvent.RemoveListener(HandleEnter);
                _trigger.exitEvent.RemoveListener(HandleExit);
            }
        }

        TweenerCore<Quaternion, Vector3, QuaternionOptions> dt;
        void HandleEnter(UnityEngine.Collider other)
        {
            if (target)
            {
                if (null == dt)
                {
                    // Built on the first enter: 360 degrees every 3 seconds, linear, looping
                    // forever by restarting. Later enters resume this same tween.
                    dt = target.DOLocalRotate(new Vector3(0, 360, 0), 3, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLoops(-1, LoopType.Restart).SetUpdate(false).SetRelative(false);
                }
                else
                {
                    dt.Play();
                }
            }
        }

        void HandleExit(UnityEngine.Collider other)
        {
            if (target && dt != null)
            {
                // Pauses rather than kills, so the next enter continues from the current angle.
                dt.Pause();
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Kills every tween on the target and drops the reference.
            target.DOKill();
            dt = null;
        }
    }
}
