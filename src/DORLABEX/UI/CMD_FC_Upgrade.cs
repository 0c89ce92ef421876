/*
 * Raises the factory level by one at the table's current cost, and does nothing at the maximum
 * level.
 */
using FishIdle;
using UnityEngine;

namespace DORLABEX.UI
{
    public class CMD_FC_Upgrade : ICMD
    {
        public void Execute()
        {
            var box = DataManager.Instance._sysBox;
            var factoryTable = box.totalCsvTablesSo.GetTable<FactoryTable>();
            if (factoryTable.IsMaxLv()) return;

            var aHugeNum = factoryTable.GetCurCost();

            // The level rises only when Sub reports that the gold was taken.
            if (box.playerData.goldCount.Sub(aHugeNum))
            {
                box.playerData.FactoryLv.Add(1);
                GameAnalysis.FactoryUpgrade(box.playerData.FactoryLv.value);
            }
        }
    }
}
