/*
 * Buys count fish through the game loop at a cost fixed at construction. The purchase happens only
 * when Sub reports that the gold was taken.
 */
using DORLABEX.Math;
using DORLABEX.Util;
using FishIdle;
using FishIdle.Game;

namespace DORLABEX.UI
{
    public class CMD_UIHOUSE_BUYFISH : ICMD
    {
        private int count = 0;
        public HugeNum cost = 0;


        public CMD_UIHOUSE_BUYFISH(int count, HugeNum cost)
        {
            this.count = count;
            this.cost = cost;
        }

        public void Execute()
        {
            if (MBSingleton<DataManager>.Instance.playerData.goldCount.Sub(cost))
            {
                GameLoop.Instance.BuyFishes(count);
            }
        }
    }
}
