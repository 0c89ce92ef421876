/*
 * Keeps one child model that matches the equipped skin. At Start, and whenever CurSkinID fires its
 * trigger, it destroys all children and instantiates the equipped skin's 3D prefab under this
 * transform. The table is fetched in Awake so it is ready before either call.
 */
using DORLABEX.EventDispacher;
using DL.UnityExtensions;
using UnityEngine;

namespace FishIdle
{
    public class SkinModelCtr : SysBase
    {
        SkinTable table;

        protected override void Awake()
        {
            base.Awake();

            table = this.GetTable<SkinTable>();
        }

        void Start()
        {
            RefreshSkin();
        }

        protected override void AddEvent()
        {
            playerData.CurSkinID.OnValueChangedTrigger.Add(RefreshSkin, 1000);
        }

        protected override void RemoveEvent()
        {
            playerData.CurSkinID.OnValueChangedTrigger.Remove(RefreshSkin);
        }

        void RefreshSkin()
        {
            int boatId = playerData.CurSkinID.value;
            GameObject prefab = table.GetInfoByID(boatId).Model_3D;
            // All children are removed, not only the previous boat, so nothing else should be
            // parented here.
            transform.DestroyChildren();
            GameObject newBoat = Instantiate(prefab, this.transform);
            // The new model's local transform is reset so it sits on this object.
            newBoat.transform.ResetTrans();
        }
    }
}
