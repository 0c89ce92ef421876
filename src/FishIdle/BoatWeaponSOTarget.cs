/*
 * Editor-creatable table that pairs boat, weapon and UI prefabs found under three Resources
 * folders by their index. Each item stores a Resources-relative path rather than the prefab
 * itself, and its getters reload the prefab through CachedResources from that path.
 */
using System.Collections.Generic;
using UnityEngine;
using DORLABEX.Cache;
using DL.Cache;
using DORLABEX.Util;

namespace FishIdle
{
    [CreateAssetMenu(fileName = "BoatWeaponTarget", menuName = "DORLABEX/BoatWeaponTarget", order = 0)]
    public class BoatWeaponSOTarget : ScriptableObject , IRefreshLoad
    {
        public List<BoatWeaponSOItem> Items;

        public void RefreshLoad()
        {
            Items = new List<BoatWeaponSOItem>();
            var boats = Resources.LoadAll<GameObject>("Boat_3D");
            var weapon = Resources.LoadAll<GameObject>("Weapon_3D");
            var ui = Resources.LoadAll<GameObject>("BoatWeapon_UI");
            // Pairing stops at the shortest folder. For example, 6 boats, 5 weapons and 7 UI
            // prefabs give 5 items, and the surplus prefabs are ignored.
            var maxCount = MathUtil.Min(boats.Length, weapon.Length, ui.Length);

            for (var i = 0; i < maxCount; i++)
            {
                // Object initializers assign in the order written, so each path is set to its
                // folder before the prefab setter appends the name. For example, weapon_path
                // becomes "Weapon_3D/" plus the prefab's name.
                Items.Add(new BoatWeaponSOItem
                {
                    boat_path = "Boat_3D",
                    weapon_path = "Weapon_3D",
                    model_ui_path = "BoatWeapon_UI",
                    name = $"D_boat_name_{i + 1}",
                    Boat = boats[i],
                    Weapon = weapon[i],
                    Model_UI = ui[i],
                });
            }

            TableBase<BoatWeaponInfo>.RefreshAssetData(this);
        }
    }

    [System.Serializable]
    public class BoatWeaponSOItem
    {
        public string name;
        #region 3D
        public string boat_path;
        public string weapon_path;
        public string model_ui_path;
        public GameObject Boat
        {
            get => CachedResources.Load<GameObject>(boat_path);
            // The setter appends to whatever path is already stored, so a second assignment would
            // add another "/name" segment. Set the folder path first and assign once.
            set => boat_path = boat_path +"/" + value.name;
        }
        public GameObject Weapon
        {
            get => CachedResources.Load<GameObject>(weapon_path);
            set => weapon_path = weapon_path + "/" + value.name;
        }

        public GameObject Model_UI
        {
            get => CachedResources.Load<GameObject>(model_ui_path);
            set => model_ui_path = model_ui_path + "/" + value.name;
        }
        #endregion
    }
}
