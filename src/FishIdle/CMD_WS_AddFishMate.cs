/*
 * Command that adds a given amount to the fish material stored for one workshop id in the shared
 * player data when Execute runs.
 */
using DORLABEX.Math;
using DORLABEX.Util;

namespace FishIdle
{
    public class CMD_WS_AddFishMate : ICMD
    {
        private int       wsid;

        private HugeNum  vale;

        public CMD_WS_AddFishMate(int wsid , HugeNum vale)
        {
            this.wsid = wsid;
            this.vale = vale;
        }

        public void Execute()
        {
            var playerData = MBSingleton<DataManager>.Instance.playerData;
            playerData.WS_FishMat.Add(wsid , vale);
        }
    }
}
