/*
 * Base for trigger zones. It forces its own collider to be a trigger and, for colliders whose
 * layer is in layerMask, raises UnityEvents and calls overridable hooks on enter, stay and exit.
 * While a collider stays inside, a touch-up event fires once after the joystick is released.
 * isTriggering then blocks repeats until the collider exits or EnableTrigger resets it. Setting
 * usable to false through EnableTrigger makes every layer check fail, which mutes all events.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;

namespace FishIdle
{
    public class TriggerEventBase : MonoBehaviour
    {
        public class UnityEvent_Collider : UnityEvent<Collider> { };

        /// <summary>
        /// 触发对象 所在的layer
        /// </summary>
        public LayerMask layerMask;

        private Collider _selfCollider;

        /// <summary>
        /// When false, CheckLayer rejects every object.
        /// </summary>
        protected bool usable = true;


        public UnityEvent_Collider enterEvent = new UnityEvent_Collider();
        public UnityEvent_Collider stayEvent = new UnityEvent_Collider();
        public UnityEvent_Collider exitEvent = new UnityEvent_Collider();
        public UnityEvent_Collider touchUpEvent = new UnityEvent_Collider();
        /// <summary>
        /// Found once in Awake; OnTriggerStay reads its isTouchDown.
        /// </summary>
        private CustomFloatingJoystick joystick;
        /// <summary>
        /// Set true by the touch-up hook so that touch-up fires once per stay; cleared on exit, by
        /// EnableTrigger and in Awake.
        /// </summary>
        public bool isTriggering = false;
        public bool UseEvents = false;

        protected virtual void  Awake()
        {
            isTriggering = false;
            if (null == joystick)
            {
                joystick = FindObjectOfType<CustomFloatingJoystick>();
            }
            _selfCollider = GetComponent<Collider>();
            if (_selfCollider != null)
            {
                if (!_selfCollider.isTrigger)
                {
                    // Forced so that this object receives the OnTrigger callbacks rather than
                    // collision callbacks.
                    _selfCollider.isTrigger = true;
                }
            }
        }

        //激活和关闭可触发条件
        public virtual void EnableTrigger(bool b)
        {
            // Resetting isTriggering lets touch-up fire again if the trigger is re-enabled while
            // something is inside.
            isTriggering = false;
            usable = b;
        }

        public virtual void OnTriggerEnterAction(Collider other)
        {
        }

        public virtual void OnTriggerStayAction(Collider other)
        {
        }

        public virtual void OnTriggerExitAction(Collider other)
        {
        }

        /// <summary>
        /// An override that neither calls base nor sets isTriggering makes touch-up fire on every
        /// stay frame while the joystick is released.
        /// </summary>
        public virtual void OnTriggerTouchUpAction(Collider other)
        {
            isTriggering = true;
        }

        protected bool CheckLayer(GameObject obj, LayerMask mask)
        {
            //是否可响应触发条件
            if (usable == false)
                return false;

            int layerMask = (int)mask;
            // OR-ing in the object's layer bit leaves the mask unchanged only if that bit is
            // already set. For example, mask 0b0100 with layer 2 stays 0b0100 and passes; with
            // layer 3 it becomes 0b1100 and fails.
            return layerMask == (layerMask | (1 << obj.layer));
        }

//trigger ,isTrigger=ture
        private void OnTriggerEnter(Collider other)
        {
            if (CheckLayer(other.gameObject, layerMask))
            {
                enterEvent?.Invoke(other);
                OnTriggerEnterAction(other);
            }
        }

        private void OnTriggerStay(Collider other)
        {
            if (CheckLayer(other.gameObject, layerMask))
            {
                // Touch-up fires before the stay event in the same frame.
                if (joystick.isTouchDown == false && !isTriggering)
                {
                    touchUpEvent?.Invoke(other);
                    OnTriggerTouchUpAction(other);
                }

                stayEvent?.Invoke(other);
                OnTriggerStayAction(other);
            }
        }

        private void OnTriggerExit(Collider other)
        {
            if (CheckLayer(other.gameObject, layerMask))
            {
                exitEvent?.Invoke(other);
                OnTriggerExitAction(other);
                // Cleared after the exit hooks run, so the next entry can fire touch-up again.
                isTriggering = false;
            }
        }

        protected virtual void OnDrawGizmos()
        {
        }
    }
}
