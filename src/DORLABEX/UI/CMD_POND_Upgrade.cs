/*
 * Levels the fish pond up when the pond table allows it, clears current experience and grants the
 * gem count given at construction, doubled on request.
 */
using DORLABEX.Util;
using FishIdle;
using UnityEngine;

namespace DORLABEX.UI
{
    public class CMD_POND_Upgrade : ICMD
    {
        private int count = 0;
        private bool isDouble = false;

        public CMD_POND_Upgrade(int count, bool isDouble = false)
        {
            this.count = count;
            this.isDouble = isDouble;
        }

        public void Execute()
        {
            //更新池子的等级
            if (DataManager.Instance.GetTable<FishPondTable>().CheckUpgrade()) 
            { 
                var level = DataManager.Instance.playerData.fishPondLevel.Add(1);
                DataManager.Instance.playerData.CurrentExp.Set(0);
                GameAnalysis.FishPondUpgrade(level);
                // Doubling adds count to itself, so 5 gems become 10, and the doubled value stays
                // in the field.
                if(isDouble)
                    count += count;
                DataManager.Instance.playerData.Gem.Add(count);
            }
        }
    }
}
