/*
 * Spends gold to raise the boat weapon level by one. It refuses when the weapon is full or already
 * at its maximum level, and logs when gold is short.
 */
using DORLABEX.Logging;
using DORLABEX.Util;
using FishIdle;

namespace DORLABEX.UI
{
    public class CMD_BW_Upgrade : ICMD
    {
       
        public void Execute()
        {
            var box = DataManager.Instance._sysBox;
            var weaponTable = box.totalCsvTablesSo.GetTable<BoatWeaponTable>();
            var playerData = box.playerData;
            if (weaponTable.IsWeaponFull())
            {
                UnityEngine.Debug.LogError("当前武器升级已经满级");
                return;
            }
            if (weaponTable.IsMaxLevel())
            {
                TLog.Error("CMD_WEAPON_Upgrade", "武器升级错误 已经满级了");
                return;
            }

            var cost = weaponTable.GetCost();
            // Gold is compared before Sub is called, so Sub runs only when the balance covers the
            // cost. The level then rises and the new value goes to analytics.
            if (playerData.goldCount.value >= cost)
            {
                playerData.goldCount.Sub(cost);
                playerData.BoatWeaponLevel.Add(1);
                GameAnalysis.BoatWeaponUpgrade(playerData.BoatWeaponID.value, playerData.BoatWeaponLevel.value);
            }
            else
            {
                TLog.Error(nameof(CMD_BW_Upgrade), "金币不足");
            }
        }
    }
}
