/*
 * Advances the boat weapon to its next ID when the weapon table reports the level at its maximum,
 * resetting the level to 1 and sending the old level to analytics. The force flag allows the same
 * reset below the maximum, without analytics. Nothing changes once the table reports the weapon
 * full.
 */
using DORLABEX.Logging;
using DORLABEX.Util;
using FishIdle;

namespace DORLABEX.UI
{
    public class CMD_BW_Forward : ICMD
    {
        /// <summary>
        /// When true, the advance goes ahead even though the level is not at its maximum.
        /// </summary>
        public bool force;
        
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
                var old = playerData.BoatWeaponLevel.value;
                // The level is written with false and Board runs only after the ID has also been
                // incremented.
                playerData.BoatWeaponLevel.Set(1, false);
                playerData.BoatWeaponID.Add(1);  
                playerData.BoatWeaponLevel.Board();
                GameAnalysis.BoatWeaponAdvance(playerData.BoatWeaponID.value, old, 1);
            }
            else
            {
                if (force)
                {
                    playerData.BoatWeaponLevel.Set(1, false);
                    playerData.BoatWeaponID.Add(1);
                    playerData.BoatWeaponLevel.Board();
                }
                else
                    TLog.Error("CMD_WEAPON_Forward", "武器进阶错误");
            }
        }
    }
}
