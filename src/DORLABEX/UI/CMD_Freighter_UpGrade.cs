/*
 * Raises the freighter level by one at the table's current cost, and does nothing once the level
 * is full.
 */
using FishIdle;
using UnityEngine;

namespace DORLABEX.UI
{
    public class CMD_Freighter_UpGrade : ICMD
    {
        public void Execute()
        {
            var box = DataManager.Instance._sysBox;
            var factoryTable = box.totalCsvTablesSo.GetTable<FreighterTable>();
            if (factoryTable.IsFullLevel()) return;

            var aHugeNum = factoryTable.GetCurCost();
            if (box.playerData.goldCount.Sub(aHugeNum))
            {
                // Stage and level are captured before Add, so analytics gets the stage twice, then
                // the old and new level, for example 4 and 5.
                var oldlevel = box.playerData.FreighterStage.value;
                var old=box.playerData.FreighterLevel.value;
                box.playerData.FreighterLevel.Add(1);
                var newlevel = box.playerData.FreighterLevel.value;
                GameAnalysis.Freighter_UpGrade(oldlevel, oldlevel, old, newlevel);
            }
        }
    }
}
