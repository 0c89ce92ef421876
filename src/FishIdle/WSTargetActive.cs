/*
 * Shows this object only while the workshop's state is one of ActiveStates. It rechecks on Start
 * and whenever that workshop's state changes.
 */
using System.Collections.Generic;
using DORLABEX.Util;
using UnityEngine;

namespace FishIdle
{
    public class WSTargetActive : SysBase
    {
        [Range(1,3)]
        public int wsid = 1;

        private BuildingIconTrigger _iconTrigger;

        public List<WSState> ActiveStates;
        private void Start()
        {
            Refresh();
        }

        protected override void AddEvent()
        {
            base.AddEvent();
            playerData.WS_States.OnValueChangedTrigger.Add(OnStateChanged);
        }

        protected override void RemoveEvent()
        {
            base.RemoveEvent();
            playerData.WS_States.OnValueChangedTrigger.Remove(OnStateChanged);
        }

        private void OnStateChanged(int arg)
        {
            if (wsid == arg)
            {
                Refresh();
            }
        }


        void Refresh()
        {
            // When wsid fails the range check against 1 and 3, the object's active state is left
            // untouched.
            if (MathUtil.IsInRange(wsid  , 1 , 3))
            {
                // The object is hidden first and shown only on a match, so an empty ActiveStates
                // list leaves it hidden.
                this.SetActive(false);
                var state = playerData.WS_States.Get(wsid);

                for (int i = 0; i < ActiveStates.Count; i++)
                    if (ActiveStates[i] == state)
                    {
                        this.SetActive(true);
                        return;
                    }
            }
        }
    }
}
