/*
 * Restarts the guide. Every step is set to NotStep, then only S1_Input is set to Wait, and GD_Over
 * is cleared.
 */
using System;
using DORLABEX.Util;

namespace FishIdle
{
    public class CMD_GUIDE_Open : ICMD
    {
        public void Execute()
        {
            IndexProperty<GD_Step, GD_State> steps = MBSingleton<DataManager>.Instance.playerData.GD_Step;

            foreach (GD_Step value in Enum.GetValues(typeof(GD_Step)))
            {
                steps.Set(value, GD_State.NotStep);    
            }
            
            // This runs after the loop so the loop's NotStep does not overwrite the first step's
            // Wait.
            steps.Set(GD_Step.S1_Input, GD_State.Wait);
            
            MBSingleton<DataManager>.Instance.playerData.GD_Over.Set(false);

        }
    }
}
