/*
 * Manages the legacy fish pond: it spawns fish from save data into flocks, wakes sleeping fish
 * when their cooldown runs out or when fish are bought, and puts fish that leave the camera's view
 * of the sea plane to sleep. Each frame Update recomputes the visible sea region, changes fish
 * states by visibility, runs flock and fish ManagedUpdate, then counts down cooldowns. Save items,
 * fish instances and flocks are tied by flock index and by the shared fishs list. The file also
 * holds the bindable save-array properties, the save records, and a pooled set of progress bars
 * that follow fish targets.
 */
using DG.Tweening;
using FishIdle.Game;
using DORLABEX.EventDispacher;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Cinemachine;
using DG.Tweening.Plugins.Core.PathCore;
using System;
using System.Collections;
using DORLABEX.Util;
using DORLABEX.Math.Hash;
using DORLABEX.Math;
using DL.Unity;
using DL.Res;
using DL.Unity.UI;
using DL.UnityExtensions;
using DL.UIFramework;
using DORLABEX.Logging;
using Newtonsoft.Json;
using DL.Localization;

namespace FishIdle
{
    [System.Obsolete("即将被GameLoop取代")]
    public class FishMananger : SysBase
    {
        /// <summary>
        /// Hit points of the four viewport-corner rays on the sea plane, refreshed each frame
        /// unless a ray misses.
        /// </summary>
        readonly Vector3[] seaVisualCorners = new Vector3[4];
        /// <summary>
        /// Axis-aligned XZ rectangle that encloses seaVisualCorners, at the sea height.
        /// </summary>
        readonly Vector3[] seaVisualQuadCorners = new Vector3[4];
        readonly Vector3[] fishSafeVisualCorners = new Vector3[4];
        /// <summary>
        /// Visible sea rectangle grown by 20 units on each side in X and Z and one unit tall; fish
        /// whose flattened position is outside it count as off screen.
        /// </summary>
        Bounds fishSafeVisualBounds;

        Plane seaPlane;
        /// <summary>
        /// Set when any corner ray misses the sea plane; the corner arrays then keep their previous
        /// values and every fish counts as off screen.
        /// </summary>
        bool fullyInvisible;

        int countAlive;//当前水族箱里存在的鱼 待机，工作状态
        Dictionary<int, int> countAllAlive;//所有鱼 待机，工作，未觉醒
        Camera gameCamera;
        Dictionary<int, CachedParticleSystem> particleCache;
        bool isDouble;

        public FishPondConf pondConf;
        public FishFlockConf flockConfGeneral;
        public FishFlockConf flockConfFree;
        public List<FishFlock> flocks;
        public FishFlock freeFlockFish;
        public List<FishBase> fishs;
        
        /// <summary>
        /// Returns the wrapper for a particle system, keyed by instance ID, creating the dictionary
        /// and entry on first use; justCreated tells the caller whether the wrapper is new and
        /// still needs setting up.
        /// </summary>
        public CachedParticleSystem GetCache(ParticleSystem ps, out bool justCreated)
        {
            CachedParticleSystem cache;
            var insId = ps.GetInstanceID();
            if (particleCache != null && particleCache.TryGetValue(insId, out cache))
            {
                justCreated = false;
                return cache;
            }

            cache = new CachedParticleSystem();
            cache.origin = ps;
            if (particleCache == null) particleCache = new Dictionary<int, CachedParticleSystem>();
            particleCache[insId] = cache;
            justCreated = true;
            return cache;
        }

        protected override void Awake()
        {
            base.Awake();
            
            // In v2 mode this component is disabled, which keeps Unity from calling its Start and
            // Update, and a fresh GameLoop is spawned as a sibling with the same pose; in both
            // modes any GameLoop on this object is removed.
            if (GameUtility.v2Mode)
            {//v2
                this.enabled = false;
                if (TryGetComponent(out GameLoop gameLoop))
                {
                    Destroy(gameLoop);
                }
                Instantiate(Resources.Load<GameLoop>("GameLoop"), transform.position, transform.rotation, transform.parent);
            }
            else
            {
                if (TryGetComponent(out GameLoop gameLoop))
                {
                    Destroy(gameLoop);
                }
            }
                
        }

        void Start()
        {
            // The camera and sea plane must be ready before the first Update, which raycasts
            // against them; the plane lies at this object's height.
            gameCamera = GetGameCamera();
            seaPlane = new Plane(Vector3.up, transform.position);
            RefreshDoubleCD();
            Init();
            // Particle caches update every 0.1 s of real time, so they keep running when time
            // scale is zero.
            StartCoroutine(CacheUpdate());
            gameObject.GetOrAddComponent<RuntimeStatus>();
        }

        Camera GetGameCamera()
        {
            // Prefers the camera named Main Camera under a scene root named GameRoot and falls
            // back to Camera.main.
            var root = System.Array.Find(gameObject.scene.GetRootGameObjects(), (item) => item.name == "GameRoot");

            if (null != root)
            {
                Transform cameraTrans = root.transform.Find("Main Camera");

                if (cameraTrans && cameraTrans.TryGetComponent(out Camera cameraInstance))
                    return cameraInstance;
            }

            return Camera.main;
        }

        IEnumerator CacheUpdate()
        {
            WaitForSecondsRealtime wait = new WaitForSecondsRealtime(0.1f);
            while (true)
            {
                yield return wait;
                if (particleCache != null)
                {
                    foreach (var item in particleCache) item.Value.Update();
                }
            }
        }

        void UpdateVisibleRegion()
        {
            fullyInvisible = false;
            //为什么不用 GetWorldCorners : 
            //  GetWorldCorners = 在摄像机投影视角下 近裁面的世界坐标，不是视口对应的世界坐标
            Ray tl = gameCamera.ViewportPointToRay(Vector3.zero);
            // Rays through viewport points (0,0), (1,0), (1,1) and (0,1); a ray that is parallel
            // to or points away from the sea plane stops the update early.
            Ray br = gameCamera.ViewportPointToRay(Vector3.right);
            Ray tr = gameCamera.ViewportPointToRay(Vector3.one);
            Ray bl = gameCamera.ViewportPointToRay(Vector3.up);
            if (!seaPlane.Raycast(tl, out var enter00))
            {
                fullyInvisible = true;
                return;
            }
            seaVisualCorners[0] = tl.GetPoint(enter00);
            if (!seaPlane.Raycast(br, out var enter01))
            {
                fullyInvisible = true;
                return;
            }
            seaVisualCorners[1] = br.GetPoint(enter01);
            if (!seaPlane.Raycast(tr, out var enter10))
            {
                fullyInvisible = true;
                return;
            }
            seaVisualCorners[2] = tr.GetPoint(enter10);
            if (!seaPlane.Raycast(bl, out var enter11)) {
                fullyInvisible = true;
                return;
            }
            seaVisualCorners[3] = bl.GetPoint(enter11);


            // Builds the axis-aligned bounds of the hit points in X and Z, since the projected
            // view on the plane is generally a trapezoid rather than a rectangle.
            float xMin = seaVisualCorners[0].x;
            float xMax = seaVisualCorners[0].x;
            float zMin = seaVisualCorners[0].z;
            float zMax = seaVisualCorners[0].z;
            for (int i = 0; i < seaVisualCorners.Length; i++)
            {
                var p = seaVisualCorners[i];
                if (p.x < xMin)
                {
                    xMin = p.x;
                }
                else if (p.x > xMax)
                {
                    xMax = p.x;
                }

                if (p.z < zMin)
                {
                    zMin = p.z;
                }
                else if (p.z > zMax)
                {
                    zMax = p.z;
                }
            }
            float seaY = seaVisualCorners[0].y;
            seaVisualQuadCorners[0] = new Vector3(xMin, seaY, zMin);
            seaVisualQuadCorners[1] = new Vector3(xMax, seaY, zMin);
            seaVisualQuadCorners[2] = new Vector3(xMax, seaY, zMax);
            seaVisualQuadCorners[3] = new Vector3(xMin, seaY, zMax);


            Vector3 seaQuadCenter = (seaVisualQuadCorners[0] + seaVisualQuadCorners[2]) / 2f;


            // Example: a rectangle spanning X −30..30 and Z 0..40 gives center (0, y, 20), xOffset
            // 30 + 20 = 50 and zOffset 20 + 20 = 40, so the bounds are 100 by 80.
            float xOffset = Mathf.Abs(seaVisualQuadCorners[0].x - seaVisualQuadCorners[1].x) * 0.5f + 20f;
            float zOffset = Mathf.Abs(seaVisualQuadCorners[0].z - seaVisualQuadCorners[2].z) * 0.5f + 20f;

            fishSafeVisualCorners[0] = seaQuadCenter + new Vector3(-xOffset, 0, -zOffset);
            fishSafeVisualCorners[0] = seaQuadCenter + new Vector3(xOffset, 0, -zOffset);
            fishSafeVisualCorners[0] = seaQuadCenter + new Vector3(xOffset, 0, zOffset);
            fishSafeVisualCorners[0] = seaQuadCenter + new Vector3(-xOffset, 0, zOffset);

            fishSafeVisualBounds.center = seaQuadCenter;
            fishSafeVisualBounds.size = new Vector3(xOffset * 2, 1, zOffset * 2);
        }

        void Update()
        {

            UpdateVisibleRegion();

            if (null != fishs)
            {
                var len = fishs.Count;
                for (int i = 0; i < len; i++)
                {
                    var fish = fishs[i];

                    // Fish flagged dead or ultimateDead are skipped by the visibility check, but
                    // still get ManagedUpdate below.
                    if(fish.dead || fish.ultimateDead) continue;

                    

                    string curSatetId = fish.curState;

                    if (string.Equals(curSatetId, nameof(FishStateId.Death), StringComparison.Ordinal)
                        || string.Equals(curSatetId, nameof(FishStateId.ReLive), StringComparison.Ordinal))
                    {//死亡和复活状态不改变
                        continue;
                    }

                    // Off-screen fish go to SleepForGood once; when they come back into the bounds
                    // they get a random state instead of resuming a fixed one.
                    var isOut = IsFishOutOfScreen(fish);
                    if (isOut)
                    {
                        if (!string.Equals(curSatetId, nameof(FishStateId.SleepForGood), StringComparison.Ordinal))
                        {
                            fish.stateMachine.ChangeState(FishStateId.SleepForGood);
                        }
                    }
                    else
                    {
                        if(string.Equals(curSatetId, nameof(FishStateId.SleepForGood), StringComparison.Ordinal))
                        {
                            fish.stateMachine.ChangeStateByRandom();
                        }
                    }
                }
            }

            // Visibility state changes run first, so flocks and fish update in their new state
            // within the same frame.
            if (null != flocks)
            {
                var len = flocks.Count;
                for (int i = 0; i < len; i++)
                {
                    flocks[i].ManagedUpdate();
                }
            }

            if (null != fishs)
            {
                var len = fishs.Count;
                for (int i = 0; i < len; i++)
                {
                    fishs[i].ManagedUpdate();
                }
            }

            // Cooldowns tick after the managed updates, so a fish spawned here gets its first
            // ManagedUpdate on the next frame.
            FishCDUpdate();
        }

        protected override void AddEvent()
        {
            base.AddEvent();
            // Keeps isDouble in step with the AD_FISH_CD buff; RemoveEvent unregisters the same
            // handler.
            GlobalEvent.AdDoubleBuff.Add(OnADDoubleBuffChanged, 1000);
        }

        protected override void RemoveEvent()
        {
            base.RemoveEvent();
            GlobalEvent.AdDoubleBuff.Remove(OnADDoubleBuffChanged);
        }

        void OnADDoubleBuffChanged(CDTimerType ty, float timer)
        {
            if (CDTimerType.AD_FISH_CD == ty)
            {
                RefreshDoubleCD();
            }
        }

        void RefreshDoubleCD()
        {
            // When the buff is positive, FishCDUpdate counts cooldowns down at twice the frame
            // time.
            isDouble = adBuffManager.GetBuff(CDTimerType.AD_FISH_CD) > 0;
        }

        void Init()
        {
            countAllAlive = new Dictionary<int, int>();
            countAlive = 0;
            // The free flock roams between the pond's home range and its outer range.
            flockConfFree.innerRange = pondConf.homeRange;
            flockConfFree.outerRange = pondConf.pondRange;
            // With no fish save, the pond is filled from scratch and saved; otherwise flocks and
            // awake fish are rebuilt from the save.
            if (!playerData.fishSavdata.ExitValue)
            {
                FirstInit();
                return;
            }
            CommonInit();
        }

        void FirstInit()
        {
            fishs = new List<FishBase>();
            //创建鱼塘实例
            var total = pondConf.totalFishCount;
            FishSaveItem[] arr = new FishSaveItem[total];
            for (int i = 0; i < total; i++)
            {
                // Each pond slot starts awake with no cooldown; CreateFish then rerolls the level
                // and sets health from the fish table.
                FishSaveItem fishSav = arr[i] = new FishSaveItem();
                //记录存储信息
                fishSav.id = i;
                fishSav.cd = 0;
                fishSav.level = 1;
                fishSav.ready = true;
                fishSav.h = 0;
                var free = fishSav.free = IsFreeFish();
                var fishFlock = GetFishFlock(free);
                // Each time a flock is picked, its capacity is rerolled, including the free
                // flock's capacity set in CreateFlock.
                fishFlock.totalFishCount = fishFlock.RandomTotalFishCount();
                //资源创建
                CreateFish(fishSav, fishFlock);
            }

            // The save array is written only after every fish has been created.
            playerData.fishSavdata.Set(arr);
        }

        void CommonInit()
        {
            flocks = new List<FishFlock>();
            var flockSav = playerData.flockSaveData.value;
            if (null != flockSav && flockSav.Length > 0)
            {
                var num = flockSav.Length;
                for (int i = 0; i < num; i++)
                {
                    FlockSaveItem item = flockSav[i];
                    // Flocks are recreated in save order, so each flock's index matches its
                    // position in the save and in flocks; the saved position replaces the random
                    // one.
                    var ins = CreateFlock(false);
                    ins.totalFishCount = item.totalCount;
                    ins.transform.position = item.pos;
                }
            }
            var fishSavArr = playerData.fishSavdata.value;
            fishs = new List<FishBase>();
            for (int i = 0; i < fishSavArr.Length; i++)
            {
                FishSaveItem data = fishSavArr[i];
                // Only awake fish are spawned here; sleeping entries wait for FishCDUpdate or
                // BuyFish.
                if (null != data && data.ready)
                {
                    var flockId = data.flockId;
                    FishFlock flock = GetFishFlock(flockId);
                    CreateFish(data, flock);
                }
            }
        }

        FishFlock GetFishFlock(int flockId)
        {
            if (null == flocks) flocks = new List<FishFlock>();
            // An index past the end logs an error and falls back to a new non-free flock with a
            // random capacity instead of failing.
            if (flockId >= flocks.Count)
            {
                SLog.Error($"flockId 错误 {flockId}");
                var item = CreateFlock(false);
                item.totalFishCount = item.RandomTotalFishCount();
                return item;
            }
            return flocks[flockId];
        }

        void FishCDUpdate()
        {
            FishSavItemArrProperty sav = playerData.fishSavdata;
            // The value getter returns null when no fish save exists, so the loop is skipped then.
            if (null == sav) return;

            var seq = sav.value;
            if (seq != null)
            {
                // Example: a default cooldown of 3000 runs out after 3000 seconds of game time, or
                // 1500 seconds while the double buff is active.
                float deltaTime = Time.deltaTime * (isDouble ? 2 : 1);
                var len = seq.Length;
                for (int i = 0; i < len; i++)
                {
                    FishSaveItem data = seq[i];
                    if (data != null && !data.ready && data.CD(deltaTime))
                    {
                        // A fish that wakes rerolls whether it is free, joins a flock and is
                        // spawned in the same frame.
                        data.FishAwake();
                        var free = data.free = IsFreeFish();
                        FishFlock flock =  GetFishFlock(free);
                        CreateFish(data, flock);
                    }
                }
            }
        }

        void CreateFish(FishSaveItem data, FishFlock flock)
        {
            FishPondTable pondTable = totalCsvTablesSo.GetTable<FishPondTable>();
            FishTable fishTable = totalCsvTablesSo.GetTable<FishTable>();

            // The level from the save is overwritten by a random roll from the pond table, and
            // health comes from that level's entry.
            int lv = pondTable.RandomFishLv();
            data.level = lv;
            FishInfo info = fishTable.GetInfoByLv(lv);
            data.h = info.blood;


            FishBase fishIns = Instantiate(info.Model_3D, transform).GetComponent<FishBase>();
            fishIns.fishMgr = this;
            // The fish is added to fishs before InitData runs.
            fishs.Add(fishIns);
            fishIns.InitData(data, info, flock);
        }

        /// <summary>
        /// Wakes sleeping save entries in save order until count fish have been created or none are
        /// left.
        /// </summary>
        public void BuyFish(int count)
        {
            FishSavItemArrProperty sav = playerData.fishSavdata;
            if (null == sav) return;

            var seq = sav.value;
            if (seq != null)
            {
                var len = seq.Length;
                for (int i = 0; i < len; i++)
                {
                    FishSaveItem data = seq[i];
                    if (data != null && !data.ready)
                    {
                        data.FishAwake();
                        var free = data.free = IsFreeFish();
                        FishFlock flock = GetFishFlock(free);
                        CreateFish(data, flock);
                        // The count drops only after a fish has been created, so a count of zero
                        // or less still wakes one fish when any is asleep.
                        if (--count <= 0) return;
                    }
                }
            }
        }

        public bool IsFishOutOfScreen(FishBase fb)
        {
            if (fullyInvisible) return true;

            Vector3 fp = fb.trfFish.position;
            // The fish is moved to the bounds' height, so only its X and Z decide whether it is
            // inside the one-unit-tall box.
            fp.y = fishSafeVisualBounds.center.y;
            bool bt = fishSafeVisualBounds.Contains(fp);
            return !bt;

        }

        public void DestroyFish(FishBase fb)
        {
            if (null != fishs)
            {
                fishs.Remove(fb);
            }

            Destroy(fb.gameObject);
        }

        /// <summary>
        /// Places a flock on a ring around the origin in the XZ plane so it fits between the home
        /// range and the pond edge.
        /// </summary>
        public Vector3 RandomFlockPosition() {
            float min = pondConf.homeRange + flockConfGeneral.outerRange;
            float max = pondConf.pondRange - flockConfGeneral.outerRange;
            // Example: homeRange 10, flock outerRange 5 and pondRange 50 give a random direction
            // at a distance between 15 and 45.
            Vector2 pos = UnityEngine.Random.insideUnitCircle.normalized * UnityEngine.Random.Range(min, max);
            return new Vector3(pos.x, 0, pos.y);
        }

        /// <summary>
        /// Free fish share one lazily created flock at the manager's local origin; other fish join
        /// the first flock in list order that is not full, or a new flock at a random position.
        /// </summary>
        FishFlock GetFishFlock(bool isFree) {
            if (isFree)
            {
                if (null == freeFlockFish)
                {
                    freeFlockFish = CreateFlock(true);
                    freeFlockFish.transform.localPosition = Vector3.zero;
                }
                return freeFlockFish;
            }

            FishFlock ret = null;
            for (int i = 0; i < flocks.Count; i++)
            {
                ret = flocks[i];
                if (null != ret && !ret.GetIsFull()) return ret;
            }

            ret = CreateFlock(false);
            var p = RandomFlockPosition();

            ret.transform.position = p;

            return ret;
        }

        FishFlock CreateFlock(bool isFree) {
            FishFlockConf cfg = isFree ? flockConfFree : flockConfGeneral;
            var ret = Instantiate(cfg.prefab, transform);
            ret.Init(cfg, this);
            ret.transform.position = RandomFlockPosition();
            ret.gameObject.SetActive(true);

            // The free flock's capacity is the whole pond; a general flock gets an index equal to
            // its position in flocks, which is what GetFishFlock(int) looks up.
            if (isFree)
            {
                freeFlockFish = ret;
                freeFlockFish.totalFishCount = pondConf.totalFishCount;
            }
            else
            {
                var len = flocks.Count;
                ret.index = len;
                flocks.Add(ret);
            }
            return ret;
        }

        bool IsFreeFish()
        {
            // Example: 10 fish out of a pond of 40 give ceil(12.5) = 13, so rand from 0 to 100 is
            // at most 13 in 14 of 101 cases; with no fish yet, only rand 0 makes a fish free.
            int percentage = Mathf.CeilToInt(fishs.Count * 1f / pondConf.totalFishCount * 0.5f * 100);//最多50% 的鱼散养
            int rand = UnityEngine.Random.Range(0, 101);
            return rand <= percentage;

        }
    }

    public class FlockSaveItemArrProperty : BindableProperty<FlockSaveItem[]>
    {
        public FlockSaveItemArrProperty(
            Action<FlockSaveItem[]> setAction,
            Func<FlockSaveItem[]> getFunc,
            Func<bool> isExit) : base(
            setAction,
            getFunc,
            isExit,
            () => new FlockSaveItem[0])
        {
        }
    }

    [System.Serializable]
    public class FlockSaveItem
    {
        public int id;
        public Vector3 pos;
        public int totalCount;

    }

    public class FishSavItemArrProperty : BindableProperty<FishSaveItem[]>
    {
        public FishSavItemArrProperty(
            Action<FishSaveItem[]> setAction,
            Func<FishSaveItem[]> getFunc,
            Func<bool> isExit) : base(
            setAction,
            getFunc,
            isExit,
            () => new FishSaveItem[0])
        {
        }

        public override FishSaveItem[] value
        {
            get
            {
                // Reads the saved array only when isExit reports that a save exists, and returns
                // null otherwise; the setter forwards to setAction.
                if (!IsExit.Invoke()) return null;
                return GetFunc.Invoke();
            }

            protected set => SetAction.Invoke(value);
        }
    }

    [System.Serializable]
    public class FishSaveItem
    {
        public int id;
        public int flockId;
        /// <summary>
        /// Also rerolled by CreateFish, so the saved value is the last rolled level.
        /// </summary>
        public int level = 1;//所属的鱼种类
        public bool free;
        public bool ready;//是否已经觉醒
        /// <summary>
        /// Remaining sleep time, in the same seconds as Time.deltaTime.
        /// </summary>
        public float cd = 3000;
        public HugeNum h;

        /// <summary>
        /// Subtracts the elapsed time and keeps the result at zero or above; example: cd 0.05 and
        /// deltaTime 0.1 give −0.05, which becomes 0, so it returns true.
        /// </summary>
        public bool CD(float deltaTime)
        {
            float td = (cd - deltaTime);
            cd = Mathf.Clamp(td, 0, td);
            return cd <= 0;
        }

        /// <summary>
        /// Marks the fish awake and emits AwakeFish with a count of one.
        /// </summary>
        public void FishAwake()
        {
            ready = true;
            GlobalEvent.AwakeFish.Emit(1);
        }
    }
    [System.Obsolete("v2版废弃")]
    public class FishingBarCtr : MonoBehaviour
    {
        [Aka("读条")]
       public Image process;
        public TextMeshProUGUI processText;
        public UITargetObj targetCtr;
        public FishingBarMgr mgr;

        public void SetTarget(FishTarget fishTarget)
        {
            targetCtr.target = fishTarget.transform;
        }

        /// <summary>
        /// Write-only; clamps to 0..1 and shows a whole percentage, so 0.456 fills 45.6% of the
        /// image and reads 45%.
        /// </summary>
        public float PValue
        {
            set
            {
                value = Mathf.Clamp01(value);

                process.fillAmount = value;
                processText.text = $"{(int)(value * 100)}%";


            }
        }

        public void ReleaseBar()
        {
            mgr.RleaseFishingBar(this);
        }

        public void RefreshPos()
        {
            // Moves the bar onto its target right away instead of waiting for the tracker's own
            // update.
            targetCtr.Update();
        }

    }
    [System.Obsolete("v2版废弃")]
    public class FishingBarMgr : MonoBase
    {
        public FishingBarCtr orgin;
        List<FishingBarCtr> bars;

        /// <summary>
        /// Hides the template and pre-creates one pooled bar.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
            SetActive(orgin, false);
            bars = new List<FishingBarCtr>();
            CreateBar();

        }

        FishingBarCtr CreateBar()
        {
            FishingBarCtr ins = Instantiate(orgin, transform);
            SetActive(ins, false);
            bars.Add(ins);
            ins.PValue = 0;
            ins.mgr = this;
            return ins;
        }

        /// <summary>
        /// Reuses the first inactive bar, or creates one, then resets its progress, links bar and
        /// target both ways, positions it and shows it.
        /// </summary>
        public FishingBarCtr GetFishingBar(FishTarget _target)
        {
            FishingBarCtr bar = null;
            for (int i = 0; i < bars.Count; i++)
            {
                if (!bars[i].gameObject.activeSelf)
                {
                    bar = bars[i];
                    break;
                }
            }
            if (null == bar)
            {//创建新的
                bar = CreateBar();
            }
            bar.PValue = 0;
            _target.SetBar(bar);
            bar.SetTarget(_target);
            bar.RefreshPos();
            SetActive(bar, true);
            return bar;
        }

        public void RleaseFishingBar(FishingBarCtr ctr)
        {
            // The bar stays active until the delay from debugConf has passed, so GetFishingBar
            // cannot hand it out again until it is hidden.
            DOVirtual.DelayedCall(DataManager.Instance.debugConf.m_fishBarHideTime, () =>
            {
                SetActive(ctr, false);
            });

        }
    }
}
