/*
 * Drives a cargo boat around a looped waypoint path. Start reads the named child waypoints once,
 * then a cycle runs: GoNextLoadPoint starts a DOTween path, OnBoatArrival picks a load or sale
 * coroutine, and each coroutine calls GoNextLoadPoint again when it finishes. Load slot 0 (the
 * factory) and slots 1–3 (the workshops) share loadTargetState and cargoAmounts. Change listeners
 * added in Start and removed in OnDisable keep these slots in step with player data. Location,
 * state and leg progress are broadcast through static signals.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using DL;
using DORLABEX.EventDispacher;
using DORLABEX.Logging;
using DORLABEX.Math;
using DORLABEX.Util;
using DL.View;
using DORLABEX.View;
using Sirenix.Utilities;
using TablePlaymaker;
using UnityEngine;

namespace FishIdle {
  public class BoatMoveBehaviour : MonoBehaviour {
    public enum GPSLoc { SpawnPoint = 0, FactoryLoadPoint = 1, WorkshopLoadPoint1 = 2, WorkshopLoadPoint2 = 3, WorkshopLoadPoint3 = 4 }
    public enum ShipState { Returning, WaitToLoad, Loading, Delivering }

    /// <summary>
    /// Set in Awake and cleared in OnDestroy only while it still points to this instance, so the
    /// boat that woke last wins.
    /// </summary>
    public static BoatMoveBehaviour current;
    public static LazySignal<ShipState> stateChange;      //服务器定位的时候用
    public static LazySignal<float> moveProgressChange;   // 船行驶了当前路线的百分比，服务器定位的时候用
    public static LazySignal<GPSLoc> locationChange;      //服务器定位的时候用

    [Header("船移动速度(m/s)")] public float    moveSpeed = 50f;
    [NonSerialized, Header("普通装货点")] public int   factoryPointIndex  = 13;
    [NonSerialized, Header("工坊装货点-1")] public int workshopPointIndex1 = 2;
    [NonSerialized, Header("工坊装货点-2")] public int workshopPointIndex2 = 3;
    [NonSerialized, Header("工坊装货点-3")] public int workshopPointIndex3 = 4;
    [NonSerialized, Header("卖货点")] public       int salePoint = 9;

    [Header("装载点状态: 0=未开启, 第0号槽=普通装货；第2-4号槽=工坊")]
    public int[] loadTargetState = new int[] { 1, 0, 0, 0 };

    [Header("装载点货物数量")]
    public HugeNum[] cargoAmounts = new HugeNum[] { HugeNum.zero, HugeNum.zero, HugeNum.zero, HugeNum.zero };

    [Header("工厂或者工坊无货时的等待时长，超时会空船离开去下一个地点")]
    public float noCargoWaitTime = 5f;

    [Header("装载货物持续时长")] public float loadCargoDuration = 5f;

    private DG.Tweening.Core.TweenerCore<Vector3, DG.Tweening.Plugins.Core.PathCore.Path, DG.Tweening.Plugins.Options.PathOptions> _pathMove;
    private int                                                                                                                      _boatId = 1;
    private GameObject                                                                                                               _model;
    private Vector3[]                                                                                                                _waypoints;
    private string[]                                                                                                                 _waypointNames;

    private Coroutine loadProcessCoroutine;
    private Coroutine saleProcessCoroutine;

    [SerializeField] private GPSLoc _currLoc;
    [SerializeField] private GPSLoc _dstLoc;

    public  HugeNum  _loadCapacity = new HugeNum(20);
    [SerializeField] private ShipState _currState;
    [NonSerialized]          private float     _moveProgress;

    private PlayerData _pd;
    private              bool _previewMode;
    private              float _timeScale = 1;               // 2倍buff
    public HugeNum _loadStep;
    /// <summary>
    /// The load step is capacity divided by this count; for example, capacity 20 and count 10 give
    /// 2 units per loading tick.
    /// </summary>
    private              HugeNum loadCount = new HugeNum(10); // 船装载次数
    private              bool _fullyLoaded;
    public HugeNum _loadedAmount;

    public static LazySignal<HugeNum> loadedAmountChange;
    public static LazySignal<HugeNum> loadCapacityChange;

    /// <summary>
    /// Each of these setters emits only on an actual change, so assigning the current value again
    /// is silent.
    /// </summary>
    public GPSLoc currLoc {
    get => _currLoc;
    private set {
    if (value != _currLoc) {
    _currLoc = value;
    locationChange.Emit(_currLoc);
    }
    }
    }

    public ShipState currState {
    get => _currState;
    private set {
    if (_currState != value) {
    _currState = value;
    stateChange.Emit(_currState);
    }
    }
    }

    public float moveProgress {
    get => _moveProgress;
    private set {
    if (_moveProgress != value) {
    _moveProgress = value;
    moveProgressChange.Emit(_moveProgress);
    }
    }
    }

    void Awake() {
    current = this;
    }

    void Start() {
    //路点
    var transform = this.transform.Find("Waypoints");
    // Waypoints are copied to world positions before their container is hidden, and route order is
    // child order.
    _waypoints     = new Vector3[transform.childCount];
    _waypointNames = new string[transform.childCount];
    MainScene ms;
    for (int i = transform.childCount - 1; i >= 0; i--) {
    var child = transform.GetChild(i);
    _waypoints[i]     = child.position;
    _waypointNames[i] = child.name;
    }
    transform.gameObject.SetActive(false); //浏览的时候只需要用一下路点，不显示
    //找各装载路点在路点列表中的索引
    factoryPointIndex = Array.IndexOf(_waypointNames, "FactoryPt");
    workshopPointIndex1 = Array.IndexOf(_waypointNames, "Workshop-1");
    workshopPointIndex2 = Array.IndexOf(_waypointNames, "Workshop-2");
    workshopPointIndex3 = Array.IndexOf(_waypointNames, "Workshop-3");
    salePoint         = _waypointNames.Length - 1;

    ms = SceneScriptBase.GetSceneScript("MainScene") as MainScene;
    if (null != ms) {
    _pd = ms.playerData;
    }
    // Preview mode skips all player-data setup and listeners, and OnDisable checks the same flag,
    // so it only removes what was added here.
    if (!_previewMode) {
    TotalCSVTablesSO totalData = MBSingleton<DataManager>.Instance._sysBox.totalCsvTablesSo;
    totalData.GetTable<FactoryTable>();
    totalData.GetTable<WorkShopTable>();
    FreighterTable t = totalData.GetTable<FreighterTable>();
    //初始化工坊装载点
    for (int i = 1; i <= 3; i++) {
    WSState wsState = _pd.WS_States.Get(i);
    // Workshops in Lock, NoPlan or Plan are closed stops with zero cargo; any other state opens
    // the slot and takes its current product count.
    if (wsState == WSState.Lock || wsState == WSState.NoPlan || wsState == WSState.Plan) {
    loadTargetState[i] = 0;
    cargoAmounts[i]    = HugeNum.zero;
    } else {
    loadTargetState[i] = 1;
    cargoAmounts[i]    = _pd.WS_Product.Get(i);
    }
    }
    //初始化船和装载信息
    _boatId = _pd.FreighterStage.value;
    // A stage of zero or below falls back to boat 1.
    if (_boatId <= 0) _boatId = 1;

    _loadCapacity = t.GetCurWareHouse();
    // Capacity is assigned first because UpdateLoadStep derives the step from it.
    UpdateLoadStep();
    loadCapacityChange.Emit(_loadCapacity);
    //工坊完工状态和货物数量监听
    _pd.WS_States.OnValueChanged.Add(OnWorkshopStateChanged);
    _pd.WS_Product.OnValueChanged.Add(OnWorkshopProductChanged);
    _pd.FreighterStage.OnValueChanged.Add(OnBoatStageChanged);
    _pd.FreighterLevel.OnValueChanged.Add(OnBoatLevelChanged);
    //加速buff监听
    if (ms.adBuffManager.CheckBuff(CDTimerType.AD_Freighter)) {
    _timeScale = 2f;
    } else {
    _timeScale = 1f;
    }
    GlobalEvent.AdDoubleBuff.Add(HandleAdBuff);
    }

    //初始路径状态
    this.transform.position = _waypoints[0];
    ChangeBoatBody(_boatId);
    currLoc   = GPSLoc.SpawnPoint;
    currState = ShipState.Returning;
    stateChange.Emit(currState);
    //触发开始巡航
    GoNextLoadPoint();
    }

    void OnDisable() {
    //注销所有监听事件
    if (!_previewMode && null != _pd) {
    _pd.WS_States.OnValueChanged.Remove(OnWorkshopStateChanged);
    _pd.WS_Product.OnValueChanged.Remove(OnWorkshopProductChanged);
    _pd.FreighterStage.OnValueChanged.Remove(OnBoatStageChanged);
    _pd.FreighterLevel.OnValueChanged.Remove(OnBoatLevelChanged);
    GlobalEvent.AdDoubleBuff.Remove(HandleAdBuff);
    }
    }

    void OnDestroy() {
    // Reuses OnDisable to drop the listeners, then clears the static pointer.
    OnDisable();
    if (current == this) current = null;
    }

    //取中途点（不含起点和终点）
    List<Vector3> GetRoute(string startPoint, string endPoint) {
    List<Vector3> route    = new List<Vector3>();
    int           numOfPts = _waypointNames.Length;
    bool          inRoute  = false;
    for (int i = 0; i < numOfPts; i++) {
    if (!inRoute) {
    if (_waypointNames[i] == startPoint) {
    inRoute = true;
    route.Add(_waypoints[i]);
    }
    } else {
    route.Add(_waypoints[i]);
    if (_waypointNames[i] == endPoint) {
    break;
    }
    }
    }
    return route;
    }

    void OnBoatArrival() {
    //进入停靠或者卸货状态
    _pathMove.Kill(false);
    _pathMove = null;
    StopLoadProcess();
    StopSaleProcess();
    currLoc = _dstLoc;
    // The factory maps to load slot 0 and workshop N to slot N, while SpawnPoint runs the sale.
    switch (_dstLoc) {
    case GPSLoc.FactoryLoadPoint:
    currState       = ShipState.WaitToLoad;
    loadProcessCoroutine = StartCoroutine(LoadProcess(0));
    break;
    case GPSLoc.WorkshopLoadPoint1:
    currState       = ShipState.WaitToLoad;
    loadProcessCoroutine = StartCoroutine(LoadProcess(1));
    break;
    case GPSLoc.WorkshopLoadPoint2:
    currState       = ShipState.WaitToLoad;
    loadProcessCoroutine = StartCoroutine(LoadProcess(2));
    break;
    case GPSLoc.WorkshopLoadPoint3:
    currState    = ShipState.WaitToLoad;
    loadProcessCoroutine = StartCoroutine(LoadProcess(3));
    break;
    case GPSLoc.SpawnPoint:
    StartCoroutine(SaleProcess());
    break;
    }
    }

    //出发，前往下一站
    void GoNextLoadPoint() {
    // Picks the next leg from currLoc. From spawn the boat goes to the first open workshop, and to
    // the factory only when no workshop is open; from the factory or workshop N it goes to the
    // next open workshop above N, else to EndPoint. For example, with states {1,1,0,1} the loop is
    // spawn→Workshop-1→Workshop-3→EndPoint→spawn.
    string fromWhere = null;
    string toWhere   = null;
    switch (currLoc) {
    case GPSLoc.SpawnPoint: //从起点出发
    fromWhere = "SpawnPoint";
    if (!AnyWorkshopUnlocked()) {
    toWhere = "FactoryPt";
    _dstLoc = GPSLoc.FactoryLoadPoint;
    } else {
    int workshopIdx = NextUnlockedWorkshop(0);
    if (workshopIdx > 0) {
    toWhere = $"Workshop-{workshopIdx}";
    _dstLoc = LocationFromWorkshopId(workshopIdx);
    }
    }
    break;
    case GPSLoc.FactoryLoadPoint:
    fromWhere = "FactoryPt";
    int workshopIdx2 = NextUnlockedWorkshop(0);
    if (workshopIdx2 > 0) {
    toWhere = $"Workshop-{workshopIdx2}";
    _dstLoc = LocationFromWorkshopId(workshopIdx2);
    }
    else {
    toWhere = "EndPoint";
    }
    break;
    case GPSLoc.WorkshopLoadPoint1:
    fromWhere = "Workshop-1";
    int workshopIdx3 = NextUnlockedWorkshop(1);
    if (workshopIdx3 > 0) {
    toWhere = $"Workshop-{workshopIdx3}";
    _dstLoc = LocationFromWorkshopId(workshopIdx3);
    }
    else {
    toWhere = "EndPoint";
    }
    break;
    case GPSLoc.WorkshopLoadPoint2:
    fromWhere = "Workshop-2";
    int workshopIdx4 = NextUnlockedWorkshop(2);
    if (workshopIdx4 > 0) {
    toWhere = $"Workshop-{workshopIdx4}";
    _dstLoc = LocationFromWorkshopId(workshopIdx4);
    }
    else {
    toWhere = "EndPoint";
    }
    break;
    case GPSLoc.WorkshopLoadPoint3:
    fromWhere = "Workshop-3";
    toWhere   = "EndPoint";
    break;
    }

    // A leg without an origin or target returns before any tween starts, leaving the boat where it
    // is.
    if (string.IsNullOrEmpty(fromWhere) || string.IsNullOrEmpty(toWhere)) {
    return;
    }
    List<Vector3> route = GetRoute(fromWhere, toWhere);
    if (route.Count > 0) route.RemoveAt(0); //不需要第一个航点，否则会回头再出发。
    // Legs to EndPoint get waypoint 0 appended so the path closes at spawn; the destination
    // becomes SpawnPoint, which is what switches the state to Delivering.
    if (toWhere == "EndPoint") {
    //到终点还要绕回起点
    route.Add(_waypoints[0]);
    _dstLoc = GPSLoc.SpawnPoint;
    }
    if (_dstLoc == GPSLoc.SpawnPoint) {
    //返回的状态
    currState = ShipState.Delivering;
    }

    // The tween is speed-based, so moveSpeed is units per second and leg time grows with path
    // length. timeScale carries the ad buff, and OnUpdate feeds moveProgress with the 0–1 share of
    // this leg already covered.
    _pathMove = transform.DOPath(route.ToArray(), moveSpeed, PathType.CatmullRom, PathMode.Full3D, 16, Color.green);
    _pathMove.SetSpeedBased();
    _pathMove.timeScale = _timeScale;
    _pathMove.SetEase(Ease.InOutQuad);
    _pathMove.SetLookAt(0.06f, false);
    _pathMove.SetOptions(false, AxisConstraint.None, AxisConstraint.None);
    _pathMove.OnComplete(OnBoatArrival);
    _pathMove.OnUpdate(() => { moveProgress = _pathMove.ElapsedPercentage(); });
    }

    private void HandleAdBuff(CDTimerType cdType, float value) {
    //加速buff监听
    MainScene ms = SceneScriptBase.GetSceneScript("MainScene") as MainScene;
    if (!ms) {
    return;
    }
    if (ms.adBuffManager.CheckBuff(CDTimerType.AD_Freighter)) {
    _timeScale = 2f;
    }
    else {
    _timeScale = 1f;
    }
    // Applied to the running tween at once; later legs pick it up in GoNextLoadPoint.
    if (_pathMove != null) _pathMove.timeScale = _timeScale;
    }

    //工坊完工状态监听
    void OnWorkshopStateChanged(int id, WSState wsState) {
    // Same open/closed rule as in Start.
    if (wsState == WSState.Lock || wsState == WSState.NoPlan || wsState == WSState.Plan) {
    loadTargetState[id] = 0;
    } else {
    loadTargetState[id] = 1;
    }
    }

    //工坊货物数量监听
    void OnWorkshopProductChanged(int id, HugeNum value) {
    // The value argument is not used; the count is read back from player data.
    cargoAmounts[id] = _pd.WS_Product.Get(id);
    }

    //升船监听
    void OnBoatStageChanged(int newStage) {
    // Stage changes only swap the model; capacity is refreshed on level changes.
    _boatId = newStage;
    ChangeBoatBody(_boatId);
    }

    //升级监听
    void OnBoatLevelChanged(int newLevel) {
    var t = MBSingleton<DataManager>.Instance._sysBox.totalCsvTablesSo.GetTable<FreighterTable>();
    // The step is not recomputed here because LoadProcess calls UpdateLoadStep on every tick.
    _loadCapacity = t.GetCurWareHouse();
    loadCapacityChange.Emit(_loadCapacity);
    }

    //分次装载步长配置
    void UpdateLoadStep() {
    _loadStep = _loadCapacity / loadCount;
    // A zero quotient falls back to one, so every loading tick moves some cargo.
    if (_loadStep.IsZero()) _loadStep = HugeNum.one;
    }

    //找下一个工坊点
    int NextUnlockedWorkshop(int idx) {
    // Returns the first open slot above idx, or -1; for example, idx 1 with states {1,0,0,1} gives
    // 3.
    for (int i = idx + 1; i < loadTargetState.Length; i++) {
    if (loadTargetState[i] != 0) {
    return i;
    }
    }
    return -1;
    }

    //判断还有任何工坊开放
    bool AnyWorkshopUnlocked() {
    // The search starts at index 1 so the factory slot is ignored, and any match is therefore
    // greater than 0.
    return Array.FindIndex(loadTargetState, 1, item => item != 0) > 0;
    }

    //装货点货量
    HugeNum GetCargoAmount(int target) {
    // Closed slots read as zero; the factory slot reads live fish material from player data, while
    // workshops read the cached cargoAmounts.
    if (loadTargetState[target] != 0) {
    if (target == 0) {
    if (null != _pd) return _pd.FC_FishMaterial.value;
    } else
    return cargoAmounts[target];
    }
    return HugeNum.zero;
    }

    //装车
    void SetCargoAmount(int target, HugeNum newValue) {
    // Closed slots are not written; factory writes also fire the flying-fish effect from the boat.
    if (loadTargetState[target] != 0) {
    if (target == 0) {
    if (null != _pd) {
    _pd.FC_FishMaterial.Set(newValue);
    //飞鱼动画
    GlobalEvent.TriggerFactoryFlyFish.Emit(transform, 1, new Vector3(-3f, 10f, 0f), 1f);
    }
    } else
    _pd.WS_Product.Set(target, newValue);
    }
    }

    void StopLoadProcess() {
    if (loadProcessCoroutine != null) {
    StopCoroutine(loadProcessCoroutine);
    loadProcessCoroutine = null;
    }
    }

    //装货状态执行过程
    //参数：装货位置 0-3
    IEnumerator LoadProcess(int target) {
    float waitChekInterval = 1f; //检查装载点货品数量的间隔
    float WaitTime         = 0; //等待时长累计计数
    HugeNum cargoAmount = GetCargoAmount(target);
    WaitForSeconds waitOneSec         = new WaitForSeconds(waitChekInterval);
    //先等，看看货源是否值得等待，超时会自动开船离开。
    if (cargoAmount.IsZero()) {
    yield return waitOneSec;
    while (cargoAmount.IsZero()) {
    cargoAmount = GetCargoAmount(target);
    WaitTime    += waitChekInterval;
    if (WaitTime >= noCargoWaitTime) {
    //无货等待时间超时，离开这里
    break;
    }
    yield return waitOneSec;
    }
    }
    //开始装载
    if (!cargoAmount.IsZero()) {
    cargoAmount = GetCargoAmount(target);
    float    loadInterval = 0.3f;
    WaitForSeconds loadTime     = new WaitForSeconds(loadInterval);
    float    loadCargoTime = 0; //装载时间计数
    // Each 0.3 s tick moves one step from the stop to the boat. The loop ends when the boat is
    // full, or when the stop is empty and at least loadCargoDuration has passed, so a stop that
    // refills within that time gets loaded again.
    while (true) {
    cargoAmount = GetCargoAmount(target);
    if (!cargoAmount.IsZero()) {
    UpdateLoadStep();
    if (cargoAmount >= _loadStep) {
    cargoAmount -= _loadStep;
    } else {
    _loadStep   = cargoAmount;
    cargoAmount = HugeNum.zero;
    }

    // Overflow is handed back: with capacity 20, 19 already loaded and a step of 2, the sum is 21,
    // so the boat is set to 20, marked full, and 1 unit returns to the stop.
    HugeNum capacityLeft = _loadedAmount + _loadStep;
    if (capacityLeft <= _loadCapacity) {
    _loadedAmount = capacityLeft;
    } else {
    _loadedAmount =  _loadCapacity;
    _fullyLoaded  =  true;
    HugeNum refund    = capacityLeft - _loadCapacity;
    cargoAmount += refund;
    }
    loadedAmountChange.Emit(_loadedAmount);
    SetCargoAmount(target, cargoAmount);
    }

    // && binds before ||, so being full alone ends loading.
    if (_fullyLoaded || cargoAmount.IsZero() && loadCargoTime >= loadCargoDuration) {
    //货物装载满了，开船离开，或者货运持续时间结束，开船离开
    break;
    }
    yield return loadTime;
    loadCargoTime += loadInterval;
    }
    }
    //装载完毕，歇1秒钟，然后去下个点
    yield return new WaitForSeconds(1f);
    GoNextLoadPoint();
    loadProcessCoroutine = null;
    }

    void StopSaleProcess() {
    if (saleProcessCoroutine != null) {
    StopCoroutine(saleProcessCoroutine);
    saleProcessCoroutine = null;
    }
    }

    //出货执行过程
    IEnumerator SaleProcess() {
    // After a two-second pause, the sale pays ten gold per loaded unit, so 20 loaded gives 200;
    // gold and the sale event happen only when income is positive.
    yield return new WaitForSeconds(2f);
    //卖钱
    //发车
    HugeNum income = _loadedAmount * new HugeNum(10);
    _loadedAmount = HugeNum.zero;
    _fullyLoaded  = false;
    loadedAmountChange.Emit(_loadedAmount);
    if (income > (HugeNum)0) {
    if(null!=_pd)_pd.goldCount.Add(income);
    GlobalEvent.onCargoBoatSaleComplete.Emit(income);
    }
    // State and location are reset to spawn first so GoNextLoadPoint plans a leg that starts from
    // SpawnPoint.
    currState       = ShipState.Returning;
    currLoc         = GPSLoc.SpawnPoint;
    GoNextLoadPoint();
    saleProcessCoroutine = null;
    }

    /// <summary>
    /// Any other id, including the -1 from NextUnlockedWorkshop, maps to SpawnPoint.
    /// </summary>
    static GPSLoc LocationFromWorkshopId(int wsId) {
    if (1 == wsId)
    return GPSLoc.WorkshopLoadPoint1;
    if (2 == wsId)
    return GPSLoc.WorkshopLoadPoint2;
    if (3 == wsId)
    return GPSLoc.WorkshopLoadPoint3;
    return GPSLoc.SpawnPoint;
    }

    /**
    * 换外观模型
    */
    void ChangeBoatBody(int skinId) {
    // The old model's tweens are killed before it is destroyed. The new model comes from the
    // freighter table's current info, with skinId used only in the error message, and it rocks
    // endlessly between its rest pose and -6° on z.
    if (null != _model) {
    _model.transform.DOKill(false);
    Destroy(_model);
    _model = null;
    }
    GameObject modle = MBSingleton<DataManager>.Instance.GetTable<FreighterTable>().GetCurInfo().Model_3D;
    if (modle) {
    _model = Instantiate(modle, transform, false);
    _model.transform.ResetTrans();
    _model.transform.DOLocalRotate(new Vector3(0, 0, -6), 1)
        .SetLoops(-1, LoopType.Yoyo)
        .SetEase(Ease.InOutSine)
        .SetRelative();
    } else {
    SLog.Error($"运输船 资源 没有找到 id {skinId}");
    }
    }

    /**
    * 暂停
    */
    public void Pause() {
    if (null != _pathMove) {
    _pathMove.Pause();
    }
    }

    /**
    * 恢复
    */
    public void Continue() {
    if (null != _pathMove) {
    _pathMove.Play();
    }
    }

    /**
    * 加速(预演/演示专用)
    */
    public void Speedup() {
    if (null != _pathMove) {
    // 0.625 is 1/1.6, so one Slowdown undoes one Speedup; both last only for this leg because
    // GoNextLoadPoint sets timeScale again.
    _pathMove.timeScale *= 1.6f;
    }
    }

    public void Slowdown() {
    if (null != _pathMove) {
    _pathMove.timeScale *= 0.625f;
    }
    }

    //换船体（预演/演示专用）
    public void ChangeBoatBody() {
    // Cycles the id 1→2→…→10→1.
    _boatId = ((_boatId + 1 - 1) % 10) + 1;
    ChangeBoatBody(_boatId);
    }
    }
}
