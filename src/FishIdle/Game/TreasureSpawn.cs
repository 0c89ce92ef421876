/*
 * Places floating treasures around the boat once the GD_Over flag is true, and tracks that flag
 * through a change signal. Each treasure type has its own countdown. The first countdown comes
 * from the table's loginCd range and later ones from commonCd. A type counts down only while it
 * has no live treasure, using a counter that Spawn raises and OnTreasureRemoved lowers. When a
 * countdown runs out, a random spot near the boat is tested, and the treasure is spawned only if
 * that spot passes the grid and distance checks. InitGamePlay must run before Update, and Destory
 * removes the flag handler.
 */
using System.Collections.Generic;
using DORLABEX;
using DORLABEX.Util;
using DORLABEX.EventDispacher;
using UnityEngine;

namespace FishIdle.Game
{
    public sealed class TreasureSpawn
    {
        private GameLoop _gameLoop;
        private State _state;
        private float _spawnWait;
        /// <summary>
        /// Number of live treasures per type. A missing key counts as zero.
        /// </summary>
        private Dictionary<FloatingRewardType, int> _counter;
        /// <summary>
        /// Remaining seconds before each type may spawn. Update reads this for every non-NONE type,
        /// so InitRewardSpawnWaits must have filled it.
        /// </summary>
        private Dictionary<FloatingRewardType, float> _spawnWaits;
        private FloatingRewardType _waitingTreasure;
        private FloatingRewardTable _rewardTable;
        private FloatingRewardType[] _rewardAllTypes;
        private bool isOpenRewardSpawn;

        /// <summary>
        /// The chosen row's range must have at least two entries, min then max. For example, [30,
        /// 60] gives a wait between 30 and 60 seconds.
        /// </summary>
        private float GetSpawnWaitByType(FloatingRewardType floatingRewardType, bool isFirst = false)
        {
            float[] floatingRewardSpwanInterval;
            if (isFirst)
            {
                floatingRewardSpwanInterval = _rewardTable.GetByFRType(floatingRewardType).loginCd;
            }
            else
            {
                floatingRewardSpwanInterval = _rewardTable.GetByFRType(floatingRewardType).commonCd;
            }

            return Random.Range(floatingRewardSpwanInterval[0], floatingRewardSpwanInterval[1]);
        }

        /// <summary>
        /// Uses Add, so it must run on a fresh dictionary, as InitGamePlay provides. A repeated
        /// call would throw on duplicate keys.
        /// </summary>
        private void InitRewardSpawnWaits()
        {
            for (int i = 0; i < _rewardAllTypes.Length; i++)
            {
                if (_rewardAllTypes[i] != FloatingRewardType.NONE)
                {
                    _spawnWaits.Add(_rewardAllTypes[i], GetSpawnWaitByType(_rewardAllTypes[i], true));
                }
            }
        }

        private void OnGDOverChanged(bool isOver)
        {
            isOpenRewardSpawn = isOver;
        }
        public void InitGamePlay(GameLoop gameLoop)
        {
            _gameLoop = gameLoop;
            _state = State.FirstSpawn;
            _spawnWait = Random.Range(10f, 20f);
            _counter = new Dictionary<FloatingRewardType, int>();
            _spawnWaits = new Dictionary<FloatingRewardType, float>();
            _waitingTreasure = FloatingRewardType.NONE;
            _rewardAllTypes = EnumDescriptor<FloatingRewardType>.values;
            _rewardTable = MBSingleton<DataManager>.Instance.GetTable<FloatingRewardTable>();
            isOpenRewardSpawn = MBSingleton<DataManager>.Instance.playerData.GD_Over.value;
            InitRewardSpawnWaits();

            // Subscribes so that spawning turns on or off whenever the flag changes. Destory
            // removes this handler.
            MBSingleton<DataManager>.Instance.playerData.GD_Over.OnValueChanged.Add(new SignalHandler<bool>(OnGDOverChanged), 1000, false);
        }

        public void Update()
        {
            //非通關狀態不產生特殊獎勵
            if (!isOpenRewardSpawn)
                return;

            for (int i = 0; i < _rewardAllTypes.Length; i++)
            {
                if (_rewardAllTypes[i] != FloatingRewardType.NONE)
                {
                    // A type counts down only while none of its treasures are live. Spawning from
                    // here therefore keeps at most one live treasure per type.
                    if (!_counter.ContainsKey(_rewardAllTypes[i]) || _counter[_rewardAllTypes[i]] <= 0)
                    {
                        if (_spawnWaits[_rewardAllTypes[i]] <= 0f)
                        {
                            Vector3 pos;
                            // When no valid spot is found, the wait is not reset, so the check
                            // runs again on the next frame.
                            if (TryGetSpawnPosition(out pos))
                            {
                                Spawn(_rewardAllTypes[i], pos);
                                _spawnWaits[_rewardAllTypes[i]] = GetSpawnWaitByType(_rewardAllTypes[i]);
                            }
                        }
                        else
                        {
                            _spawnWaits[_rewardAllTypes[i]] -= Time.deltaTime;
                        }
                    }
                }
            }
        }

        public void Destory()
        {
            var datamanager = MBSingleton<DataManager>.Instance;

            if (datamanager == null)
                return;

            datamanager.playerData.GD_Over.OnValueChanged.Remove(new SignalHandler<bool>(OnGDOverChanged));
        }

        /// <summary>
        /// Decrements the type's counter without going below zero. Unknown types are ignored.
        /// </summary>
        public void OnTreasureRemoved(TreasureEntity treasure)
        {
            FloatingRewardType treasureType = treasure.treasureType;
            int num;
            if (_counter.TryGetValue(treasureType, out num) && num > 0)
            {
                _counter[treasureType] = num - 1;
            }
        }

        private void Spawn(FloatingRewardType treasureType, Vector3 pos)
        {
            int num;
            if (_counter.TryGetValue(treasureType, out num))
            {
                _counter[treasureType] = num + 1;
            }
            else
            {
                _counter[treasureType] = 1;
            }

            _gameLoop.CreateTreasure(treasureType, pos);
        }

        /// <summary>
        /// Picks a point 20 to 30 units from the boat on the XZ plane. The point is accepted only
        /// if it lies inside the grid, is on an unblocked and empty cell, and is at least 30 units
        /// from any treasure.
        /// </summary>
        private bool TryGetSpawnPosition(out Vector3 pos)
        {
            pos = _gameLoop.trfBoat.position;
            float angle = Random.Range(0f, 259f);
            float distance = Random.Range(20f, 30f);
            pos.x += distance * Mathf.Cos(angle);
            pos.z += distance * Mathf.Sin(angle);
            FishMoveEnv fishMoveEnv = _gameLoop.fishMoveEnv;
            int x, z;
            fishMoveEnv.GetGridCoord(pos, out x ,out z);

            if (x >= 0 && x < fishMoveEnv.gridCols && z >= 0 && z < fishMoveEnv.gridRows && !fishMoveEnv.IsGridBlocked(x, z))
            {
                // Cells are stored row by row. For example, with 50 columns, x = 3 and z = 2 gives
                // index 2 * 50 + 3 = 103.
                int cellIndex = z * _gameLoop.fishMoveEnv.gridCols + x;
                if (_gameLoop.mapCells[cellIndex].memberCount <= 0)
                {
                    //檢查寶箱生成點周圍4格內是否有障礙物
                    int range = 4;
                    int left, right, down, up;
                    // Limits the 4-cell neighbourhood to the grid edges before it is scanned for
                    // blocked cells.
                    fishMoveEnv.ClampRegion(x, z, range, out left, out right, out down, out up);

                    bool isBlocked = false;
                    for (int i = down; i <= up; i++)
                    {
                        for (int j = left; j <= right; j++)
                        {
                            if (fishMoveEnv.IsGridBlocked(j,i))
                            {
                                isBlocked = true;
                                break;
                            }
                        }
                    }
                    if (isBlocked)
                        return false;

                    //上一個寶箱
                    if (_gameLoop.HasTreasureNearby(pos, 30f))
                        return false;

                    return true;
                }
            }

            return false;
        }

        private enum  State
        {
            Idle,
            FirstSpawn,
            Spawning,
            Standby
        }
    }
}
