/*
 * Moves the guide back one step: each step in Guiding or Wait is set to NotStep and the step
 * before it to Wait. Hitting such a step at value 1 or lower stops everything.
 */
using System;
using DORLABEX.Util;

namespace FishIdle
{
	public class CMD_GUIDE_Back : ICMD
	{
		public void Execute()
		{
			foreach (GD_Step value in Enum.GetValues(typeof(GD_Step)))
			{
				var v = MBSingleton<DataManager>.Instance.playerData.GD_Step.Get(value);
				
				if (v == GD_State.Guiding || v == GD_State.Wait)
				{
					// A step at value 1 or lower has no earlier step, so the loop returns without
					// changing anything.
					if ((int)value <= 1)
					{
						return;
					}
					
					int next = (int)value - 1;
					
					new CMD_GUIDE_Step(value, GD_State.NotStep).Execute();
					new CMD_GUIDE_Step((GD_Step)next, GD_State.Wait).Execute();
				}
			}
		}
	}
}
