/*
 * Keeps one countdown timer per buff type, and each change is written to playerData.ADBUFF_Timer
 * so the remaining time persists. Init rebuilds timers for types with stored time left, and
 * AddBuff creates or extends one and broadcasts it. Update counts all timers down each frame, then
 * broadcasts and drops those that reach zero. SyncAdBuff rebroadcasts a type a few frames later.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DL;
using DORLABEX.Util;
using Sirenix.Utilities;
using UnityEngine;

namespace FishIdle
{
	public class AdBuffManager : SysBase
	{
		public bool canUpdate = true;


		private Dictionary<CDTimerType, ADBuffItem> _adBuffItems = new Dictionary<CDTimerType, ADBuffItem>();
		
		public void Init()
		{
			Awake();
			foreach (var value in  Enum.GetValues(typeof(CDTimerType)))
			{
				CDTimerType cdType = (CDTimerType)value;
				// The ContainsKey check keeps a timer that AddBuff created before Init from being
				// replaced.
				if (playerData.ADBUFF_Timer.Get(cdType) > 0 && !_adBuffItems.ContainsKey(cdType))
				{
					_adBuffItems[cdType] = new ADBuffItem(cdType);
				}
			}
		}
		
		public void AddBuff(CDTimerType adType,float t)
		{
			if (!_adBuffItems.TryGetValue(adType,out var s))
			{
				s = _adBuffItems[adType] = new ADBuffItem(adType);
			}
			s.Add(t);
		}

		public float GetBuff(CDTimerType adType)
		{
			if ( _adBuffItems.TryGetValue(adType, out var s))
			{
				return s.Timer;
			}
			return 0;
		}

		public bool CheckBuff(CDTimerType adType)
		{
			return GetBuff(adType) > 0;
		}

		private void Update()
		{
			if(!canUpdate) return;
			float deltaTime = Time.deltaTime;
			_adBuffItems.ForEach(t => t.Value.CD(deltaTime));
			// A timer that reaches zero sends one last broadcast with 0 before it is removed, so
			// listeners see the buff end.
			_adBuffItems.Remove((k, v) =>
			{
				if (v.Timer <= 0)
				{
					v.Board();
					return true;
				}
				else
				{
					return false;
				}
			});
			
		}

		public void SyncAdBuff(CDTimerType cdType)
		{
			StartCoroutine(SyncTimer(cdType));
		}

		IEnumerator SyncTimer(CDTimerType cdType)
		{
			yield return null;
			yield return null;
			yield return null;
			Board(cdType);
			yield return null;
			Board(cdType);
		}

		void Board(CDTimerType cdTimerType)
		{
			var notBoard = true;
			_adBuffItems.ForEach(t =>
			{
				if (t.Key == cdTimerType)
				{
					t.Value.Board();
					notBoard = false;
				}

			});
			
			// No item means the buff has expired or never started, so 0 is broadcast instead.
			if (notBoard)
			{
				GlobalEvent.AdDoubleBuff.Emit(cdTimerType, 0);
			}
		}

		/// <summary>
		/// Attack, Range and Speed map to the FR_ timer types, while NONE, Fish and Gem add
		/// nothing; any other value throws.
		/// </summary>
		public void AddBuff(FloatingRewardType adType, float dur)
		{
			switch (adType)
			{
				case FloatingRewardType.Attack:
					this.AddBuff(CDTimerType.FR_ATK, dur);
					break;
				case FloatingRewardType.Range:
					this.AddBuff(CDTimerType.FR_RANGE, dur);
					break;
				case FloatingRewardType.Speed:
					this.AddBuff(CDTimerType.FR_MoveSPEED, dur);
					break;
				case FloatingRewardType.NONE:
				case FloatingRewardType.Fish:
				case FloatingRewardType.Gem:
					break;
				default:
					throw new ArgumentOutOfRangeException(nameof(adType), adType, null);
			}
		}

		public class ADBuffItem
		{
			public float timer;
			public float Timer
			{
				get { return timer; }
				// Every write also stores the value in ADBUFF_Timer, so each per-frame CD call
				// saves the timer.
				set
				{
					timer = value;
					pd.Set(_adType, value);
				}
			}
			

			private CDTimerType _adType;
			private IndexProperty<CDTimerType, float> pd;

			public ADBuffItem(CDTimerType adType)
			{
				_adType = adType;
				pd = MBSingleton<DataManager>.Instance.playerData.ADBUFF_Timer;
				timer = pd.Get(adType);
			}

			public void Add( float f,bool isboard = true)
			{
				float t = Timer;
				t += f;
				// Capped at 3600: for example, 3500 left plus 300 added stores 3600.
				Timer = Mathf.Min(t, 3600);
				if (isboard)
				{
					Board();
				}
			}

			public void CD(float t)
			{
				var r = Timer - t;
				// Clamped at 0: for example, 0.01 left with a 0.02 frame gives 0, and Update then
				// removes the item.
				Timer = Mathf.Max(r, 0);
			}

			public void Board()
			{
				GlobalEvent.AdDoubleBuff.Emit(_adType, Timer);
			}
		}
	}
}
