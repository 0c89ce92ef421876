/*
 * Moves this object to the sea depth of the equipped skin. The table row's seadepth is written
 * into local Y at Start and whenever CurSkinID fires its trigger. Local X and Z are left
 * unchanged, because the whole position is copied before Y is replaced.
 */
using DORLABEX.EventDispacher;
using UnityEngine;

namespace FishIdle
{
    public class TerrainDepthCtr : SysBase
    {
        SkinTable _table;

        protected override void Awake()
        {
            base.Awake();
            _table = this.GetCSVTable<SkinTable>();
        }

        protected override void AddEvent()
        {
            base.AddEvent();
            playerData.CurSkinID.OnValueChangedTrigger.Add(Refresh, 1000);
        }

        protected override void RemoveEvent()
        {
            base.RemoveEvent();
            playerData.CurSkinID.OnValueChangedTrigger.Remove(Refresh);
        }

        private void Start()
        {
            Refresh();
        }

        void Refresh()
        {
            int boatId = playerData.CurSkinID.value;

            float depth = _table.GetInfoByID(boatId).seadepth;
            var tmpVec = transform.localPosition;
            tmpVec.y = depth;
            transform.localPosition = tmpVec;
        }
    }
}
