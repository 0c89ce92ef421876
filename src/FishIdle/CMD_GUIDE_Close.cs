/*
 * Ends the guide by setting every GD_Step value in player data to None and then setting the
 * GD_Over flag to true.
 */
using System;
using DORLABEX.Util;

namespace FishIdle
{
	public class CMD_GUIDE_Close : ICMD
	{
		public void Execute()
		{
			IndexProperty<GD_Step, GD_State> steps = MBSingleton<DataManager>.Instance.playerData.GD_Step;

			foreach (GD_Step value in Enum.GetValues(typeof(GD_Step)))
			{
				steps.Set(value, GD_State.None);
			}
			
		 	MBSingleton<DataManager>.Instance.playerData.GD_Over.Set(true);
        }
	}
}
