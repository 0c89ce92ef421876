/*
 * Keeps the fish population topped up from a budget, _spawnables, of fish that may still be
 * created. AddSpawnables clamps that budget so that budget plus alive plus cached fish never
 * exceeds _fishCapacity. Initialize loads the limits from GameUtility and restores the saved
 * budget and respawn timer, including time spent away. It then subscribes to the buff, save and
 * parameter events and queues a first-spawn Command. Each Update runs at most one queued Command
 * through DoSpawn and checks fish density every 0.1 s. It also advances the respawn timer, which
 * adds _respawnStep to the budget each time the timer fills. Update relies on the values and the
 * queued command that Initialize sets up.
 */
using System;
using UnityEngine;
using DL;
using DORLABEX.Util;
using DORLABEX.EventDispacher;
using DL.Collections;
using DL.Cache;
using System.Collections.Generic;
using TMPro;
using FishIdle.UI;

namespace FishIdle.Game
{
    public sealed class FishSpawn
    {
        /// <summary>
        /// One batch request. maxSpawn caps how many fish DoSpawn creates for it, firstSpawn widens
        /// the grid area searched, and completed releases it from Update.
        /// </summary>
        public class Command
        {
            public int maxSpawn;
            public int spawned;
            public bool firstSpawn;
            public bool completed;
        }

        GameLoop _gameLoop;
        FishMoveEnv _moveEnv;
        Queue<Command> _spawnQueue;
        Command _cmd;

        int _fishCapacity;
        /// <summary>
        /// The remaining budget of fish that may be created. It is spent by DoSpawn and by
        /// UpdateDensity when creating new fish, and refilled by the respawn timer.
        /// </summary>
        int _spawnables;
        GeneralInfo _generalConfig;
        float _targetFishDensity;
        float _densityCheckTime;
        float _respawnInterval;
        int _respawnStep;
        float _respawnWaitTime;
        AdBuffManager _buffMgr;

        public int fishCapacity { get { return _fishCapacity; } }

        public int spawnables { get { return _spawnables; } }

        /// <summary>
        /// Time left until the next respawn step, counted in timer units. For example, with an
        /// interval of 30 and 12 accrued, it returns 18. Under the 2x speedup each game second
        /// accrues 2.
        /// </summary>
        public float respawnWaitTime { get { return _respawnInterval - _respawnWaitTime; } }

        /// <summary>
        /// Respawn timer multiplier: 2 while the AD_FISH_CD buff is active, otherwise 1.
        /// </summary>
        float _spawnSpeedup = 1f;

        public FishSpawn(GameLoop gameLoop)
        {
            _gameLoop = gameLoop;
            _moveEnv = gameLoop.fishMoveEnv;
            _spawnQueue = new Queue<Command>();

            _generalConfig = MBSingleton<DataManager>.Instance.GetGeneral();
            _buffMgr = MBSingleton<DataManager>.Instance._sysBox.adBuffManager;
        }

        public void AddSpawnables(int num = 1)
        {
            _spawnables += num;
            // Clamp example: capacity 50, alive 40, cached 5, budget 3 and num 4 gives 7 + 45 = 52
            // > 50, so the budget becomes 50 − 45 = 5. When alive plus cached already exceeds
            // capacity, the budget is clamped to 0.
            if (_spawnables + _gameLoop.aliveFishCount + _gameLoop.cachedFishes.Count > _fishCapacity)
            {
                _spawnables = _fishCapacity - _gameLoop.aliveFishCount - _gameLoop.cachedFishes.Count;
                if (_spawnables < 0)
                {
                    _spawnables = 0;
                }
            }

            GameLoop.onFishNumChange.Emit(_gameLoop.buyableFishNum, _fishCapacity);
        }

        public void RandomSpawnFish(int num)
        {
        }

        public void Initialize()
        {
            _densityCheckTime = 0f;
            _targetFishDensity = GameUtility.fishDensity;
            // The 0.001 floor keeps the target density positive even when the configured value is
            // zero or negative.
            if (_targetFishDensity <= 0f)
            {
                _targetFishDensity = 0.001f;
            }

            _fishCapacity = GameUtility.fishCapacity;
            if (_fishCapacity <= 0)
            {
                _fishCapacity = 1;
            }

            // The saved value is clamped into 0..capacity before it is used as the budget.
            _spawnables = _gameLoop.playerData.fishSpawnables(_fishCapacity);
            if (_spawnables < 0)
            {
                _spawnables = 0;
            }
            else if (_spawnables > _fishCapacity)
            {
                _spawnables = _fishCapacity;
            }

            _respawnInterval = GameUtility.spawnFishInterval;
            if (_respawnInterval <= 0f)
            {
                _respawnInterval = 1f;
            }

            _respawnStep = GameUtility.spawnStep;
            // Restores the saved timer progress and adds the seconds elapsed since the saved leave
            // time, so the timer keeps running while away. A negative delta, from a clock set
            // back, is ignored. However large the total, Update turns it into a single step,
            // because it resets the timer to 0.
            _respawnWaitTime = _gameLoop.playerData.GetFishRespawnWait(0f);
            DateTime leaveTime;
            if (_gameLoop.playerData.TryGetRespawnLeaveTime(out leaveTime))
            {
                float delta = (float)(DateTime.UtcNow - leaveTime).TotalSeconds;
                if (delta > 0f)
                {
                    _respawnWaitTime += delta;
                    if (_respawnWaitTime < 0f)
                    {
                        _respawnWaitTime = 0f;
                    }
                }
            }

            if (IsSpawnSpeedup())
            {
                _spawnSpeedup = 2f;
            }
            else
            {
                _spawnSpeedup = 1f;
            }

            GlobalEvent.AdDoubleBuff.Add(OnBuffChange, 1000);
            GlobalEvent.onSaveDataWillWriteToFile.Add(OnSaveDataWillWriteToFile, 1000);
            GameLoop.onFishNumChange.Emit(_gameLoop.buyableFishNum, _fishCapacity);

            GameUtility.onSpawnParamsChange.Add(OnSpawnParamsChange, 1000);
            // The first command may spend the whole budget, and firstSpawn widens the search area
            // around the safe grid window.
            var cmd = new Command();
            cmd.maxSpawn = _spawnables;
            cmd.firstSpawn = true;
            _spawnQueue.Enqueue(cmd);
        }

        private void OnSaveDataWillWriteToFile()
        {
            // Persists the total of budget, alive and cached fish, not the budget alone. The total
            // is floored at 0.
            var spawnables = _spawnables + _gameLoop.aliveFishCount + _gameLoop.cachedFishes.Count;
            if (spawnables < 0)
            {
                spawnables = 0;
            }
            _gameLoop.playerData.SetFishSpawnables(spawnables);
            _gameLoop.playerData.SetFishRespawnWait(_respawnWaitTime);
            // The UTC leave time lets Initialize compute the elapsed offline seconds on the next
            // load.
            var leaveTime = DateTime.UtcNow;
            _gameLoop.playerData.SetRespawnLeaveTime(leaveTime);
        }

        private void OnSpawnParamsChange()
        {
            _targetFishDensity = GameUtility.fishDensity;
            if (_targetFishDensity <= 0f)
            {
                _targetFishDensity = 0.001f;
            }

            _fishCapacity = GameUtility.fishCapacity;
            if (_fishCapacity <= 0)
            {
                _fishCapacity = 1;
            }

            // When capacity shrinks, only the budget is clamped here. Clamping against alive and
            // cached fish happens on the next AddSpawnables.
            if (_spawnables > _fishCapacity)
            {
                _spawnables = _fishCapacity;
            }

            _respawnInterval = GameUtility.spawnFishInterval;
            if (_respawnInterval <= 0f)
            {
                _respawnInterval = 1f;
            }

            _respawnStep = GameUtility.spawnStep;
        }

        public void Update()
        {
            // While fully invisible nothing advances: no command runs, no density check happens
            // and the respawn timer does not accrue.
            if (_gameLoop.fullyInvisible)
            {
                return;
            }

            float dt = _gameLoop.deltaTime;
            // Only one command is active at a time. The next is dequeued only after DoSpawn marks
            // the current one completed.
            if (_cmd == null && _spawnQueue.Count > 0)
            {
                _cmd = _spawnQueue.Dequeue();
            }

            if (_cmd != null)
            {
                DoSpawn(_cmd);
                if (_cmd.completed)
                {
                    _cmd = null;
                }
            }

            _densityCheckTime += dt;
            // Throttles the density check to once per 0.1 s of game time. The counter resets to 0,
            // so leftover time is dropped.
            if (_densityCheckTime >= 0.1f)
            {
                _densityCheckTime = 0f;
                UpdateDensity();
            }

            // Example: interval 10, speedup 2 and dt 0.5 add 1 per frame, so one step is added
            // every 10 frames, which is 5 s. Any excess over the interval is discarded by the
            // reset.
            _respawnWaitTime += dt * _spawnSpeedup;
            if (_respawnWaitTime >= _respawnInterval)
            {
                _respawnWaitTime = 0f;
                AddSpawnables(_respawnStep);
            }
        }

        /// <summary>
        /// Rejects a position that lies outside the move environment's circle (compared by squared
        /// distance), sits in a blocked cell or outside the grid, or falls in a map cell with no
        /// free space. Cells are row-major: row 2, col 3 with 10 columns gives id 23.
        /// </summary>
        public bool ValidateSpawnPosition(Vector3 position)
        {
            FishMoveEnv env = _gameLoop.fishMoveEnv;
            if ((position - env.transform.position).sqrMagnitude >= env.sqrRadius)
            {
                return false;
            }

            int col, row;
            env.GetGridCoord(position, out col, out row);
            if (env.IsGridBlocked(col, row))
            {
                return false;
            }

            if (col < 0 || col >= env.gridCols || row < 0 || row >= env.gridRows)
            {
                return false;
            }

            int mapCellId = row * env.gridCols + col;
            if (!_gameLoop.mapCells[mapCellId].HasFreeSpace())
            {
                return false;
            }

            return true;
        }

        private float GetFishYPos()
        {
            var y = UnityEngine.Random.Range(_gameLoop.debugConf.fishMinDepth, _gameLoop.debugConf.fishMaxDepth);
            return y;
        }

        Vector3 GetRandomSpawnPosition()
        {
            // Integer Random.Range excludes its maximum, so this picks 1 to 4. Each choice is a
            // strip of the safe area outside the visual region: strips 1 and 2 lie left and right
            // of it in x, strip 3 lies beyond its max z and strip 4 below its min z.
            int quadrantNo = UnityEngine.Random.Range(1, 5);
            Vector3 pos = MovementComponent.ZeroVector3;
            pos.y = GetFishYPos();

            if (1 == quadrantNo)
            {
                pos.x = UnityEngine.Random.Range(_gameLoop.safeAreaMinX, _gameLoop.visualRegionMinX);
                pos.z = UnityEngine.Random.Range(_gameLoop.safeAreaMinZ, _gameLoop.visualRegionMaxZ);
            }
            else if (2 == quadrantNo)
            {
                pos.x = UnityEngine.Random.Range(_gameLoop.visualRegionMaxX, _gameLoop.safeAreaMaxX);
                pos.z = UnityEngine.Random.Range(_gameLoop.safeAreaMinZ, _gameLoop.visualRegionMaxZ);
            }
            else if (3 == quadrantNo)
            {
                pos.x = UnityEngine.Random.Range(_gameLoop.safeAreaMinX, _gameLoop.safeAreaMaxX);
                pos.z = UnityEngine.Random.Range(_gameLoop.visualRegionMaxZ, _gameLoop.safeAreaMaxZ);
            }
            else if (4 == quadrantNo)
            {
                pos.x = UnityEngine.Random.Range(_gameLoop.safeAreaMinX, _gameLoop.safeAreaMaxX);
                pos.z = UnityEngine.Random.Range(_gameLoop.safeAreaMinZ, _gameLoop.visualRegionMinZ);
            }
            return pos;
        }

        void UpdateDensity()
        {
            // Acts only while visible density is below target. It reuses cached fish first. n
            // counts placements and k counts attempts, capped at 24 and 32 per check, and both
            // phases also stop at the alive-fish cap.
            if (_gameLoop.visibleFishDensity < _targetFishDensity)
            {
                FastArray<FishEntity> fishes = _gameLoop.cachedFishes;
                int n = 0, k = 0;
                for (int i = 0; i < fishes.Count; ++i)
                {
                    if (n >= 24 || k >= 32 || _gameLoop.aliveFishCount >= _gameLoop.cnfMaxAliveFishes)
                    {
                        break;
                    }

                    Vector3 spawnPos = GetRandomSpawnPosition();
                    if (!ValidateSpawnPosition(spawnPos))
                    {
                        k += 1;
                        continue;
                    }

                    var fish = fishes[i];
                    fishes.RemoveAt(i);
                    fish.position = spawnPos;
                    fish.positionChanged = true;
                    fish.rotationChanged = true;
                    fish.InitGamePlay();
                    _gameLoop.UpdateEntityGridCoord(fish);
                    fish.ChangeState(FishStateID.Idle);
                    fish.InitGamePlayView();
                    _gameLoop.AddFish(fish);
                    n += 1;
                    k += 1;
                }

                // New fish are created only once the cache is empty. Reusing a cached fish does
                // not spend the budget.
                if (fishes.Count > 0)
                {
                    return;
                }

                // This loop shares the n and k limits already consumed by the reuse loop. Each new
                // fish costs one unit of budget.
                while (n < 24 && k < 32 && _spawnables > 0 && _gameLoop.aliveFishCount < _gameLoop.cnfMaxAliveFishes)
                {
                    Vector3 spawnPos = GetRandomSpawnPosition();
                    if (!ValidateSpawnPosition(spawnPos))
                    {
                        k += 1;
                        continue;
                    }

                    FishSaveItem saveItem = null;
                    // Random yaw about the up axis, from 0 to 359 degrees.
                    Quaternion rot = Quaternion.AngleAxis(UnityEngine.Random.Range(0f, 359f), Vector3.up);
                    _gameLoop.CreateFish(saveItem, spawnPos, rot);
                    _spawnables -= 1;
                    n += 1;
                    k += 1;
                }

                GameLoop.onFishNumChange.Emit(_gameLoop.buyableFishNum, _fishCapacity);
            }
        }

        private void DoSpawn(Command cmd)
        {
            // Pooled lists. They are released on both return paths below.
            List<int> cellRows = ListPool<int>.Create();
            List<int> cellCols = ListPool<int>.Create();

            int minRow = _gameLoop.safeMinGridRow;
            int maxRow = _gameLoop.safeMaxGridRow;
            int minCol = _gameLoop.safeMinGridCol;
            int maxCol = _gameLoop.safeMaxGridCol;
            // A first spawn widens the safe window by 10 cells on each side, clamped to the grid.
            // For example, a safe minimum column of 4 becomes max(−6, 0) = 0.
            if (cmd.firstSpawn)
            {
                int extend = 10;
                minCol -= extend;
                if (minCol < 0)
                {
                    minCol = 0;
                }

                maxCol += extend;
                if (maxCol >= _gameLoop.fishMoveEnv.gridCols)
                {
                    maxCol = _gameLoop.fishMoveEnv.gridCols - 1;
                }

                minRow -= extend;
                if (minRow < 0)
                {
                    minRow = 0;
                }

                maxRow += extend;
                if (maxRow >= _gameLoop.fishMoveEnv.gridRows)
                {
                    maxRow = _gameLoop.fishMoveEnv.gridRows - 1;
                }
            }

            for (int row = minRow; row < maxRow; ++row)
            {
                for (int col = minCol; col < maxCol; ++col)
                {
                    if (true == _moveEnv.IsGridBlocked(col, row))
                    {
                        continue;
                    }

                    // Candidate cells must be unblocked and completely empty, a stricter test than
                    // HasFreeSpace in ValidateSpawnPosition.
                    int cellId = row * _moveEnv.gridCols + col;
                    if (_gameLoop.mapCells[cellId].memberCount > 0)
                    {
                        continue;
                    }

                    cellRows.Add(row);
                    cellCols.Add(col);
                }
            }

            // With no empty cell, the return leaves completed false. Update keeps this command and
            // retries it on later frames.
            if (cellRows.Count == 0)
            {
                ListPool<int>.Release(ref cellRows);
                ListPool<int>.Release(ref cellCols);
                GameLoop.onFishNumChange.Emit(_gameLoop.buyableFishNum, _fishCapacity);
                return;
            }

            // Drawing from this index list without replacement places at most one fish per
            // candidate cell.
            List<int> indices = ListPool<int>.Create();
            for (int i = 0; i < cellCols.Count; ++i)
            {
                indices.Add(i);
            }

            int spawnedNum = 0;
            // Stops at the command's maxSpawn, when cells run out, at the alive-fish cap or when
            // the budget is empty.
            while (spawnedNum < cmd.maxSpawn && indices.Count > 0 && _gameLoop.aliveFishCount < _gameLoop.cnfMaxAliveFishes && _spawnables > 0)
            {
                int ind = indices[UnityEngine.Random.Range(0, indices.Count)];
                int col = cellCols[ind];
                int row = cellRows[ind];
                Vector3 pos = _moveEnv.GetGridCenter(col, row);
                // Jitters the position inside the cell while keeping 2 units from each edge. With
                // gridSize 10 the offset is in [−3, 3].
                pos.x += UnityEngine.Random.Range(-_gameLoop.fishMoveEnv.gridSize / 2f + 2f, _gameLoop.fishMoveEnv.gridSize / 2f - 2f);
                pos.z += UnityEngine.Random.Range(-_gameLoop.fishMoveEnv.gridSize / 2f + 2f, _gameLoop.fishMoveEnv.gridSize / 2f - 2f);
                pos.y = GetFishYPos();
                Quaternion rot = Quaternion.AngleAxis(UnityEngine.Random.Range(0f, 359f), Vector3.up);
                FishSaveItem saveItem = null;
                _gameLoop.CreateFish(saveItem, pos, rot);
                indices.Remove(ind);
                spawnedNum += 1;
                _spawnables -= 1;
            }

            // The command completes even if it placed fewer than maxSpawn fish. The unspent budget
            // stays available to UpdateDensity.
            cmd.completed = true;
            ListPool<int>.Release(ref indices);
            ListPool<int>.Release(ref cellRows);
            ListPool<int>.Release(ref cellCols);
            GameLoop.onFishNumChange.Emit(_gameLoop.buyableFishNum, _fishCapacity);
        }

        private bool IsSpawnSpeedup()
        {
            // Speedup applies while the AD_FISH_CD buff has time left.
            return _buffMgr.GetBuff(CDTimerType.AD_FISH_CD) > 0f;
        }

        /// <summary>
        /// Ignores other buff types. When the multiplier was 1 and the buff is inactive, nothing
        /// changes. Otherwise the multiplier is set to 2 or 1 to match the buff state.
        /// </summary>
        private void OnBuffChange(CDTimerType buffType, float buffTime)
        {
            if (buffType == CDTimerType.AD_FISH_CD)
            {
                bool speed = buffTime > 0f;
                bool last = _spawnSpeedup > 1f;
                if (false == last && false == speed)
                {
                    return;
                }
                _spawnSpeedup = speed ? 2f : 1f;
            }
        }
    }
}
