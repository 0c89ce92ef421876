/*
 * Raises a workshop's level by one at the table's cost, then updates its state from the new level.
 * Calls made at the stage maximum or when the workshop is full only show a dialog.
 */
using DORLABEX.Logging;
using DORLABEX.Math;
using DORLABEX.Util;
using FishIdle;

namespace DORLABEX.UI
{
    public class CMD_WS_Upgrade : ICMD
    {
        int wsid = 1;

        public CMD_WS_Upgrade(int wsid)
        {
            this.wsid = wsid;
        }

        public void Execute()
        {
            var box = DataManager.Instance._sysBox;
            var data = box.playerData;
            WorkShopTable wstable = box.totalCsvTablesSo.GetTable<WorkShopTable>();
            if (wstable.IsMaxLv(wsid))
            {
                TableBase<WorkShopInfo>.DisplayDialog("数据错误", $"wsid {wsid} 升级点击，应该是 进阶", "ok", "");
                return;
            }

            if (wstable.IsFull(wsid))
            {
                TableBase<WorkShopInfo>.DisplayDialog("数据错误", $"wsid {wsid} 升级点击，应该是 满级", "ok", "");
                return;
            }

            var cost = wstable.GetCost(wsid);
            if (data.goldCount.Sub(cost))
            {
                // old keeps the pre-upgrade level for analytics, so level 9 is written as 10 and
                // reported as 9 to 10 within the unchanged stage.
                var old = data.WS_Level.Get(wsid);
                int oldLevel = old;
                oldLevel++;
                data.WS_Level.Set(wsid, oldLevel, false);

                var stageV = data.WS_Stage.Get(wsid);
                GameAnalysis.WorkShopUpgrade(wsid, stageV, stageV, old, oldLevel);
                // The table checks run again after the write, so the state becomes max or
                // advance-ready from the new level, and Board runs last.
                if (wstable.IsFull(wsid))
                    data.WS_States.Set(wsid, WSState.Unlock_Max);
                else if (wstable.IsMaxLv(wsid)) data.WS_States.Set(wsid, WSState.Unlock_Advance);
                data.WS_Level.Board(wsid);
            }
            else
            {
                TableBase<WorkShopInfo>.DisplayDialog("数据错误", $"wsid {wsid} 升级点击，金币不足 cost{cost.ToString()} ",
                    "ok", "");
            }
        }
    }
}
