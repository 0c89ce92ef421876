/*
 * Runs a delivery drone that carries fish material from the factory stock to up to four drop-off
 * points. The states are coroutines linked by tween callbacks. StandbyState waits for stock or
 * leftover cargo and then flies to the start point, where LoadingState moves stock into the bot in
 * steps. The bot then flies to the first open target, and UnloadState fills that target before
 * flying on to the next open one or returning home to Standby. Outside preview mode, cargo, stock
 * and workshop stores are read from and written to player data. Workshop state, workshop level,
 * factory level and the ad buff update the targets, capacities and speed.
 */
using System;
using System.Collections;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Core.PathCore;
using DG.Tweening.Plugins.Options;
using DL;
using DORLABEX.EventDispacher;
using DORLABEX.Math;
using DL.UnityExtensions;
using UnityEngine;
using UnityEngine.Serialization;
namespace FishIdle
{
    public class TransportBot : MonoBehaviour
    {
        [Header("配送起点")] public Transform startPoint;
        [Header("配送终点，第一个为普通配送，其他为工坊")] public Transform[] transportPoints;
        public Transform botModel;

        [Header("移动速度")] public float moveSpeed = 3.8f;

        [Header("移动速度timeScle")] public float timeScle = 1f;

        /// <summary>
        /// A nonzero entry means the point at that index can receive cargo. Outside preview mode,
        /// Start and workshop state changes overwrite entries 1 to 3.
        /// </summary>
        [Header("配送点状态：0=为解锁")] public int[] targetsState = new int[] { 1, 1, 0, 0 };

        [Header("配送点容量")]
        public HugeNum[] targetsCapacity = new[]
        {
            new HugeNum(200), new HugeNum(200), new HugeNum(200), new HugeNum(200)
        };

        [Header("配送点存货量")]
        public HugeNum[] targetsLoadedAmount = new[]
        {
            HugeNum.zero, HugeNum.zero, HugeNum.zero, HugeNum.zero
        };

        private bool botEnabled = false;

        /// <summary>
        /// The bot's cargo is kept in player data, not in a field. Setting a value larger than the
        /// current one also emits BotFlyFish.
        /// </summary>
        public DORLABEX.Math.HugeNum _loadedAmount
        {
            get => DataManager.Instance.playerData.FC_Bot_FishMaterial.value;
            set
            {
                if (value > DataManager.Instance.playerData.FC_Bot_FishMaterial.value)
                {
                    GlobalEvent.BotFlyFish.Emit();
                }
                DataManager.Instance.playerData.FC_Bot_FishMaterial.Set(value, true);
            }
        }

        /// <summary>
        /// Factory stock used only in preview mode. Otherwise GetSrcCargoAmount reads player data.
        /// </summary>
        public DORLABEX.Math.HugeNum _srcCargoAmount = new DORLABEX.Math.HugeNum(100);
        /// <summary>
        /// Carrying capacity. Start and factory upgrades replace it with the table value, and use
        /// one instead when that value is zero.
        /// </summary>
        public DORLABEX.Math.HugeNum _capacity = new DORLABEX.Math.HugeNum(100);
        private HugeNum botCapacity => _capacity;
        public int _transportTarget = 1;
        private TweenerCore<Vector3, Path, PathOptions> _movement;
        private PlayerData _pd;
        private Vector3 _botInitialPos;
        /// <summary>
        /// Amount moved per loading tick: capacity divided by loadCount (10), with a minimum of
        /// one. For example, a capacity of 200 gives 20 per tick.
        /// </summary>
        public HugeNum _loadStep;
        private HugeNum loadCount = new HugeNum(10); //每次加载步数

        /// <summary>
        /// Emitted with the current cargo after each loading tick and after each unload.
        /// </summary>
        public static LazySignal<HugeNum> loadedAmountChange = new LazySignal<HugeNum>();

        private FactoryFlyFishAnim _factoryFlyFishAnim;

        private Coroutine _stateCoroutine;
        public enum BotState
        {
            Standby,
            Loading,
            Transport,
            Moving,
            Back
        }

        private bool _previewMode=false;
        WorkShopTable workShopTable;
        void Awake()
        {
            _factoryFlyFishAnim  = GetComponent<FactoryFlyFishAnim>();
        }
        /// <summary>
        /// Capacities and target states must be filled before GetNextTransportTarget(0) decides
        /// whether to start. That search begins at index 1, so at least one open workshop is
        /// needed. If none is open, the model is hidden until OnWorkshopStateChanged enables it.
        /// </summary>
        void Start()
        {
            _botInitialPos = startPoint.position;
            if (!_previewMode)
            {
                transform.DeactivateChild("BotStartPoint");
                transform.DeactivateChild("TransportPoints");
                _pd = DataManager.Instance.playerData;
                TotalCSVTablesSO sys = DataManager.Instance._sysBox.totalCsvTablesSo;
                moveSpeed = DataManager.Instance.GetGeneral().botMoveSpeed;
                // While the AD_FC buff is running, flights and loading ticks run at double speed.
                timeScle = DataManager.Instance.mainScene.adBuffManager.GetBuff(CDTimerType.AD_FC) > 0 ? 2 : 1;

                FactoryTable factoryTable = sys.GetTable<FactoryTable>();
                _capacity = factoryTable.GetUAV_Cur();
                if (_capacity.IsZero()) _capacity = HugeNum.one;
                UpdateLoadStep();

                workShopTable = sys.GetTable<WorkShopTable>();
                // Workshop ids 1 to 3 map directly onto array indices 1 to 3. The states Lock,
                // NoPlan and Plan count as closed.
                for (int i = 1; i <= 3; i++)
                {
                    var cur_cargo_max = workShopTable.GetCurWareHouseMax(i);
                    targetsCapacity[i] = cur_cargo_max;
                    //解锁
                    var wsState = _pd.WS_States.Get(i);
                    if (wsState == WSState.Lock || wsState == WSState.NoPlan || wsState == WSState.Plan)
                    {
                        targetsState[i] = 0;
                    }
                    else
                    {
                        targetsState[i] = 1;
                    }
                    targetsLoadedAmount[i] = _pd.WS_FishMat.Get(i);
                }
                _pd.WS_States.OnValueChanged.Add(OnWorkshopStateChanged);
                _pd.WS_FishMat.OnValueChanged.Add(OnWorkshopCargoChanged);
                _pd.WS_Level.OnValueChangedTrigger.Add(OnWorkShopUpgrade);
                _pd.FactoryLv.OnValueChanged.Add(OnFactoryUpgrade);
                GlobalEvent.AdDoubleBuff.Add(OnDoubleBuffChanged);
            }
             botEnabled = _previewMode || (GetNextTransportTarget(0) >= 0);

            if (botEnabled)
            {
                botModel.transform.position = _botInitialPos;
                _stateCoroutine = StartCoroutine(StandbyState());
            }
            else
            {
                botModel.gameObject.SetActive(false);
            }
        }
        void OnDisable()
        {
            if (_stateCoroutine != null)
            {
                StopCoroutine(_stateCoroutine);
                _stateCoroutine = null;
            }
            if (!_previewMode && null!=_pd)
            {
                _pd.WS_States.OnValueChanged.Remove(OnWorkshopStateChanged);
                _pd.WS_FishMat.OnValueChanged.Remove(OnWorkshopCargoChanged);
                _pd.WS_Level.OnValueChangedTrigger.Remove(OnWorkShopUpgrade);
                _pd.FactoryLv.OnValueChanged.Remove(OnFactoryUpgrade);
                GlobalEvent.AdDoubleBuff.Remove(OnDoubleBuffChanged);
            }
        }
        /// <summary>
        /// Relies on workShopTable, which Start assigns. The id is used directly as the array
        /// index.
        /// </summary>
        private void OnWorkShopUpgrade(int id)
        {
            targetsCapacity[id] = workShopTable.GetCurWareHouseMax(id);
        }
        private void OnFactoryUpgrade(int newLevel)
        {
            FactoryTable factoryTable = DataManager.Instance._sysBox.totalCsvTablesSo.GetTable<FactoryTable>();
            _capacity = factoryTable.GetUAV_Cur();
            if (_capacity.IsZero()) _capacity = HugeNum.one;
            UpdateLoadStep();
        }
        /// <summary>
        /// Once the bot is enabled it stays enabled. Closing a workshop later only sets its entry
        /// to zero, and routing then skips it.
        /// </summary>
        void OnWorkshopStateChanged(int id, WSState wsState)
        {
            if (wsState == WSState.Lock || wsState == WSState.NoPlan || wsState == WSState.Plan)
            {
                targetsState[id] = 0;
            }
            else
            {
                targetsState[id] = 1;
            }
            // Starts the bot the first time a workshop opens, when Start found none open.
            if (!botEnabled)
            {
                botEnabled = _previewMode ||(GetNextTransportTarget(0) >= 0);
                if (botEnabled)
                {
                    botModel.transform.position = _botInitialPos;
                    botModel.gameObject.SetActive(true);//位置重置
                    _stateCoroutine = StartCoroutine(StandbyState());//机器人状态重置
                }
            }
            
        }

        void OnWorkshopCargoChanged(int id, HugeNum value)
        {
            targetsLoadedAmount[id] = _pd.WS_FishMat.Get(id);
        }

        /// <summary>
        /// In preview mode this reads the local field. Otherwise it reads the factory stock from
        /// player data, or returns zero if Start has not yet cached player data.
        /// </summary>
        private DORLABEX.Math.HugeNum GetSrcCargoAmount()
        {
            if (_previewMode)
            {
                return _srcCargoAmount;
            }

            if(null!=_pd)
                return _pd.FC_FishMaterial.value;
            return HugeNum.zero;
        }

        /// <summary>
        /// Outside preview mode, BotFlyFish is emitted before the new stock is written to player
        /// data.
        /// </summary>
        private void SetSrcCargoAmount(DORLABEX.Math.HugeNum newValue)
        {
            if (_previewMode)
            {
                _srcCargoAmount = newValue;
                return;
            }

            if (null != _pd)
            {
                GlobalEvent.BotFlyFish.Emit();
                _pd.FC_FishMaterial.Set(newValue, true);
            }
        }

        private HugeNum GetTargetCapacity(int target)
        {
            return targetsCapacity[target];
        }

        private HugeNum GetTargetLoaded(int target)
        {
            return targetsLoadedAmount[target];
        }

        /// <summary>
        /// Outside preview mode, the value is also written to that index of the workshop store in
        /// player data.
        /// </summary>
        private void SetTargetLoaded(int target, HugeNum newValue)
        {
            if (_previewMode)
            {
                targetsLoadedAmount[target] = newValue;
                return;
            }

            targetsLoadedAmount[target] = newValue;
            _pd.WS_FishMat.Set(target, newValue, true);
        }

        private void StopMove()
        {
            if (_movement != null)
            {
                _movement.Kill();
                _movement = null;
            }
        }
        /// <summary>
        /// Kills any earlier tween, then flies a two-point Catmull-Rom path from the model's
        /// current position. The tween is speed based, so moveSpeed is a rate scaled by timeScle,
        /// not a duration. onArrival runs after _movement is cleared, so it can safely start the
        /// next state.
        /// </summary>
        private void MoveTo(Vector3 destination, Action onArrival)
        {
            StopMove();
            Vector3[] path = new[] { botModel.position, destination };
            _movement = botModel.DOPath(path, moveSpeed, PathType.CatmullRom, PathMode.Full3D)
                .SetSpeedBased();
            _movement.timeScale = timeScle;
            _movement
                .SetAutoKill()
                .SetEase(Ease.InOutCubic)
                .SetOptions(false)
                .OnComplete(() =>
                {
                    _movement = null;
                    onArrival?.Invoke();
                });
        }

        private void OnDoubleBuffChanged(CDTimerType arg1, float arg2)
        {
            if (CDTimerType.AD_FC == arg1)
            {
                timeScle = arg2 > 0 ? 2 : 1;
                if (null != _movement)
                {
                    // A tween in flight gets the new scale at once; later flights and loading
                    // read timeScle.
                    _movement.timeScale = timeScle;
                }
            }
        }
        private void UpdateLoadStep()
        {
            this._loadStep = botCapacity / loadCount;
            if (this._loadStep.IsZero())
            {
                this._loadStep = HugeNum.one;
            }
        }
        /// <summary>
        /// Waits in 1.5 s ticks, halved under the buff, until there is stock. Each tick then moves
        /// one step from stock to cargo, and stops when the cargo is full or the stock runs out.
        /// Example: capacity 100, step 10, cargo 95, stock 30. The stock drops to 20, temp becomes
        /// 105, cargo is capped at 100, and the extra 5 goes back, so the stock ends at 25.
        /// </summary>
        private IEnumerator LoadingState()
        {
            HugeNum srcAmount = GetSrcCargoAmount();
            while (srcAmount.IsZero())
            {
                yield return new WaitForSeconds(1.5f/timeScle);
                srcAmount = GetSrcCargoAmount();
            }
            bool fullyLoaded = false;
            while (!fullyLoaded && !srcAmount.IsZero())
            {
                UpdateLoadStep();
                if (srcAmount >= _loadStep)
                {
                    srcAmount -= _loadStep;
                }
                else
                {
                    // The last tick moves only what is left, for example 4 when the step is 10.
                    _loadStep = srcAmount;
                    srcAmount = HugeNum.zero;
                }

                HugeNum temp = _loadedAmount + _loadStep;
                if (temp <= botCapacity)
                {
                    _loadedAmount = temp;
                }
                else
                {
                    _loadedAmount = botCapacity;
                    fullyLoaded = true;
                    HugeNum left = temp - botCapacity;
                    srcAmount += left;
                }
                loadedAmountChange.Emit(_loadedAmount);
                SetSrcCargoAmount(srcAmount);
                yield return new WaitForSeconds(1.5f/timeScle);
                // The stock is read again after the wait, so changes made elsewhere during the
                // tick are picked up.
                srcAmount = GetSrcCargoAmount();
            }

            // This search includes index 0, so the first leg may go to the ordinary point. If no
            // target is open, it polls every 0.1 s.
            _transportTarget = GetTransportTarget();
            while (_transportTarget < 0)
            {
                yield return new WaitForSeconds(0.1f);
                _transportTarget = GetTransportTarget();
            }
            // Cleared before flying because no coroutine runs during the tween. The arrival
            // callback starts UnloadState.
            _stateCoroutine = null;
            MoveTo(transportPoints[_transportTarget].position,()=> { _stateCoroutine = StartCoroutine(UnloadState()); });
        }

        private IEnumerator TransportState()
        {
            yield return 0;
        }
        /// <summary>
        /// Stores as much cargo as fits in the current target. Example: capacity 200, stored 150,
        /// cargo 80. Then 50 is stored and 30 stays on board.
        /// </summary>
        private IEnumerator UnloadState()
        {
            int target = _transportTarget;
            if (!_loadedAmount.IsZero())
            {
                HugeNum remain = GetTargetCapacity(target) - GetTargetLoaded(target);
                if (!remain.IsZero())
                {
                    if (remain >= _loadedAmount)
                    {
                        SetTargetLoaded(target, GetTargetLoaded(target) + _loadedAmount);
                        _loadedAmount = DORLABEX.Math.HugeNum.zero;
                        loadedAmountChange.Emit(_loadedAmount);
                    }
                    else
                    {
                        SetTargetLoaded(target, GetTargetLoaded(target) + remain);
                        _loadedAmount = _loadedAmount - remain;
                        loadedAmountChange.Emit(_loadedAmount);
                    }
                }

                // This pause happens only when there was cargo to unload.
                yield return new WaitForSeconds(0.2f);
            }
            _stateCoroutine = null;
            // The search starts after the current index, so a trip visits targets in rising order
            // and never goes back to an earlier one.
            int another_target = GetNextTransportTarget(target);
            if (_loadedAmount.IsZero() || another_target < 0)
            {
                //飞行状态结束就回起点补充状态
                MoveTo(_botInitialPos, () =>
                {
                    _stateCoroutine = StartCoroutine(StandbyState());
                });
            }
            else
            {
                _transportTarget = another_target;
                MoveTo(transportPoints[another_target].position,()=> { _stateCoroutine = StartCoroutine(UnloadState()); });
               }
        }

        /// <summary>
        /// Polls every 0.1 s. If there is factory stock, the bot flies to the start point and
        /// loads. If there is no stock but some cargo is left, it flies straight to the first open
        /// target. If there is neither, it keeps waiting.
        /// </summary>
        private IEnumerator StandbyState()
        {
            while (true)
            {
                HugeNum srcAmount = GetSrcCargoAmount();
                if (srcAmount.IsZero())
                {
                    if (!_loadedAmount.IsZero())
                    {
                        _transportTarget = GetTransportTarget();
                        if (_transportTarget < 0)
                        {
                            yield return new WaitForSeconds(0.1f);
                            _transportTarget = GetTransportTarget();
                            yield return new WaitForSeconds(0.1f);
                        }
                        else
                        {
                            MoveTo(transportPoints[_transportTarget].position,()=>{_stateCoroutine = StartCoroutine(UnloadState());});
                            break;
                        }
                    }
                    else
                    {
                        yield return new WaitForSeconds(0.1f);
                    }
                }
                else
                {
                    MoveTo(startPoint.position,()=> { _stateCoroutine = StartCoroutine(LoadingState()); });
                    break;
                }
            }
        }
        /// <summary>
        /// Returns the lowest index with a nonzero state, or -1.
        /// </summary>
        int GetTransportTarget()
        {
            return Array.FindIndex(targetsState, item => item != 0);
        }
        /// <summary>
        /// Returns the lowest open index above currTarget. Returns -1 when currTarget is the last
        /// index or when no later index is open.
        /// </summary>
        int GetNextTransportTarget(int currTarget)
        {
            currTarget++;
            if (currTarget >= targetsState.Length)
            {
                return -1;
            }

            return Array.FindIndex(targetsState, currTarget, item => item != 0);
        }
    }
}
