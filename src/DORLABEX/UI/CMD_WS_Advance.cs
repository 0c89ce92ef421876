/*
 * Advances a workshop to its next stage. It checks that the saved state is the advance-ready
 * state, that the workshop is not full and that its level is at the stage maximum, and each failed
 * check shows a dialog and stops. It then pays the cost, resets the level to 1, adds one to the
 * stage and puts the state back to upgrading.
 */
using DORLABEX.Logging;
using DORLABEX.Math;
using DORLABEX.Util;
using FishIdle;

namespace DORLABEX.UI
{
    public class CMD_WS_Advance : ICMD
    {
        /// <summary>
        /// Workshop ID whose level, stage and state are read and written.
        /// </summary>
        public int wsid = 1;

        public CMD_WS_Advance(int wsid)
        {
            this.wsid = wsid;
        }

        public void Execute()
        {
            var box = DataManager.Instance._sysBox;
            var data = box.playerData;
            WorkShopTable wstable = box.totalCsvTablesSo.GetTable<WorkShopTable>();
            var oldState = data.WS_States.Get(wsid);
            if (WSState.Unlock_Advance != oldState)
            {
                TableBase<WorkShopInfo>.DisplayDialog(
                    "工坊进阶状态错误",
                    $"工坊{wsid} 存档 {oldState.ToString()}",
                    "ok", "");
                return;
            }
            
            if (wstable.IsFull(wsid))
            {
                TableBase<WorkShopInfo>.DisplayDialog(
                    "工坊进阶状态错误",
                    $"工坊{wsid} 已经满级了",
                    "ok", "");
                return;
            }
            if (!wstable.IsMaxLv(wsid))
            {
                TableBase<WorkShopInfo>.DisplayDialog(
                    "工坊进阶状态错误",
                    $"工坊{wsid} 已经未达到进阶条件",
                    "ok", "");
                return;
            }

            var cost = wstable.GetCost(wsid);
            if (data.goldCount.Sub(cost))
            {
                var oldLevel = data.WS_Level.Get(wsid);
                
                // Level and stage are written with false, and Board is called on both only after
                // the state has also been set. For example, stage 2 at maximum level becomes stage
                // 3, level 1.
                data.WS_Level.Set(wsid, 1,false);
                var oldstage = data.WS_Stage.Get(wsid);
                var stage = oldstage + 1;
                data.WS_Stage.Set(wsid, stage,false);
                data.WS_States.Set(wsid, WSState.UnLock_Upgrade);
                
                data.WS_Level.Board(wsid);
                data.WS_Stage.Board(wsid);
                
                GameAnalysis.WorkShopAdvance(wsid, stage, oldstage, oldLevel, 1);
            }
            else
            {
                // Shown when Sub reports that gold did not cover the cost, and nothing is written.
                TableBase<WorkShopInfo>.DisplayDialog(
                    "工坊进阶错误",
                    $"进阶消耗不足",
                    "ok", "");
            }
        }
    }
}
