/*
 * Drives the player's boat and its fish unloading. While a joystick is assigned and touched,
 * FixedUpdate turns and speeds the rigidbody toward the stick direction, using debug-config curves
 * and a speed buff, then keeps it inside the fishing ground's radius. Amounts passed to
 * PushFishProduce wait in a queue: one is credited to Boat_Fish per fish-aboard event, and
 * whatever is left is summed on destroy. A PushFish event starts one coroutine that moves
 * Boat_Fish into FC_Fish in chunks every 0.2 s while fish models jump from the cabin to the fish
 * board. PlayerSwitchPos hands the joystick over when the player boards and tweens the boat back
 * to its stop point when they leave.
 */
using FishIdle.Game;

using System.Collections.Generic;
using DORLABEX.Math;
using UnityEngine;

using DG.Tweening;
using Sirenix.Utilities;
using DL;
using DORLABEX.Util;
using DL.UnityExtensions;

namespace FishIdle
{
	public class BoatCtr : SysBase
	{

		/// <summary>
		/// 配置文件
		/// </summary>
		private DebugConf conf;
		private Rigidbody _rigidbody;
		public CustomFloatingJoystick variableJoystick;
		private Vector2 dir2;
		[Range(0.5f, 10000)]
		public float force = 1;

		public Transform cabin;

		public ParticleSystem cabinFx;
		public VelasCtr velasCtr;
		public Transform playerPoint;
		public Transform boatArtTrans;
		public int boardID;

		public Transform boatStopPoint;
		private FishMoveEnv fishMoveEnv;

		private Transform _trfBoat;

		private FloatingRewardTable frtable;

		/// <summary>
		/// Returns false with a zero vector inside the conf.minRange_Joystick dead zone. Otherwise
		/// it maps stick x/y onto world x/z, so pushing the stick up steers toward +Z.
		/// </summary>
		private bool TryGetDir(out Vector3 outDir)
		{
			dir2 = variableJoystick.Direction.normalized;

			if (Mathf.Abs(variableJoystick.Direction.magnitude) <= conf.minRange_Joystick)
			{
				outDir = Vector3.zero;
				return false;
			}

			outDir = new Vector3(dir2.x, 0, dir2.y);
			return true;
		}

		protected override void Awake()
		{
			base.Awake();
			this.frtable = GetCSVTable<FloatingRewardTable>();
			this.frtable.GetByFRType(FloatingRewardType.Attack);
			this._rigidbody = GetComponent<Rigidbody>();
			this._trfBoat = transform;
			conf = DORLABEX.Util.MBSingleton<DataManager>.Instance.debugConf;

			GameObject boatTargetPoint = GameObject.FindWithTag("BoatStopPoint");
			if (null != boatTargetPoint)
			{
				boatStopPoint = boatTargetPoint.transform;
			}
			// Either the tagged object or the inspector-assigned boatStopPoint must exist, because
			// its position is read here without a check.
			transform.position = boatStopPoint.position + Vector3.forward * 20f;
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();

			// Production still queued because no fish-aboard event dequeued it is summed and
			// credited in one call. Nothing is credited when playerData is null.
			if (fishProduceQueue.Count > 0)
			{
				HugeNum production = HugeNum.zero;
				while (fishProduceQueue.Count > 0)
				{
					production += fishProduceQueue.Dequeue();
				}
				if (null != playerData)
				{
					playerData.Boat_Fish.Add(production, true);
				}
			}
		}

		private void Start()
		{
			fishMoveEnv = mainScene.fishMoveEnv;

			velasCtr = transform.GetComponentInChildren<VelasCtr>();
			SwitchBoat();
			// Applies the current on-boat state, so the joystick is assigned or the return-to-stop
			// tween starts from the first frame.
			PlayerSwitchPos(brivaRioController.IsOnBoat, joystick);
		}


		private void FixedUpdate()
		{
			if (null == variableJoystick)
			{
				return;
			}
			if (variableJoystick.isTouchDown)
			{
				var magnitude = variableJoystick.Direction.magnitude;
				var buff = mgrBuff.GetBoatSpeedBuff();

				if (TryGetDir(out Vector3 dir))
				{
					Quaternion targetRotation = Quaternion.LookRotation(dir);

					// Used as the Slerp fraction per step. Example: AngleSpeed 5, buff 0.2, curve
					// 1 and fixedDeltaTime 0.02 give 5*1.2*1*0.02 = 0.12, so each step covers 12%
					// of the remaining angle.
					float deltaAngle = conf.AngleSpeed * (1f + buff) * conf.AngleCurve.Evaluate(magnitude);
					_rigidbody.MoveRotation(Quaternion.Slerp(transform.rotation, targetRotation, deltaAngle * Time.fixedDeltaTime));
					RefreshRotate(true, dir, targetRotation);
				}
				else
				{
					RefreshRotate(false, Vector3.zero, Quaternion.identity);
				}


				// Below minRange_Speed the velocity is left to physics. Above it, velocity is
				// forced along transform.forward, so the boat moves where it faces, not where the
				// stick points. Example: speed 2, target 10, BoatSpeedLerp 5 and dt 0.02 give t =
				// 0.1 and a new speed of 2.8.
				if (conf.minRange_Speed < magnitude)
				{
					var targetSpeed = conf.MaxSpeed * (1f + buff) * conf.speedCurve.Evaluate(magnitude);
					var currentLp = Mathf.Lerp(_rigidbody.velocity.magnitude, targetSpeed, conf.BoatSpeedLerp * Time.fixedDeltaTime);
					_rigidbody.velocity = transform.forward * currentLp;
				}

				var pos = _trfBoat.position - this.fishMoveEnv.transform.position;
				// Beyond the circular boundary the boat is pulled back onto the circle of
				// fishMoveEnv.radius around the fishing ground's centre.
				if (pos.sqrMagnitude > this.fishMoveEnv.sqrRadius)
				{
					var normPos = this.fishMoveEnv.transform.position + pos.normalized * this.fishMoveEnv.radius;
					_rigidbody.MovePosition(normPos);
				}
			}
			else
			{
				RefreshRotate(false, Vector3.zero, Quaternion.identity);
			}
		}

		private void RefreshRotate(bool isRotate, Vector3 dir, Quaternion rotate)
		{
			if (null != velasCtr)
			{
				velasCtr.Refresh(isRotate, dir, rotate);
			}
		}

		/// <summary>
		/// Can exceed 1 while a speed buff is active, because the target speed in FixedUpdate is
		/// scaled by (1 + buff).
		/// </summary>
		public float GetBoatSpeedNormalize()
		{
			return _rigidbody.velocity.magnitude / conf.MaxSpeed;
		}

		/// <summary>
		/// FIFO of production amounts filled by PushFishProduce. OnFishAboard drains one entry per
		/// event, and OnDestroy drains the rest.
		/// </summary>
		private Queue<HugeNum> fishProduceQueue = new Queue<HugeNum>();
		/// <summary>
		/// Non-null while an unload runs, so PushFish ignores repeat requests. The coroutine clears
		/// it after its loop.
		/// </summary>
		private Coroutine pushFishCo;
		private Tweener autoStop;
		private System.Collections.IEnumerator StartPushFish()
		{
			HugeNum total = playerData.Boat_Fish.value;
			var dic = playerData.Boat_FishDic.value;

			var boardCount = playerData.Boat_FishDic.TotalValue();
			// With no per-fish counts recorded but fish on board, the dictionary is seeded at the
			// current pond level. The count is 10 when total > 10, otherwise total as a long, or 2
			// if that conversion fails (total 7 gives 7). boardCount keeps its value of 0.
			if (boardCount == 0)
			{
				if (total > 0)
				{
					long count = 1;
					var level = playerData.fishPondLevel.value;

					if (total > 10)
					{
						count = 10;
					}
					else if (!total.ToLong(out count))
					{
						count = 2;
					}
					playerData.Boat_FishDic.Set(level, (int)count);
				}
				else yield break;
			}

			HugeNum once = HugeNum.one;
			// 原来的份数上上限
			List<int> ids = new List<int>();
			// Up to 10 fish, each id appears once, so every kind is equally likely. Above 10, ids
			// repeat by count, which weights the choice: {3:4, 5:8} gives 12 entries, and id 5 is
			// picked 2/3 of the time.
			if (boardCount <= 10)
			{
				dic.ForEach(kv =>
				   {
					   ids.Add(kv.Key);
				   });
			}
			else
			{
				dic.ForEach(kv =>
				{
					for (int i = 0; i < kv.Value; i++)
					{
						ids.Add(kv.Key);
					}
				});
			}

			var delay = new WaitForSeconds(0.2f);
			yield return null;
			FishTable fishTable = totalCsvTablesSo.GetTable<FishTable>();

			// The chunk starts at total/10 (at least 1) and only grows, taking total/20 whenever
			// that is larger. Example: total 100 gives 10 per 0.2 s, about 2 s. If total rises to
			// 400 meanwhile, the chunk becomes 20.
			once = total / 10L;
			if (once < HugeNum.one)
				once = HugeNum.one;
			while (total > 0)
			{
				HugeNum temp = total / 20;
				if (temp > once)
				{
					once = temp;
				}
				// 不能检索出任何数据
				if (!ids.RandomChoice(out int _id))
				{
					break;
				}
				FishInfo info = fishTable.GetInfoByID(_id);
				GameObject mode = GameUtility.GetFishViewPrefab(info);

				GameObject go = MonoPool.Allocate(mode);

				// The pooled fish view flies from the cabin to the fish board and returns itself
				// to the pool when the jump completes.
				go.GetOrAddComponent<JumpAnim>().Jump(cabin.position, mainScene.fishBoard.position, (obj) =>
				{
					MonoPool.Push(obj);
				});

				HugeNum showOnce;
				// The last chunk takes only the remainder, so total lands exactly on 0 and FC_Fish
				// gains exactly what Boat_Fish lost.
				if (total > once)
				{
					total -= once;
					showOnce = once;
				}
				else
				{
					showOnce = total;
					total = 0;
				}
				playerData.Boat_Fish.Set(total);
				// 增加渔护数量
				playerData.FC_Fish.Add(showOnce);

				// 刷新 
				playerData.Boat_Fish.Board();
				playerData.FC_Fish.Board();

				yield return delay;

				// Re-reads Boat_Fish after the delay, so fish added meanwhile, such as by
				// OnFishAboard, are unloaded in the same run.
				total = playerData.Boat_Fish.value;
			}

			playerData.Boat_FishDic.Clear();
			pushFishCo = null;

			GlobalEvent.fishUnloadCompleted.Emit();
		}

		protected override void AddEvent()
		{
			GlobalEvent.playerSwichPos.Add(PlayerSwitchPos);
			GlobalEvent.PushFishEvent.Add(PushFish);
			GlobalEvent.OnRodFish.Add(OnRodFish);

			playerData.BoatWeaponID.OnValueChangedTrigger.Add(SwitchBoat);

			// v2Mode decides which event plays the cabin effect. onFishAboard also credits queued
			// production, while RodFishOver only plays the effect. RemoveEvent must read the same
			// flag to detach the matching handler.
			if (GameUtility.v2Mode)
			{
				GlobalEvent.onFishAboard.Add(OnFishAboard);
			}
			else
			{
				GlobalEvent.RodFishOver.Add(OnRodFishOverEvent);
			}
		}

		protected override void RemoveEvent()
		{
			GlobalEvent.playerSwichPos.Remove(PlayerSwitchPos);
			GlobalEvent.PushFishEvent.Remove(PushFish);
			GlobalEvent.OnRodFish.Remove(OnRodFish);

			playerData.BoatWeaponID.OnValueChangedTrigger.Remove(SwitchBoat);

			if (GameUtility.v2Mode)
			{
				GlobalEvent.onFishAboard.Remove(OnFishAboard);
			}
			else
			{
				GlobalEvent.RodFishOver.Remove(OnRodFishOverEvent);
			}
		}

		private void OnFishAboard()
		{
			if (null != cabinFx)
			{
				// 钓起
				cabinFx.Play();
			}

			if (fishProduceQueue.Count > 0)
			{
				HugeNum production = fishProduceQueue.Dequeue();
				playerData.Boat_Fish.Add(production, true);
			}
		}

		private void OnRodFishOverEvent(FishBase fish)
		{
			if (null != cabinFx)
			{
				// 钓起
				cabinFx.Play();
			}
		}

		/// <summary>
		/// Runs from Start and on every BoatWeaponID change. It destroys the previous model under
		/// boatArtTrans before instantiating the table's Boat_3D with its local transform reset.
		/// </summary>
		private void SwitchBoat()
		{
			int id = playerData.BoatWeaponID.value;

			BoatWeaponInfo info = totalCsvTablesSo.GetTable<BoatWeaponTable>().GetInfoByID(id);
			GameObject unitGo = info.Boat_3D;

			// 清除之前的
			boatArtTrans.DestroyChildren();

			GameObject boat = Instantiate(unitGo, boatArtTrans, false);
			ResetTrans(boat);
			boat.ChangeLayer("Boat");
			// 添加动画组件
			boat.GetOrAddComponent<BoatAnimCtr>();
		}

		private void OnRodFish(FishBase fish)
		{
		}

		private void PushFish()
		{
			if (pushFishCo == null)
			{
				pushFishCo = StartCoroutine(StartPushFish());
			}
		}

		/// <summary>
		/// A null joystick stops FixedUpdate control. Any running stop tween is killed before a new
		/// 3-second move to boatStopPoint starts. Velocity is zeroed before and after that move.
		/// </summary>
		private void PlayerSwitchPos(bool _isOnBoat, CustomFloatingJoystick joystic)
		{
			if (_isOnBoat)
			{
				this.variableJoystick = joystic;
			}
			else
			{
				this.variableJoystick = null;
				this._rigidbody.velocity = Vector3.zero;
				if (null != autoStop)
				{
					autoStop.Kill();
				}
				autoStop = transform.DOMove(boatStopPoint.position, 3).OnComplete(() =>
				{
					this._rigidbody.velocity = Vector3.zero;
					autoStop = null;
				}).SetEase(Ease.InOutFlash);
			}
		}

		public void PushFishProduce(HugeNum produce)
		{
			fishProduceQueue.Enqueue(produce);
		}
	}
}
