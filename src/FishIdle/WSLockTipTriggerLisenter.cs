/*
 * Object that shows or hides itself on global lock-tip trigger events for one workshop. It takes
 * its id from the WSLockTip in its parents, or shows a warning dialog and keeps its own id if none
 * is found.
 */
using DORLABEX.Util;
using UnityEngine;
using UnityEngine.Serialization;

namespace FishIdle
{
    public class WSLockTipTriggerLisenter : SysBase
    {
        [Range(1 , 3)]
        public int wsid = 1;
        protected override void Awake()
        {
            base.Awake();
            
            // GetComponentInParent also searches this object itself before its parents.
            var   locktip = this.GetComponentInParent<WSLockTip>();
            if (null != locktip)
            {
                wsid = locktip.wsid;
            }
            else TableBase<WorkShopInfo>.DisplayDialog("警告" , $"{this.gameObject.name}没有找到wslocitip" , "ok" , "");
        }

        private void Start()
        {
            // Starts hidden, and only a matching trigger event with true shows it.
            this.SetActive(false);
        }

        protected override void AddEvent()
        {
            GlobalEvent.WSLockTipTrigger.Add(HandelPlayerTrigger);
        }
        protected override void RemoveEvent()
        {
            GlobalEvent.WSLockTipTrigger.Remove(HandelPlayerTrigger);
        }

        /// <summary>
        /// arg1 is compared with the workshop id and arg2 gives the visibility. Events for other
        /// ids are ignored.
        /// </summary>
        private void HandelPlayerTrigger(int arg1 , bool arg2)
        {
            if (arg1 == wsid)
                this.SetActive(arg2);
        }
    }
}
