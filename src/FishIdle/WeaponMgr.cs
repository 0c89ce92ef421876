/*
 * Keeps one weapon model under this transform that matches the player's current boat weapon. On
 * Start and on each BoatWeaponID change, it clears the children, instantiates the table entry's
 * Weapon_3D prefab, resets the new object's transform and makes sure it has a WeaponAnimCtr. If
 * the table returns no entry, the current model stays in place.
 */
using DL.Cache;
using DL.UnityExtensions;
using FishIdle.Excel;

using System.Collections.Generic;

using UnityEngine;

namespace FishIdle
{
    public class WeaponMgr : SysBase
    {
        private BoatWeaponTable table;
        protected override void Awake()
        {
            base.Awake();
            table = totalCsvTablesSo.GetTable<BoatWeaponTable>();
        }
        void Start()
        {
            RefreshWeapon();
        }

        void RefreshWeapon()
        {
            var info = table.GetCurInfo();
            if (null != info)
            {
                // Old children are removed before the new one is spawned, so only one weapon model
                // remains under this transform.
                transform.DestroyChildren();
                GameObject go = GameObject.Instantiate(info.Weapon_3D, transform);
                ResetTrans(go);
                // GetOrAddComponent avoids adding a second WeaponAnimCtr when the prefab already
                // has one.
                go.GetOrAddComponent<WeaponAnimCtr>();
            }
        }
        protected override void AddEvent()
        {
            base.AddEvent();
            playerData.BoatWeaponID.OnValueChanged.Add(HandlePD_WeaponID);    
        }
        protected override void RemoveEvent()
        {
            base.RemoveEvent();
            playerData.BoatWeaponID.OnValueChanged.Remove(HandlePD_WeaponID);
        }

        void HandlePD_WeaponID(int id)
        {
            RefreshWeapon();
        }
        void AddWeaponMgr(int _id = 1)
        {
            BoatWeaponTable table = Resources.Load<TotalCSVTablesSO>(nameof(TotalCSVTablesSO)).GetTable<BoatWeaponTable>();
            var info = table.GetInfoByID(_id);
            if (null != info)
            {
                transform.DestroyChildren(trueDestroy: true);
                GameObject go = GameObject.Instantiate(info.Weapon_3D, transform);
                ResetTrans(go);
                go.ChangeLayer("Weapon");
                go.GetComponentInChildren<Collider>().isTrigger = true;
            }
        }


    }

}
