/*
 * Editor-creatable table that pairs UI prefabs with 3D prefabs loaded from two folders under
 * Resources. The editor helpers set the folder paths, and RefreshLoad rebuilds infos from them.
 * Each entry keeps Resources-relative paths and reloads its prefabs through CachedResources.
 */
using JetBrains.Annotations;
using UnityEngine;
using DORLABEX.Cache;
using DL.Cache;

namespace FishIdle
{
    [CreateAssetMenu(fileName = "UI_3D_Asset", menuName = "DORLABEX/asset/UI_3D_Asset", order = 0)]
    public class UI_3D_Asset : TableBase<UI_3D_Info>, IRefreshLoad
    {

        /// <summary>
        /// UsedImplicitly keeps code inspection from flagging this method as unused. The method
        /// strips the "/000_FishIdle/Resources/" segment so the stored path is relative to
        /// Resources, as Resources.LoadAll expects.
        /// </summary>
        [UsedImplicitly]
        private void SelectPath_UI()
        {
            path_ui = GetPath(ResoursPath).Replace("/000_FishIdle/Resources/", "");
        }

        [UsedImplicitly]
        private void SelectPath_3D()
        {
            path_3d = GetPath(ResoursPath).Replace("/000_FishIdle/Resources/", "");
        }

        /// <summary>
        /// UI预设在Resources下的路径
        /// </summary>
        public string path_ui = "Boat_UI";

        /// <summary>
        /// 3D预设在Resources下的路径
        /// </summary>
        public string path_3d = "Boat_3D";

        /// <summary>
        /// A count mismatch only shows a dialog and does not stop the refresh. For example, 5 UI
        /// and 4 3D prefabs yield 4 entries, paired by index.
        /// </summary>
        public virtual void RefreshLoad()
        {
            var p_uis = Resources.LoadAll<GameObject>(path_ui);
            var p_3ds = Resources.LoadAll<GameObject>(path_3d);

            if (p_3ds.Length != p_uis.Length)
            {
                DisplayDialog(
                    "UI_3D_Asset " + name + "请张三同学检查",
                    string.Format("模型数量对不上p_3ds.Length != p_uis.Length {0} != {1}", p_3ds.Length, p_uis.Length),
                    "好的", "");
            }

            var maxLength = Mathf.Min(p_uis.Length, p_3ds.Length);
            infos = new UI_3D_Info[maxLength];
            for (var i = 0; i < maxLength; i++)
                infos[i] = new UI_3D_Info
                {
                    perfab_3d_path = path_3d,
                    perfab_ui_path = path_ui,
                    Perfab_3D = p_3ds[i],
                    Perfab_UI = p_uis[i],
                };
            // This asset is passed on only after infos has been fully rebuilt.
            TableBase<BoatWeaponInfo>.RefreshAssetData(this);
        }
    }


    [System.Serializable]
    public class UI_3D_Info
    {
        /// <summary>
        /// UI路径
        /// </summary>
        public string perfab_ui_path;
        /// <summary>
        ///模型路径
        /// </summary>
        public string perfab_3d_path;

        public GameObject Perfab_UI
        {
            get => CachedResources.Load<GameObject>(perfab_ui_path);
            // The setter appends to the current path, so assigning twice stacks two name segments.
            set => perfab_ui_path = perfab_ui_path + "/" + value.name;
        }

        public GameObject Perfab_3D
        {
            get => CachedResources.Load<GameObject>(perfab_3d_path);
            set => perfab_3d_path = perfab_3d_path + "/" + value.name;
        }
    }
}
