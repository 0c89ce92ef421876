/*
 * Replaces this object's children with the boat model for a BoatWeaponTable id loaded from the
 * TotalCSVTablesSO resource, resets its transform and calls Target on its TargetBoatHead. An
 * unknown id changes nothing.
 */
using DORLABEX.Util;

using DL.UnityExtensions;

using UnityEngine;
namespace FishIdle
{

    public class BoatEditorSwitch : MonoBase
    {
        void EditorSwitchBoat(int _id = 1)
        {
            var table = Resources.Load<TotalCSVTablesSO>(nameof(TotalCSVTablesSO))
            .GetTable<BoatWeaponTable>();

            BoatWeaponInfo info = table.GetInfoByID(_id);
            if (info != null)
            {
                transform.DestroyChildren(true);
                GameObject boat = Instantiate(info.Boat_3D, transform);
                ResetTrans(boat);
                boat.transform.GetComponentInChildren<TargetBoatHead>().Target();
            }
        }
    }

}
