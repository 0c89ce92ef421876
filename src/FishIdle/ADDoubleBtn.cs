/*
 * Opens the common buff panel for this button's timer type when the button on the same object is
 * clicked; the click handler is removed in RemoveEvent.
 */
using DL;
using DORLABEX.UI;
using UnityEngine;

namespace FishIdle
{
	public class ADDoubleBtn : SysBase
	{
		public CDTimerType _timerType = CDTimerType.AD_FC;

		private UIButtonProxy btn;
		protected override void Awake()
		{
			base.Awake();
			btn = GetComponent<UIButtonProxy>();
			btn.onClick.Add(OnBtnClick, 1000);
		}
		
		
		protected override void RemoveEvent()
		{
			btn.onClick.Remove(OnBtnClick);
		}

		void OnBtnClick()
		{
			MainScene.OpenUI<UICommonBuff_V,CDTimerType>("cdtype",_timerType);
		}
	}
}
