/*
 * Drives guide step S7_WorkShop, which points the player at unlocking workshop 1. Refresh runs on
 * Start and on GD_Step changes for this step. In Wait or Guiding it first checks whether workshop
 * level 1 is above 1, and if so marks the step Over. Otherwise, in Wait, gold changes run
 * WaitingCheck. That check starts Guiding when workshop 1 is still locked and gold covers its
 * unlock cost, polling while another guide is active. While guiding, the workshop lock tip for id
 * 1 hides the prompt, and any workshop state change finishes the step and sets the next one to
 * Wait.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DORLABEX.UI;
using DL.View;
using I2.Loc;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using DL.CSVConf;
using DORLABEX.Math;
using DORLABEX.UI.Tween;
using DORLABEX.Util;
using MoreMountains.NiceVibrations;

namespace FishIdle
{
	public class GuideStep7_WorkShop : SysBase
	{
        public string GuideTip_Key = "";
        public string GuideTipInfo = "工坊升级";
		public GD_Step Step = GD_Step.S7_WorkShop;
		public GD_State state;
		public Coroutine WaiteStart;


        
        protected override void Awake()
		{
			base.Awake();
            // This runs after base.Awake and replaces any inspector value, so this component
            // always tracks S7_WorkShop.
            Step = GD_Step.S7_WorkShop;
		}
		

		protected override void AddEvent()
		{
			base.AddEvent();
            playerData.GD_Step.OnValueChangedTrigger.Add(Refresh);
            // Each gold change re-runs WaitingCheck, so the step can become Guiding as soon as the
            // player can afford the unlock.
            playerData.goldCount.OnValueChangedTrigger.Add(WaitingCheck);
            playerData.WS_States.OnValueChangedTrigger.Add(OnWorkShopStateChanged);
			GlobalEvent.WSLockTipTrigger.Add(HandleWSLockTip);
		}


		protected override void RemoveEvent()
		{
			base.RemoveEvent();
            playerData.GD_Step.OnValueChangedTrigger.Remove(Refresh);
			playerData.goldCount.OnValueChangedTrigger.Remove(WaitingCheck);
            playerData.WS_States.OnValueChangedTrigger.Remove(OnWorkShopStateChanged);
			GlobalEvent.WSLockTipTrigger.Remove(HandleWSLockTip);
		}

		private void Start()
		{
			Refresh();
		}

		private void Refresh(GD_Step arg)
		{
			if (arg == Step)
			{
				Refresh();
			}
		}

		private void Refresh()
		{
			state = playerData.GD_Step.Get(Step);
			// Reads this step's state fresh. Any value outside the five listed states throws
			// ArgumentOutOfRangeException.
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

                    // Level of workshop 1 above 1 means the guided action is already done, so the
                    // step is marked Over instead of waiting.
                    if (playerData.WS_Level.Get(1) >1)
                    {
	                    CMD_GUIDE_Step cmd = new CMD_GUIDE_Step(Step, GD_State.Over);
	                    cmd.Execute();
                    }
                    else
                    {
	                    WaitingCheck();
                    }
                    
					break;
			
				case GD_State.Guiding:
					guideManager.DisEnableGuideTarget(Step, "aim");
					// The same level check runs in Guiding, so a reload into Guiding after the
					// upgrade skips the prompt.
					if (playerData.WS_Level.Get(1) >1)
					{
						CMD_GUIDE_Step cmd = new CMD_GUIDE_Step(Step, GD_State.Over);
						cmd.Execute();
					}
					else
					{
						StartCoroutine(StartGuiding());
					}
					break; 
				
				case GD_State.Over:
					// Over asks the guide manager to open the UI trigger for WorkShop1.
					guideManager.OpenUITrigger(Building_Type.WorkShop1);
					break;
				
				default:
					throw new ArgumentOutOfRangeException();
			}
		}

		/// <summary>
		/// Acts only in Wait, while workshop 1 is locked and gold meets its unlock cost. For
		/// example, with a cost of 300 and gold of 250 nothing happens, while a later change to 320
		/// passes. Guiding is then issued at once, or after polling if another guide is active.
		/// </summary>
		private void WaitingCheck()
		{
			state = playerData.GD_Step.Get(Step);
			
			if (state == GD_State.Wait)
			{
				var table = this.GetCSVTable<WorkShopTable>();
				if (!table.CheckUnlock(1))
				{
					HugeNum cost = MBSingleton<DataManager>.Instance.GetTable<WorkShopTable>().GetUnlockCost(1);
					if (playerData.goldCount.value >= cost)
					{
						if (!guideManager.CheckGuiding())
						{
							// Stops a pending poll so it cannot issue a second Guiding command
							// after this one.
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
		}

		/// <summary>
		/// Polls once a second for as long as this step stays in Wait. Each pass repeats the lock
		/// and gold checks and issues Guiding only when no other guide is running. Leaving Wait by
		/// any other path ends the loop.
		/// </summary>
		private IEnumerator StartCheck()
		{
			WaitForSeconds delay = new WaitForSeconds(1f);
			var table = this.GetCSVTable<WorkShopTable>();
			while (playerData.GD_Step.Get(Step) == GD_State.Wait)
			{
				if (!guideManager.CheckGuiding() && !table.CheckUnlock(1))
				{
					HugeNum cost = MBSingleton<DataManager>.Instance.GetTable<WorkShopTable>().GetUnlockCost(1);
					if (playerData.goldCount.value >= cost)
					{
						CMD_GUIDE_Step cmd = new CMD_GUIDE_Step(Step, GD_State.Guiding);
						cmd.Execute();
						yield break;
					}
				}
				
				yield return delay;
			}
		}
		
		//引导中
		private IEnumerator StartGuiding()
		{
			// The two-second wait delays the aim target, the line from the player and the tip text
			// after the state becomes Guiding.
			yield return new WaitForSeconds(2f);

			GameObject g = guideManager.EnableGuideTarget(Step, "aim");
			
			guideManager.SetLine(playerCtr.transform, g.transform);
			
			guideManager.SetGuideTipStr(GuideTip_Key, GuideTipInfo);
			
			yield return null;
		}
		
		/// <summary>
		/// Reacts only to workshop id 1 with the flag true, and only while guiding. It hides the
		/// aim target, the tip and the line.
		/// </summary>
		private void HandleWSLockTip(int arg1, bool arg2)
		{
			if (arg1 == 1 && arg2)
			{
				if (playerData.GD_Step.Get(Step) == GD_State.Guiding)
				{
					guideManager.DisEnableGuideTarget(Step, "aim");
					
					guideManager.GuideTip.Set(false, true);
					
					guideManager.SetLine(null, null);
				}
			}
		}
		
		/// <summary>
		/// The workshop id is not checked, so any workshop state change while guiding finishes this
		/// step. Step+1 is the enum value one above S7_WorkShop, and it is set to Wait.
		/// </summary>
		private void OnWorkShopStateChanged(int wsid)
		{
			if (playerData.GD_Step.Get(Step) == GD_State.Guiding)
			{
				CMD_GUIDE_Step cmd = new CMD_GUIDE_Step(Step, GD_State.Over);
				cmd.Execute();
						
				CMD_GUIDE_Step cmd1 = new CMD_GUIDE_Step(Step+1, GD_State.Wait);
				cmd1.Execute();	
			}
		}
	}
}
