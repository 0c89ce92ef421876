/*
 * A command that writes one state for one guide step into player data. Building it changes nothing
 * until Execute is called.
 */
using DORLABEX.Util;

namespace FishIdle
{
	public class CMD_GUIDE_Step : ICMD
	{
		private GD_Step Step;
		private GD_State State;
		public CMD_GUIDE_Step(GD_Step step, GD_State state)
		{
			Step = step;
			State = state;
		}
		public void Execute()
		{
			var playerData = MBSingleton<DataManager>.Instance.playerData;
			playerData.GD_Step.Set(Step, State);
		}
	}
}
