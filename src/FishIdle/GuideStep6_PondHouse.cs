/*
 * Drives guide step S6_PondHouse from its state in player data. Start and every GD_Step change for
 * this step run Refresh. Refresh hides the aim target for None, NotStep and Wait, and shows it two
 * seconds after Guiding. For Over it has the guide manager open the PondCtrRoom UI. In Wait,
 * WaitingCheck moves the step to Guiding once CheckShortFish passes, waiting for any other active
 * guide first. While guiding, opening the UIHouse_V view hides the prompt. Closing that view
 * finishes this step and sets the next one to Wait.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DORLABEX.UI;
using DL.View;
using DORLABEX.View;
using I2.Loc;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using DL.CSVConf;
using DORLABEX.UI.Tween;
using DORLABEX.Util;
using MoreMountains.NiceVibrations;

namespace FishIdle
{
	public class GuideStep6_PondHouse : SysBase
	{
        public string GuideTip_Key = "";
        public string GuideTipInfo = "渔政小屋";
		public GD_Step Step = GD_Step.S6_PondHouse;
		public GD_State state;
		/// <summary>
		/// Holds the StartCheck polling coroutine. WaitingCheck starts it only while this is null
		/// and stops it before issuing Guiding directly.
		/// </summary>
		public Coroutine WaiteStart;


        
        protected override void Awake()
		{
			base.Awake();
            // This runs after base.Awake and replaces any inspector value, so this component
            // always tracks S6_PondHouse.
            Step = GD_Step.S6_PondHouse;
		}
		

		protected override void AddEvent()
		{
			base.AddEvent();
            // Each subscription here has a matching Remove in RemoveEvent, and the two lists must
            // stay paired.
            playerData.GD_Step.OnValueChangedTrigger.Add(Refresh);
            playerData.Boat_Fish.OnValueChangedTrigger.Add(OnFishCountChanged);
            ViewScriptBase.onViewOpened.Add(OnViewOpen);
			ViewScriptBase.onViewClosed.Add(OnViewClose);
		}


		protected override void RemoveEvent()
		{
			base.RemoveEvent();
            playerData.GD_Step.OnValueChangedTrigger.Remove(Refresh);
            playerData.Boat_Fish.OnValueChangedTrigger.Remove(OnFishCountChanged);
            ViewScriptBase.onViewOpened.Remove(OnViewOpen);
			ViewScriptBase.onViewClosed.Remove(OnViewClose);
		}

		private void Start()
		{
			Refresh();
		}

		/// <summary>
		/// GD_Step changes arrive for any step, so only a change to this component's own step
		/// triggers a refresh.
		/// </summary>
		private void Refresh(GD_Step arg)
		{
			if (arg == Step)
			{
				Refresh();
			}
		}

		/// <summary>
		/// Reads this step's state fresh and applies it. Any value outside the five listed states
		/// throws ArgumentOutOfRangeException.
		/// </summary>
		private void Refresh()
		{
			state = playerData.GD_Step.Get(Step);
			switch (state)
			{
				case GD_State.None:
                    guideManager.DisEnableGuideTarget(Step, "aim");
                    break;
				
				case GD_State.NotStep:
                    guideManager.DisEnableGuideTarget(Step, "aim");
					break;
			
				case GD_State.Wait:
                    guideManager.DisEnableGuideTarget(Step, "aim");
                    WaitingCheck();
					break;
			
				case GD_State.Guiding:
					StartCoroutine(StartGuiding());
					break; 
				
				case GD_State.Over:
					guideManager.OpenUITrigger(Building_Type.PondCtrRoom);
					break;
				
				default:
					throw new ArgumentOutOfRangeException();
			}
		}

		/// <summary>
		/// Acts only in Wait and only when CheckShortFish passes. With no other guide running,
		/// Guiding is issued at once. Otherwise StartCheck polls and issues it later.
		/// </summary>
		private void WaitingCheck()
		{
			state = playerData.GD_Step.Get(Step);
			
			if (state == GD_State.Wait)
			{
				if (CheckShortFish())
				{
					if (!guideManager.CheckGuiding())
					{
						// Stops a pending poll so it cannot issue a second Guiding command after
						// this one.
						if (null != WaiteStart)
						{
							StopCoroutine(WaiteStart);
						}
						
						CMD_GUIDE_Step cmd = new CMD_GUIDE_Step(Step, GD_State.Guiding);
						cmd.Execute();
					}
					else
					{
						if (null == WaiteStart)
						{
							WaiteStart = (StartCoroutine(StartCheck()));
						}
					}
				}
			}
		}
		

		private bool CheckShortFish()
		{
			var v = false;
			return v;
		}
		
		/// <summary>
		/// Checks once a second while another guide is active and issues Guiding as soon as
		/// CheckShortFish passes. If CheckGuiding turns false first, the loop ends without changing
		/// the state.
		/// </summary>
		private IEnumerator StartCheck()
		{
			WaitForSeconds delay = new WaitForSeconds(1f);
            
			while (guideManager.CheckGuiding())
			{
				if (CheckShortFish())
				{
					CMD_GUIDE_Step cmd = new CMD_GUIDE_Step(Step, GD_State.Guiding);
					cmd.Execute();
					yield break;
				}
				
				yield return delay;
			}
		}
		
		/// <summary>
		/// Only refreshes the cached state field and starts no check.
		/// </summary>
		private void OnFishCountChanged()
		{
			state = playerData.GD_Step.Get(Step);
		}
		
		//引导中
		private IEnumerator StartGuiding()
		{
			// The two-second wait delays the aim target, the line and the tip after the state
			// becomes Guiding.
			yield return new WaitForSeconds(2f);

			GameObject g = guideManager.EnableGuideTarget(Step, "aim");
			
			// The line runs from the player's transform to the aim target that the guide manager
			// enabled for this step.
			guideManager.SetLine(playerCtr.transform, g.transform);
			
			guideManager.SetGuideTipStr(GuideTip_Key, GuideTipInfo);
			
			yield return null;
		}

		
		/// <summary>
		/// The view is matched by its type name. If this step is guiding, the line, the tip and the
		/// aim target are all hidden while UIHouse_V is open.
		/// </summary>
		private void OnViewOpen(ViewScriptBase arg)
		{
			if (string.Equals(arg.GetType().Name, "UIHouse_V"))
			{
				if (playerData.GD_Step.Get(Step) == GD_State.Guiding)
				{
					guideManager.SetLine(null, null);
                    guideManager.GuideTip.Set(false,true);
					guideManager.DisEnableGuideTarget(Step, "aim");
				}
			}
		}

		private void OnViewClose(ViewScriptBase arg)
		{
			if (string.Equals(arg.GetType().Name, "UIHouse_V"))
			{
				if (playerData.GD_Step.Get(Step) == GD_State.Guiding)
				{
					new CMD_GUIDE_Step(Step, GD_State.Over).Execute();
					// Step + 1 is the enum value one above S6_PondHouse, which is the next step to
					// wait for.
					new CMD_GUIDE_Step(Step + 1, GD_State.Wait).Execute();
				}
			}
		}
	}
}
