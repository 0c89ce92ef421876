/*
 * Shows boat hold usage as text and a fill bar. It refreshes whenever the stored fish or the boat
 * weapon level changes. Maximum and ratio come from BoatWeaponTable.
 */
using DORLABEX.EventDispacher;
using DORLABEX.Math;
using FishIdle.Game;
using UnityEngine;
using UnityEngine.UI;

namespace FishIdle
{
    /// <summary>
    /// 船仓容量进度显示
    /// </summary>
    public class UIBoatCapacity : SysBase
    {
        BoatWeaponTable table;
        public Image fill;
        public I2FormatText info;
        BuildingIconLisenter _lisenter;
        protected override void Awake()
        {
            base.Awake();
            table = GetCSVTable<BoatWeaponTable>();
            if(null == info)
            {
                info = GetComponentInChildren<I2FormatText>();
            }
            _lisenter = GetComponent<BuildingIconLisenter>();
            // Sets the listener's Lerp to 0.5 at startup.
            ApplayLerp(0.5f);
        }

        void ApplayLerp(float l)
        {
            _lisenter.Lerp = l;
        }

        protected override void AddEvent()
        {
            base.AddEvent();
            // These subscriptions are made inside base.Awake, before table and info are assigned.
            playerData.Boat_Fish.OnValueChangedTrigger.Add(Refresh);
            playerData.BoatWeaponLevel.OnValueChangedTrigger.Add(Refresh);
        }

        protected override void RemoveEvent()
        {
            base.RemoveEvent();
            playerData.Boat_Fish.OnValueChangedTrigger.Remove(Refresh);
            playerData.BoatWeaponLevel.OnValueChangedTrigger.Remove(Refresh);
        }

        void Start()
        {
            fill.fillAmount = 1;
            Refresh();
            // The search includes inactive children. An inactive controller that has not woken is
            // activated, which gives it its first Awake.
            var cab = GetComponentInChildren<CapAbleCtr>(true);
            if(cab && !cab.IsAwaked)
            {
                cab.SetActive(true);
            }
        }
        void Refresh()
        {
            HugeNum cur = playerData.Boat_Fish.value;
            HugeNum max = table.GetCurMaxWareHouse();
            info.TextFormate(cur + "", max + "");
            // The fill ratio comes from the table rather than being computed from cur and max
            // here.
            float pecent = table.CheckWareHouseRatio();
            fill.fillAmount = pecent;
        }

    }
}
