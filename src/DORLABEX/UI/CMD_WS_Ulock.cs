/*
 * Unlocks a locked workshop whose ID passes MathUtil.IsInRange with bounds 1 and 3, paying its
 * unlock cost unless forced. Unlocking 1 sets 2 to locked and 3 to planned, and unlocking 2 sets 3
 * to locked. The UAV flag is switched on with any unlock.
 */
using DORLABEX.Logging;
using DORLABEX.Math;
using DORLABEX.Util;
using FishIdle;

namespace DORLABEX.UI
{
    public class CMD_WS_Ulock : ICMD
    {
        private int ws_id;

        public CMD_WS_Ulock(int wsID)
        {
            ws_id = wsID;
        }


        public void Execute()
        {
            Exe();
        }

        /// <summary>
        /// Lets the unlock go through even when Sub reports that gold was short.
        /// </summary>
        public void ExecuteForce()
        {
            Exe(true);
        }


        void Exe(bool force = false)
        {
            if (MathUtil.IsInRange(ws_id, 1, 3))
            {
                var data = DataManager.Instance._sysBox;
                if (data.playerData.WS_States.Get(ws_id).Equals(WSState.Lock))
                {
                    var cost = DataManager.Instance.GetTable<WorkShopTable>().GetUnlockCost(ws_id);
                    // Sub is evaluated before force, so a forced unlock still deducts the cost
                    // whenever the gold covers it.
                    if (data.playerData.goldCount.Sub(cost) || force)
                    {
                        data.playerData.WS_States.Set(ws_id, WSState.UnLock_Upgrade);
                        GameAnalysis.WorkShopUnlock(ws_id);
                        if (1 == ws_id)
                        {
                            data.playerData.WS_States.Set(2, WSState.Lock);
                            data.playerData.WS_States.Set(3, WSState.Plan);
                        }
                        else if (2 == ws_id)
                        {
                            data.playerData.WS_States.Set(3, WSState.Lock);
                        }

                        if (!data.playerData.UAVUnlcok.value) data.playerData.UAVUnlcok.Set(true);
                    }
                }
            }
        }
    }
}
