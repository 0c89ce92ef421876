/*
 * Moves the freighter to its next stage once its level is full, paying the current cost and
 * resetting the level to 1. At full stage and level it shows an error dialog with both values
 * instead. Below full level the call does nothing.
 */
using DORLABEX.Logging;
using FishIdle;

namespace DORLABEX.UI
{
    public class CMD_Freighter_ForwanAdvance : ICMD
    {
        public void Execute()
        {
            var box = DataManager.Instance._sysBox;
            var factoryTable = box.totalCsvTablesSo.GetTable<FreighterTable>();
            if (factoryTable.IsFullStageLevel())
            {
                TableBase<FreighterInfo_Stage>.DisplayDialog("错误，请检查",
                    "运输船满级了stage" + box.playerData.FreighterStage.value.ToString() + " level" +
                    box.playerData.FreighterLevel.value.ToString(), "ok",
                    "");
                return;
            }

            if (factoryTable.IsFullLevel())
            {
                var aHugeNum = factoryTable.GetCurCost();
                if (box.playerData.goldCount.Sub(aHugeNum))
                {
                    // The pre-reset level is kept for analytics, which receives the new stage,
                    // that old level and 1.
                    var old = box.playerData.FreighterLevel.value;
                    box.playerData.FreighterStage.Add(1,false);
                    box.playerData.FreighterLevel.Set(1);
                    
                    box.playerData.FreighterStage.Board();
                    
                    //bi
                    GameAnalysis.FreighterAdvance(box.playerData.FreighterStage.value, old, 1);
                }
            }
        }
    }
}
