/*
 * Places a model under a fixed anchor point for the boat weapon info panel. If the first child's
 * name contains the prefab's name, that child is reactivated and reset. Otherwise the point is
 * cleared and a new copy is instantiated.
 */
using DL.UnityExtensions;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace FishIdle
{
    /// <summary>
    ///     信息节点，显示你现在的档位信息和其他的档位信息
    /// </summary>
    public class UIBoatWeaponInfo : MonoBase
    {
        public Image            bar;
        public I2FormatTextPro nameLv;
        public I2FormatText    AtkInfo;
        public I2FormatText    WareHouseInfo;
        public Transform        point;

        /// <summary>
        ///     生成模型（如果已经存在，就不创建）
        /// </summary>
        public void SetModel(GameObject infoBoatweaponUI, bool isNext = false)
        {
            if (point.childCount > 0)
            {
                Transform t = point.GetChild(0);
                if (t.gameObject.name.Contains(infoBoatweaponUI.name))
                {
                    t.gameObject.SetActive(true);
                    t.ResetTrans();
                    return;
                }
            }

            point.DestroyChildren();
            GameObject game = Instantiate(infoBoatweaponUI, point);
            // isNext puts the new copy on layer UI3D2, otherwise UI3D. A reused child keeps
            // whatever layer it already had.
            game.ChangeLayer(isNext ? "UI3D2" : "UI3D");
            game.SetActive(true);
            game.transform.ResetTrans();
        }
    }
}
