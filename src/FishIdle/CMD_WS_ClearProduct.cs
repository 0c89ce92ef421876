/*
 * Command that sets the stored product of one workshop id to zero in the shared player data when
 * Execute runs.
 */
using DORLABEX.Math;
using DORLABEX.Util;

namespace FishIdle
{
    public class CMD_WS_ClearProduct : ICMD
    {
        private int wsid;

        public CMD_WS_ClearProduct(int wsid)
        {
            this.wsid = wsid;
        }

        public void Execute()
        {
            var playerData = MBSingleton<DataManager>.Instance.playerData;
            playerData.WS_Product.Set(wsid , HugeNum.zero);
        }
    }
}
