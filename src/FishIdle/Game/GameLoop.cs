/*
 * Runs the fish-pond simulation for one scene. Start wires up configuration, player data, the
 * camera, a grid of map cells and the fish and treasure spawners, and Update then drives every
 * frame. Each frame recomputes the camera's footprint on the sea plane, updates the spawners and
 * each non-destroyed entity in gameObjects, and counts visible, safe-area and reinforce fish. It
 * then syncs fish views and HP bars, removes destroyed entities and moves hibernated ones into the
 * cache. Entities keep a grid index into mapCells that the UpdateEntityGridCoord overloads and
 * ClearMapCell maintain, and _aliveFishCount is adjusted by add, remove and death callbacks rather
 * than recounted.
 */
using DL;
using DL.Collections;
using DORLABEX.EventDispacher;
using DORLABEX.Logging;
using DORLABEX.Math;
using DORLABEX.UI;
using DL.UnityExtensions;
using DORLABEX.Util;
using DL.View;
using DORLABEX.View;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.SceneManagement;
using static AI_FlowField;
using static FishIdle.FishMoveEnv;

namespace FishIdle.Game
{
    public sealed partial class GameLoop: MonoBehaviour
    {
        /// <summary>
        /// Set only in Awake under the conditions checked there, and cleared in OnDestroy only
        /// while it still points here, so Instance can be null while this object exists.
        /// </summary>
        private static GameLoop _instance;
        private bool _gamePaused = false;

        /// <summary>
        /// Holds every fish and treasure entity. Update walks it by index each frame and compacts
        /// it at the end of the frame; RemoveFish removes fish directly.
        /// </summary>
        public FastArray<GameObjectEntity> gameObjects;
        public FishMoveEnv fishMoveEnv;

        /// <summary>
        /// Has one cell per grid square, indexed row * gridCols + col, and is sized once in Start
        /// from fishMoveEnv.
        /// </summary>
        public MapCell[] mapCells;

        /// <summary>
        /// This is a running count, not recomputed. AddFish increments it; RemoveFish and the
        /// hit-killed, accidental-death and hibernate callbacks each decrement it. A fish reported
        /// through more than one of these is subtracted more than once.
        /// </summary>
        private int _aliveFishCount;
        private int _visibleFishCount;
        private int _safeAreaFishCount;
        private int _reinforceFishCount;

        private float _visibleFishDensity;
        private float _visualAreaMeasure;

        private int _killedFishCount;

        /// <summary>
        /// Fish taken out of gameObjects at the end of a frame because they carry the Hibernated
        /// flag. They still count against buyableFishNum.
        /// </summary>
        private FastArray<FishEntity> _cachedFishes;
        [Header("可见鱼上限")]
        public int maxVisibleFishes;

        /// <summary>
        /// Grid and world bounds of the on-screen region grown by a margin. UpdateVisibleRegion
        /// writes them and IsInSafeArea reads the world values.
        /// </summary>
        public int safeMinGridCol;
        public int safeMaxGridCol;
        public int safeMinGridRow;
        public int safeMaxGridRow;
        public float safeAreaMinX;
        public float safeAreaMaxX;
        public float safeAreaMinZ;
        public float safeAreaMaxZ;

        /// <summary>
        /// Grid and world bounds of the camera's footprint on the sea plane, rewritten each frame
        /// by UpdateVisibleRegion. IsInScreen tests against the world values, which stay zero until
        /// the first Update.
        /// </summary>
        public int visualMinGridCol;
        public int visualMaxGridCol;
        public int visualMinGridRow;
        public int visualMaxGridRow;
        public float visualRegionMinX;
        public float visualRegionMaxX;
        public float visualRegionMinZ;
        public float visualRegionMaxZ;

        private Plane _seaPlane;
        private bool _fullyInvisible;

        public FishPondConf pondConf;
        public FishFlockConf flockConfGeneral;
        public FishFlockConf flockConfFree;

        MainScene _mainScene;
        MgrSO _mgrSo;
        TotalCSVTablesSO _totalCsvTablesSo;
        TotalAssetSO _totalAssetSo;
        TotalConfSO _totalConfSo;

        PlayerData _playerData;

        FishTable _fishTable;

        Camera gameCamera;

        public float deltaTime;

        /// <summary>
        /// Scratch arrays reused each frame: the raw sea-plane hit points and the axis-aligned
        /// rectangle around them.
        /// </summary>
        private Vector3[] _seaVisualCorners = new Vector3[4];
        private Vector3[] _seaVisualQuadCorners = new Vector3[4];

        public static GameLoop Instance => _instance;
        public int aliveFishCount => _aliveFishCount;
        public float visibleFishDensity => _visibleFishDensity;

        public FastArray<FishEntity> cachedFishes => _cachedFishes;
        public bool fullyInvisible => _fullyInvisible;
        public PlayerData playerData => _playerData;

        int _fishIDPool;
        /// <summary>
        /// Pre-increments, so the first ID handed out is 1 and every read of this property uses up
        /// an ID.
        /// </summary>
        public int NextFishID => ++_fishIDPool;

        private FishSpawn _fishSpawn;
        public FishSpawn fishSpawn => _fishSpawn;

        private TreasureSpawn _treasureSpawn;
        public TreasureSpawn treasureSpawn => _treasureSpawn;

        private DebugConf _debugConf;
        public DebugConf debugConf => _debugConf;

        [HideInInspector]
        public Transform trfBoat;

        public static LazySignal<int, int> onFishNumChange;

        [Header("鱼游速上限")]
        public float cnfMaxSwimSpeed = 4.6f;
        [Header("最大转向速度")]
        public float cnfMaxTurnSpeed = 3f;
        public float cnfFlockMaxForce = 10f;
        [Header("聚集距离")]
        public float cnfFlockCohesionDistance = 20f;
        [Header("分离距离")]
        public float cnfFlockSeparateDistance = 6f;
        [Header("对齐距离")]
        public float cnfFlockAlignDistance = 8f;
        [Header("聚集权重")]
        public float cnfFlockCohesionWeight = 0.2f;
        [Header("分离权重")]
        public float cnfFlockSeparateWeight = 0.6f;
        [Header("对齐权重")]
        public float cnfFlockAlighmentWeight = 0.3f;
        [Header("定点移动权重")]
        public float cnfFlockSeekWeight = 0.4f;
        [Header("障碍回避权重")]
        public float cnfAgentObstacleAvoidanceWeight = 0.9f;
        [Header("障碍物检测半径")]
        public float cnfObstacleDetectRadius = 12f;
        [Header("鱼血条自动消失时间")]
        public float cnfFishHpBarVanishTime = 2f;
        [Header("限定同屏最大鱼量")]
        public int cnfMaxAliveFishes = 250;

        public int buyableFishNum
        {
            get
            {
                if (_fishSpawn == null)
                    return 0;

                // Free slots are capacity minus fish still queued to spawn, alive fish and cached
                // fish, floored at zero. For example, 100 - 10 - 70 - 5 = 15.
                int v = _fishSpawn.fishCapacity - _fishSpawn.spawnables - aliveFishCount - _cachedFishes.Count;
                if (v < 0)
                    v = 0;
                return v;
            }
        }

        public int fishCapacity
        {
            get
            {
                if (_fishSpawn != null)
                    return _fishSpawn.fishCapacity;
                return 0;
            }
        }

        public void BuyFishes(int num)
        {
            // Only queues spawns on the spawner; fish appear as _fishSpawn.Update runs. Before
            // Start creates the spawner, this call throws a NullReferenceException.
            _fishSpawn.AddSpawnables(num);
        }

        public void PauseGame()
        {
            // While paused, Update still refreshes the visible region and removes destroyed or
            // hibernated entities. It skips spawning, entity updates, counting and rendering.
            _gamePaused = true;
        }

        public void ResumeGame()
        {
            _gamePaused = false;
        }

        public FishEntity CreateFish(FishSaveItem saveData, Vector3 position, Quaternion rotation)
        {
            // The level comes from a random roll on the pond table, not from saveData, and picks
            // the FishInfo passed to InitGamePlay.
            int lv = _totalCsvTablesSo.GetTable<FishPondTable>().RandomFishLv();
            FishInfo fishInfo = _fishTable.GetInfoByLv(lv);

            FishEntity fish = new FishEntity();
            fish.gameLoop = this;
            fish.objectID = GameObjectEntity.NextObjectID;

            fish.position = position;
            fish.positionChanged = true;

            fish.rotation = rotation;
            fish.rotationChanged = true;

            // Visual and safe bounds are set only by Update. Fish created before the first frame
            // are tested against zero bounds, so they start flagged off-screen and off the safe
            // area.
            fish.offSafeArea = !IsInSafeArea(ref position);
            fish.offScreen = !IsInScreen(ref position);

            // The fish joins its map cell before InitGamePlay and before it is added to
            // gameObjects and counted alive.
            UpdateEntityGridCoord(fish);
            fish.InitGamePlay(saveData, fishInfo);

            AddFish(fish);

            return fish;
        }

        public float RecalcFishDensity()
        {
            int count = 0;
            for (int i = 0, num = gameObjects.Count; i < num; i++)
            {
                GameObjectEntity entity = gameObjects[i];
                if (entity.destroyed)
                    continue;

                if (entity.objectType == GameObjectType.Fish && entity.alive)
                {
                    if (!entity.offScreen)
                        count++;
                }
            }

            return 0f;
        }

        public TreasureEntity CreateTreasure(FloatingRewardType treasureType, Vector3 position)
        {
            // Treasures join gameObjects directly, without touching the alive count or the map
            // cells.
            TreasureEntity entity = new TreasureEntity();
            gameObjects.Add(entity);
            entity.gameLoop = this;
            entity.objectID = GameObjectEntity.NextObjectID;
            entity.treasureType = treasureType;
            entity.position = position;
            entity.InitGamePlay();
            return entity;
        }

        public void OnFishDead(FishInfo fishInfo, Vector3 deathPos)
        {
            // Pays the fish's produce to the boat and records one catch for its level straight
            // away. Experience is granted only when the effect calls back, doubled if the AD_EXP
            // buff is above zero at that moment. Player data comes from DataManager, not from the
            // cached _playerData.
            var playerData = DataManager.Instance.playerData;
            _debugConf.FishDeath2BoatTime();
            var dropCoin = fishInfo.produce;
            DataManager.Instance.mainScene.boatCtr.PushFishProduce(dropCoin);
            playerData.Boat_FishDic.AddValue(fishInfo.level, 1);

            GlobalEvent.onCreateEffecExp.Emit(deathPos, () =>
            {
                var exp = DataManager.Instance.mainScene.adBuffManager.GetBuff(CDTimerType.AD_EXP) > 0 ? 2 : 1;
                playerData.CurrentExp.Add(fishInfo.exp * exp, true);
            });
        }

        public void OnFishHitKilled()
        {
            // Kills grow and the alive count shrinks together.
            _killedFishCount++;
            _aliveFishCount--;
        }

        public void OnFishAccidentalDeath(FishEntity fish)
        {
            // Lowers only the alive count; the kill tally is untouched.
            _aliveFishCount--;
        }

        public void OnFishHibernate(FishEntity fish)
        {
            // Hibernated fish stay out of the alive count while they sit in _cachedFishes.
            _aliveFishCount--;
        }

        public void AddFish(FishEntity fish)
        {
            // Appends with no duplicate check, so adding the same fish twice counts it twice.
            gameObjects.Add(fish);
            _aliveFishCount++;
        }

        public void RemoveFish(FishEntity fish)
        {
            // Linear search. The alive count drops only if the fish was actually found, and its
            // map cell is not cleared here.
            int i = gameObjects.IndexOf(fish);
            if (i >= 0)
            {
                gameObjects.RemoveAt(i);
                _aliveFishCount--;
            }
        }

        public void UpdateEntityGridCoord(GameObjectEntity entity)
        {
            // Recomputes the cell from the entity's position. The entity moves only if the new
            // cell's Add accepts it, and is then removed from the old cell, so it is never missing
            // from both. On an out-of-range index or a refused Add, gridCol, gridRow and gridIndex
            // keep their old values.
            int oldGridCol = entity.gridCol;
            int oldGridRow = entity.gridRow;
            int oldGridIndex = entity.gridIndex;

            fishMoveEnv.GetGridCoord(entity.position, out int newGridCol, out int newGridRow);
            // Row-major index: with gridCols 50, col 3 and row 2 give 2 * 50 + 3 = 103.
            int newGridIndex = newGridRow * fishMoveEnv.gridCols + newGridCol;

            // A gridIndex of -1 marks an entity that belongs to no cell, so such an entity always
            // tries to join one.
            if (oldGridIndex == -1 || oldGridIndex != newGridIndex)
            {
                if (newGridIndex >= 0 && newGridIndex < fishMoveEnv.maxGridIndex && mapCells[newGridIndex].Add(entity))
                {
                    entity.gridCol = newGridCol;
                    entity.gridRow = newGridRow;
                    entity.gridIndex = newGridIndex;

                    if (oldGridIndex >= 0 && oldGridIndex < fishMoveEnv.maxGridIndex)
                        mapCells[oldGridIndex].Remove(entity);
                }
            }
        }

        public void UpdateEntityGridCoord(GameObjectEntity entity, int newGridCol, int newGridRow, int newGridIndex)
        {
            // Same move as the overload above, but with coordinates the caller has already
            // computed. It trusts newGridIndex to match newGridCol and newGridRow.
            int oldGridCol = entity.gridCol;
            int oldGridRow = entity.gridRow;
            int oldGridIndex = entity.gridIndex;

            if (oldGridIndex != -1 && oldGridIndex == newGridIndex)
                return;

            if (newGridIndex >= 0 && newGridIndex < fishMoveEnv.maxGridIndex && mapCells[newGridIndex].Add(entity))
            {
                entity.gridCol = newGridCol;
                entity.gridRow = newGridRow;
                entity.gridIndex = newGridIndex;

                if (oldGridIndex >= 0 && oldGridIndex < fishMoveEnv.maxGridIndex)
                    mapCells[oldGridIndex].Remove(entity);
            }
        }

        public void ClearMapCell(GameObjectEntity entity)
        {
            // Setting everything to -1 makes both UpdateEntityGridCoord overloads treat the entity
            // as unregistered and add it again on their next call.
            int gridIndex = entity.gridIndex;
            if (gridIndex >= 0 && gridIndex < fishMoveEnv.maxGridIndex)
                mapCells[gridIndex].Remove(entity);

            entity.gridIndex = -1;
            entity.gridCol = -1;
            entity.gridRow = -1;
        }

        public bool HasTreasureNearby(Vector3 pos, float range)
        {
            // Compares squared XZ distances to avoid a square root, so range 5 becomes 25. A
            // treasure exactly at the range counts as nearby, and height is ignored.
            float sqrRange = range * range;

            for (int i = 0, num = gameObjects.Count; i < num; i++)
            {
                if (gameObjects[i].objectType == GameObjectType.Treasure)
                {
                    TreasureEntity entity = (TreasureEntity)gameObjects[i];
                    if (entity.destroyed)
                        continue;

                    if (MathUtil.SqrDistanceXZ(ref pos, ref entity.position) <= sqrRange)
                        return true;
                }
            }

            return false;
        }

        public bool IsInScreen(ref Vector3 position)
        {
            // Strict comparisons put a point exactly on an edge outside; only x and z are checked.
            return position.x > visualRegionMinX && position.x < visualRegionMaxX &&
                position.z > visualRegionMinZ && position.z < visualRegionMaxZ;
        }

        public bool IsInSafeArea(ref Vector3 position)
        {
            return position.x > safeAreaMinX && position.x < safeAreaMaxX &&
                position.z > safeAreaMinZ && position.z < safeAreaMaxZ;
        }

        /// <summary>
        /// Intersects camera rays through four viewport points with the horizontal sea plane and
        /// wraps the hits in an axis-aligned rectangle. From that rectangle it derives the
        /// on-screen bounds, their grid range, the area used for density and a larger safe area.
        /// </summary>
        void UpdateVisibleRegion()
        {
            _fullyInvisible = false;
            Ray leftBottomRay = gameCamera.ViewportPointToRay(MovementComponent.ZeroVector3);
            Ray rightBottomRay = gameCamera.ViewportPointToRay(MovementComponent.RightVector3);
            Ray leftUpRay = gameCamera.ViewportPointToRay(MovementComponent.UpVector3);
            Ray rightUpRay = gameCamera.ViewportPointToRay(MovementComponent.OneVector3);

            float enter;
            // A ray that misses the plane sets _fullyInvisible and returns, leaving every bound
            // from the previous frame in place.
            if (!_seaPlane.Raycast(leftBottomRay, out enter))
            {
                _fullyInvisible = true;
                return;
            }
            _seaVisualCorners[0] = leftBottomRay.GetPoint(enter);
            if (!_seaPlane.Raycast(rightBottomRay, out enter))
            {
                _fullyInvisible = true;
                return;
            }
            _seaVisualCorners[1] = rightBottomRay.GetPoint(enter);
            if (!_seaPlane.Raycast(rightUpRay, out enter))
            {
                _fullyInvisible = true;
                return;
            }
            _seaVisualCorners[2] = rightUpRay.GetPoint(enter);
            if (!_seaPlane.Raycast(leftUpRay, out enter))
            {
                _fullyInvisible = true;
                return;
            }
            _seaVisualCorners[3] = leftUpRay.GetPoint(enter);

            float minX, maxX, minY, maxY, distance;

            minX = _seaVisualCorners[0].x;
            maxX = _seaVisualCorners[0].x;
            minY = _seaVisualCorners[0].z;
            maxY = _seaVisualCorners[0].z;
            for (int i = 0; i < 4; i++)
            {
                Vector3 corner = _seaVisualCorners[i];
                if (corner.x < minX)
                    minX = corner.x;
                else if (corner.x > maxX)
                    maxX = corner.x;

                if (corner.z < minY)
                    minY = corner.z;
                else if (corner.z > maxY)
                    maxY = corner.z;
            }

            // All hits lie on the plane, so the first corner's height serves for the whole
            // rectangle.
            distance = _seaVisualCorners[0].y;

            _seaVisualQuadCorners[0] = new Vector3(minX, distance, minY);
            _seaVisualQuadCorners[1] = new Vector3(maxX, distance, minY);
            _seaVisualQuadCorners[2] = new Vector3(maxX, distance, maxY);
            _seaVisualQuadCorners[3] = new Vector3(minX, distance, maxY);

            var center = (_seaVisualQuadCorners[0] + _seaVisualQuadCorners[2]) / 2;
            var extentsX = Mathf.Abs(_seaVisualQuadCorners[0].x - _seaVisualQuadCorners[1].x) * 0.5f;
            var extentsZ = Mathf.Abs(_seaVisualQuadCorners[0].z - _seaVisualQuadCorners[2].z) * 0.5f;
            var visualBounds = new Bounds();
            visualBounds.center = center;
            // The 10-unit height has no effect, since only the x and z of these bounds are read.
            visualBounds.size = new Vector3(extentsX * 2, 10f, extentsZ * 2);
            visualRegionMinX = visualBounds.min.x;
            visualRegionMaxX = visualBounds.max.x;
            visualRegionMinZ = visualBounds.min.z;
            visualRegionMaxZ = visualBounds.max.z;
            // World-space area of the rectangle; Update divides the visible fish count by it to
            // get density.
            _visualAreaMeasure = visualBounds.size.x * visualBounds.size.z;

            fishMoveEnv.GetGridCoord(visualBounds.min, out visualMinGridCol, out visualMinGridRow);
            // Grid coordinates are clamped to 0..gridCols and 0..gridRows inclusive, so a max
            // value can equal the count itself.
            visualMinGridCol = Mathf.Clamp(visualMinGridCol, 0, fishMoveEnv.gridCols);
            visualMinGridRow = Mathf.Clamp(visualMinGridRow, 0, fishMoveEnv.gridRows);

            fishMoveEnv.GetGridCoord(visualBounds.max, out visualMaxGridCol, out visualMaxGridRow);
            visualMaxGridCol = Mathf.Clamp(visualMaxGridCol, 0, fishMoveEnv.gridCols);
            visualMaxGridRow = Mathf.Clamp(visualMaxGridRow, 0, fishMoveEnv.gridRows);

            // Grows each axis by gridSize * 8 in total. Bounds keeps its center when size changes,
            // so each edge moves out by four grid squares; with gridSize 2 the rectangle grows by
            // 16 and each edge by 8.
            float safeAreaMargin = fishMoveEnv.gridSize * 4f * 2;
            var safeBounds = visualBounds;
            safeBounds.size = new Vector3(safeBounds.size.x + safeAreaMargin, safeBounds.size.y, safeBounds.size.z + safeAreaMargin);

            fishMoveEnv.GetGridCoord(safeBounds.min, out safeMinGridCol, out safeMinGridRow);
            safeMinGridCol = Mathf.Clamp(safeMinGridCol, 0, fishMoveEnv.gridCols);
            safeMinGridRow = Mathf.Clamp(safeMinGridRow, 0, fishMoveEnv.gridRows);

            fishMoveEnv.GetGridCoord(safeBounds.max, out safeMaxGridCol, out safeMaxGridRow);
            safeMaxGridCol = Mathf.Clamp(safeMaxGridCol, 0, fishMoveEnv.gridCols);
            safeMaxGridRow = Mathf.Clamp(safeMaxGridRow, 0, fishMoveEnv.gridRows);

            safeAreaMinX = safeBounds.min.x;
            safeAreaMaxX = safeBounds.max.x;
            safeAreaMinZ = safeBounds.min.z;
            safeAreaMaxZ = safeBounds.max.z;
        }

        // 防止旧Game场景内的Camera与新Game场景的Camera冲突
        private Camera GetGameCamera()
        {
            GameObject[] roots = gameObject.scene.GetRootGameObjects();
            // Searches only the root objects of this component's own scene.
            GameObject gameRoot = Array.Find(roots, (item) => item.name == "GameRoot");
            if (gameRoot != null)
            {
                var cameraTrf = gameRoot.transform.Find("Main Camera");
                if (cameraTrf && cameraTrf.TryGetComponent(out Camera cam))
                {
                    return cam;
                }
            }
            // Falls back to Camera.main when the scene has no GameRoot with a Main Camera child.
            return Camera.main;
        }

        // 防止旧Game场景内的Directional Light与新Game场景的Directional Light冲突
        private void InitLightAndShadow()
        {
            GameObject[] roots = gameObject.scene.GetRootGameObjects();
            GameObject gameRoot = Array.Find(roots, (item) => item.name == "GameRoot");
            if (gameRoot != null)
            {
                var lightTrf = gameRoot.transform.Find("Directional Light");
                // Nothing changes when the light or its component is missing.
                if (lightTrf && lightTrf.TryGetComponent(out Light light))
                {
                    light.shadows = LightShadows.Hard;
                    light.shadowStrength = 0.618f;
                }
            }
        }

        private void Awake()
        {
            // The singleton is claimed only in v2 mode and only by an object without a
            // FishMananger component; otherwise Instance keeps its previous value.
            if (GameUtility.v2Mode)
            {
                if (!TryGetComponent<FishMananger>(out var _))
                    _instance = this;
            }
        }

        private void Start()
        {
            // Config and scene references come first. The containers, map cells, camera and view
            // cache are built before the spawners are initialised, and InitHpBarPool pre-creates
            // bar views here.
            GameUtility.LoadRuntimeSpawnParams();

            var scene = gameObject.scene;
            _mainScene = SceneScriptBase.GetSceneScript(scene.name) as MainScene;
            fishMoveEnv = _mainScene.fishMoveEnv;

            _mgrSo = _mainScene.mgrSo;
            _totalCsvTablesSo = _mgrSo.csvTablesSo;
            _totalAssetSo = _mgrSo.totalAssetSo;
            _totalConfSo = _mgrSo.totalConfSO;
            _playerData = _mainScene.playerData;
            _fishTable = _totalCsvTablesSo.GetTable<FishTable>();
            _debugConf = MBSingleton<DataManager>.Instance.mainScene.mgrSo.totalConfSO.LoadConf<DebugConf>();

            trfBoat = _mainScene.boatCtr.transform;
            InitLightAndShadow();
            InitHpBarPool();

            _cachedFishes = new FastArray<FishEntity>(128);
            gameObjects = new FastArray<GameObjectEntity>(128);
            fishViews = new FastArray<FishView>(128);

            _fishHpBars = new FastArray<FishHpBarEntity>(128);

            // One cell per grid square, matching the row-major index used by
            // UpdateEntityGridCoord.
            int numMapGrids = fishMoveEnv.gridCols * fishMoveEnv.gridRows;
            mapCells = new MapCell[numMapGrids];
            for (int i = 0; i < numMapGrids; i++)
            {
                mapCells[i] = new MapCell();
            }

            gameCamera = GetGameCamera();
            // A horizontal plane at this object's height; UpdateVisibleRegion projects the camera
            // onto it.
            _seaPlane = new Plane(Vector3.up, transform.position);

            InitFishViewCache();

            _fishSpawn = new FishSpawn(this);
            _fishSpawn.Initialize();
            _treasureSpawn = new TreasureSpawn();
            _treasureSpawn.InitGamePlay(this);

            StartCoroutine(ParticleCacheUpdate());

            FixFishBuyIssue();
        }

        private void FixFishBuyIssue()
        {
            // Hooks the view signals so the game pauses while the UIHouse_V view is open;
            // OnDestroy unhooks them.
            ViewScriptBase.onViewOpened.Add(OnUIViewOpen, 1000);
            ViewScriptBase.onViewClosed.Add(OnUIViewClose, 1000);
        }

        private void OnUIViewOpen(ViewScriptBase view)
        {
            // Matching is by view name, so a view under any other name never pauses the game.
            if (view.name == "UIHouse_V")
                PauseGame();
        }

        private void OnUIViewClose(ViewScriptBase view)
        {
            if (view.name == "UIHouse_V")
                ResumeGame();
        }

        void Update()
        {
            // The visible region is refreshed even while paused. Counts and density are refreshed
            // only when not paused, so they keep their last values during a pause.
            UpdateVisibleRegion();

            deltaTime = Time.deltaTime;

            // Captured before entity updates, so entities added during this loop are not updated
            // until the next frame.
            int num = gameObjects.Count;
            if (!_gamePaused)
            {
                if (_fishSpawn != null)
                    _fishSpawn.Update();
                if (_treasureSpawn != null)
                    _treasureSpawn.Update();

                int visibleFishCount = 0, safeFishCount = 0;
                int reinforceFishCount = 0;
                for (int i = 0; i < num; i++)
                {
                    GameObjectEntity entity = gameObjects[i];
                    if (!entity.destroyed)
                        entity.Update();

                    if (entity.objectType == GameObjectType.Fish && entity.alive && !entity.destroyed)
                    {
                        if (!entity.offSafeArea)
                            safeFishCount++;

                        if (!entity.offScreen)
                            visibleFishCount++;

                        // Reinforce fish are counted only while off-screen. The cast relies on a
                        // Fish object type always being a FishEntity.
                        if (((FishEntity)entity).reinforce && entity.offScreen)
                            reinforceFishCount++;
                    }
                }

                _visibleFishCount = visibleFishCount;
                _safeAreaFishCount = safeFishCount;
                _reinforceFishCount = reinforceFishCount;
                // This is float division, so a zero area, as before the first successful
                // projection, gives infinity or NaN instead of throwing.
                _visibleFishDensity = _visibleFishCount / _visualAreaMeasure;

                RenderFishViews();

                RenderFishHpBars();
            }

            // Remove destroyed / cached fishes
            num = gameObjects.Count;
            // Compacts in place. On removal the index stays where it is and the bound shrinks, so
            // whatever now occupies slot i is examined next. Hibernated entities move to
            // _cachedFishes, and this pass also runs when paused.
            for (int i = 0; i < num;)
            {
                GameObjectEntity entity = gameObjects[i];
                if (entity.destroyed)
                {
                    num--;
                    gameObjects.RemoveAt(i);
                }
                else if ((entity.entityFlags & GameObjectEntity.EntityFlags.Hibernated) == GameObjectEntity.EntityFlags.Hibernated)
                {
                    num--;
                    gameObjects.RemoveAt(i);
                    _cachedFishes.Add((FishEntity)entity);
                }
                else
                    i++;
            }

            // Clears the change flags after views are synced, so RenderFishViews next frame sees
            // only changes made during that frame.
            num = gameObjects.Count;
            for (int i = 0; i < num; i++)
            {
                if (gameObjects[i].objectType == GameObjectType.Fish)
                {
                    FishEntity fish = (FishEntity)gameObjects[i];

                    fish.positionChanged = false;
                    fish.rotationChanged = false;
                }
            }
        }

        void OnDestroy()
        {
            // Unhooks the UI signals, and releases the singleton only if this object still holds
            // it.
            _treasureSpawn?.Destory();
            ViewScriptBase.onViewOpened.Remove(OnUIViewOpen);
            ViewScriptBase.onViewClosed.Remove(OnUIViewClose);
            if (_instance != null && _instance == this)
                _instance = null;
        }

        void InitFishViewCache()
        {
            _fishViewCaches = new Dictionary<int, ObjectPoolV2<FishView>>();
        }

        public CachedParticleSystem GetParticleCache(ParticleSystem ps, out bool justCreated)
        {
            CachedParticleSystem cachedPS;
            // Entries are keyed by ParticleSystem instance ID, and the dictionary is created on
            // first use. justCreated is true only for the call that made the entry.
            int id = ps.GetInstanceID();
            if (_particleCache != null && _particleCache.TryGetValue(id, out cachedPS))
            {
                justCreated = false;
                return cachedPS;
            }

            cachedPS = new CachedParticleSystem();
            cachedPS.origin = ps;

            if (_particleCache == null)
                _particleCache = new Dictionary<int, CachedParticleSystem>();
            _particleCache[id] = cachedPS;

            justCreated = true;
            return cachedPS;
        }

        public FishView GetOrCreateFishView(int prefabID, GameObject prefab)
        {
            // Pools are keyed by the prefab's instance ID, which overwrites prefabID. Each created
            // view carries that ID so ReclaimFishView can find its pool.
            prefabID = prefab.GetInstanceID();
            if (_fishViewCaches.TryGetValue(prefabID, out ObjectPoolV2<FishView> cache))
                return cache.GetOrCreate();

            // Built on the first request for a prefab. Reused views are activated; returned views
            // get BeforeReturned and are then deactivated; the destructor destroys the GameObject.
            cache = new ObjectPoolV2<FishView>(
                32, false,
                allocator: () =>
                {
                    var item = UnityEngine.Object.Instantiate(prefab).GetComponent<FishView>();
                    item.prefabID = prefabID;
                    return item;
                },
                initializer: (obj, firstInit) => {
                    obj.gameObject.SetActive(true);
                },
                destructor: (obj) =>
                {
                    UnityEngine.Object.Destroy(obj.gameObject);
                },
                deactivator: (obj) => {
                    obj.BeforeReturned();
                    obj.gameObject.SetActive(false);
                }
            );
            _fishViewCaches.Add(prefabID, cache);

            return cache.GetOrCreate();
        }

        public void ReclaimFishView(FishView view)
        {
            // A view whose prefabID has no pool is logged as an error and left as it is.
            if (_fishViewCaches.TryGetValue(view.prefabID, out ObjectPoolV2<FishView> cache))
                cache.Reclaim(view);
            else
                SLog.Error("cache not found");
        }

        IEnumerator<WaitForSecondsRealtime> ParticleCacheUpdate()
        {
            // Ticks every cached particle system once per 0.1 s of real time, so it ignores time
            // scale and keeps running while the game is paused. It stops along with this object.
            var wait = new WaitForSecondsRealtime(0.1f);
            while (true)
            {
                yield return wait;

                if (_particleCache != null)
                {
                    foreach (var kvp in _particleCache)
                        kvp.Value.Update();
                }
            }
        }
    }
}
