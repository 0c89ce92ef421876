/*
 * Performs one production step for a workshop: it asks the table for the step's real cost, then
 * moves that amount from the workshop's fish material into its product.
 */
using DORLABEX.Math;
using DORLABEX.Util;

namespace FishIdle
{
    public class CMD_WS_WorkOnce
    {
        private int wsid;
        private WorkShopTable table;
        private PlayerData playerData;

        public CMD_WS_WorkOnce(int wsid, WorkShopTable table)
        {
            this.wsid = wsid;
            this.table = table;
            playerData = MBSingleton<DataManager>.Instance.playerData;
        }

        public void Execute()
        {
            // Only a positive cost changes data, and it does so one to one. A cost of 5 adds 5
            // product and removes 5 fish material. A zero or negative cost shows a dialog with the
            // id and the cost text and leaves both values unchanged.
            HugeNum cost = table.GetOnceRealCost(wsid);
            if (cost.IsPositive())
            {
                playerData.WS_Product.Add(wsid, cost);
                playerData.WS_FishMat.Sub(wsid, cost);
            }
            else
            {
                string str = table.GetOnceRealCostStr(wsid);
                    
                TableBase<WorkShopInfo>.DisplayDialog("错误", $"工坊生产时数值不对{wsid} {str}", "请检查", "");
            }
        }
    }
}
