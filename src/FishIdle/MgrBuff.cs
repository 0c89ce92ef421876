/*
 * Computes player stat bonuses. skinBuffDic sums the properties of every owned skin and is rebuilt
 * whenever any skin state changes. The getters add a fixed extra amount on top when the matching
 * ad buff timer in AdBuffManager is running. Init must run before the getters: it calls Awake
 * itself to fill the inherited references and subscriptions, then reads the floating-reward attack
 * ratio and builds the skin totals.
 */
using DORLABEX.EventDispacher;
using DORLABEX.Math;
using DORLABEX.Util;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace FishIdle
{

    /// <summary>
    /// buff管理
    /// </summary>
    public class MgrBuff : SysBase
    {
        /// <summary>
        /// Property type to summed bonus from owned skins. A type that no owned skin grants has no
        /// entry and reads as 0.
        /// </summary>
        public Dictionary<ProPType, float> skinBuffDic = new Dictionary<ProPType, float>();
        Countdown _cdCargoboatSpeedup;
        Countdown _cdFactorySpeedup;
        Countdown _cdWorkshopSpeedup;
        FloatingRewardTable frTable;
        public float frAtkRatio;
        public void Init()
        {
            // SysBase.Awake returns early if it has already run, so calling it here is harmless
            // when Unity has already woken the object.
            Awake();
            frTable = GetCSVTable<FloatingRewardTable>();
            // First parameter of the Attack floating reward. It is added to attack whenever the
            // FR_ATK timer is positive.
            frAtkRatio = frTable.GetByFRType(FloatingRewardType.Attack).Parameter[0];

            RefreshSkinBuff();
            InitBuff3();
            InitBuff4();
            InitBuff5();
        }

        protected override void AddEvent()
        {
            base.AddEvent();
            playerData.SkinStates.OnValueChanged.Add(RefreshSkinBuff);
        }
        protected override void RemoveEvent()
        {
            base.RemoveEvent();
            playerData.SkinStates.OnValueChanged.Remove(RefreshSkinBuff);
        }

        #region 跟随皮肤变化的buff
        /// <summary>
        /// Example: two owned skins with Attack 0.1 each give 0.2. With FR_ATK running and
        /// frAtkRatio 0.5, the result is 0.7.
        /// </summary>
        public float GetATKBuff()
        {
            float rtnVal = 0;
            float buff;
            skinBuffDic.TryGetValue(ProPType.Attack, out buff);
            rtnVal += buff;
            if (adBuffManager.GetBuff(CDTimerType.FR_ATK) > 0)
            {
                rtnVal += frAtkRatio;
            }
            return rtnVal;
        }

        public float GetWeaponSizeRatio()
        {
            float rtnVal = 0f;
            float buff = 0f;
            skinBuffDic.TryGetValue(ProPType.Range, out buff);
            rtnVal += buff;
            if (adBuffManager.GetBuff(CDTimerType.FR_RANGE) > 0)
            {
                // Range gets a flat +0.5 and speed a flat +1 while their ad timers run.
                rtnVal += 0.5f;
            }
            return rtnVal;
        }

        public float GetBoatSpeedBuff()
        {
            float rtnVal = GetSkinBuff(ProPType.Speed);
            if (adBuffManager.GetBuff(CDTimerType.FR_MoveSPEED) > 0)
            {
                rtnVal += 1;
            }
            return rtnVal;
        }

        
        void RefreshSkinBuff(int boatId, SkinState state)
        {
            RefreshSkinBuff();
        }

        public float GetSkinBuff(ProPType t)
        {
            float rtnVal = 0f;
            float buff;
            if (skinBuffDic.TryGetValue(t, out buff))
            {
                rtnVal += buff;
            }
            return rtnVal;
        }

        /// <summary>
        /// Assumes skin ids run from 1 to the table length without gaps. The dictionary is cleared
        /// first, so each call rebuilds the totals from scratch.
        /// </summary>
        void RefreshSkinBuff()
        {
            skinBuffDic.Clear();
            SkinTable tableSkin = totalCsvTablesSo.SkinTable();
            int count = tableSkin.GetInfoLen();
            for (int i = 0; i < count; i++)
            {
                int skinId = i + 1;

                var skinState = MBSingleton<DataManager>.Instance.GetBooatState(skinId);
                if (SkinState._3_Own == skinState)
                {
                    var skinSongIfno = tableSkin.GetInfoByID(skinId);
                    AddPropType(skinSongIfno.propType_1, skinSongIfno.PropNum_1);

                    AddPropType(skinSongIfno.propType_2, skinSongIfno.PropNum_2);
                    AddPropType(skinSongIfno.propType_3, skinSongIfno.PropNum_3);
                }
            }
        }

        /// <summary>
        /// None slots are skipped. TryGetValue leaves 0 when the key is missing, so the first value
        /// for a type is stored as-is and later values are added to it.
        /// </summary>
        void AddPropType(ProPType ptype, float value)
        {
            if (ProPType.None != ptype)
            {
                float curPropValue = 0;
                skinBuffDic.TryGetValue(ptype, out curPropValue);
                skinBuffDic[ptype] = curPropValue + value;
            }
        }

        #endregion

        #region 其他独立buff
        void InitBuff3()
        {

        }

        void InitBuff4()
        {

        }

        void InitBuff5()
        {

        }
        #endregion

    }
}
