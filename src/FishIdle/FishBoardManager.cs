/*
 * Keeps the number of fish-hold boards behind the boat in step with the carried catch, and spreads
 * the catch across them as fill levels. Refresh runs at Start and whenever the fish weight or
 * weapon level changes. It measures the catch in boards' worth, creates or disables boards to
 * match, then fills them in order. Boards register themselves through AddBoard and RemoveBoard, so
 * list order is chain order: index 0 hangs from the boat and each later board follows the one
 * before it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using DORLABEX.EventDispacher;
using DORLABEX.Logging;
using DORLABEX.Math;
using DL.Res;
using DL.Extensions;

namespace FishIdle
{
    public class FishBoardManager : SysBase
    {

        List<FishBoard> _fishBoards = new List<FishBoard>();

        public int FishBoardCount { get => _fishBoards.Count; }

        /// <summary>
        /// Last() throws on an empty list, so CurrentBoard is read only after FishBoardCount &gt; 0
        /// is checked.
        /// </summary>
        public FishBoard CurrentBoard { get => _fishBoards.Last(); }
        public float FirstJointDis;

        int maxBoardNum = 5;

        private BoatWeaponTable table;

        protected override void Awake()
        {
            base.Awake();
            table = this.GetCSVTable<BoatWeaponTable>();
        }

        void Start() {
            Refresh();
        }

        protected override void AddEvent()
        {
            base.AddEvent();
            playerData.Boat_Fish.OnValueChangedTrigger.Add(Refresh);
            playerData.BoatWeaponLevel.OnValueChangedTrigger.Add(Refresh);
            GlobalEvent.TriggerFirstBoadJointDis.Add(HandelFirstJointDis);
        }

        protected override void RemoveEvent()
        {
            base.RemoveEvent();
            playerData.Boat_Fish.OnValueChangedTrigger.Remove(Refresh);
            playerData.BoatWeaponLevel.OnValueChangedTrigger.Remove(Refresh);
            GlobalEvent.TriggerFirstBoadJointDis.Remove(HandelFirstJointDis);
        }

        HugeNum GetMaxWeight()
        {
            return table.GetCurMaxWareHouse();
        }
        private void Refresh() {
            HugeNum fishWeight = playerData.Boat_Fish.value;
            // Capacity is split evenly over maxBoardNum boards; v below is the catch measured in
            // boards.
            HugeNum perBoardWeight = GetMaxWeight() / maxBoardNum;
            int fishNum = FishBoardCount;
            float v = 0;
            float t1, t2;
            // Tries a plain float division first, then a HugeNum division. If neither fits a
            // float, a non-zero catch counts as one board's worth.
            if (fishWeight.TryGetFloat(out t1)
                && perBoardWeight.TryGetFloat(out t2))
            { 
                v = t1 / t2;
            }
            else if ((fishWeight / perBoardWeight).TryGetFloat(out v))
            { 

            }
            else
            {
                if(fishWeight.IsZero())
                {
                    v = 0;
                }
                else
                { 
                    v = 1;//没有转化成功，又不为0，那就上限了
                }
            }

            // Rounds v up and then clamps to 0..5: catch 50 with capacity 100 (20 per board) gives
            // v = 2.5, which becomes 3 boards.
            fishNum = (int)v;
            if (v - fishNum > 0) {
                fishNum++;
            }
            fishNum = Mathf.Clamp(fishNum, 0, maxBoardNum);
            if (fishNum > FishBoardCount) {
                int createCount = fishNum - FishBoardCount;
                for (int i = 0; i < createCount; i++) {
                    CreateFishBoard();
                }
            }
            else if (fishNum < FishBoardCount) {
                int disableCount = FishBoardCount - fishNum;
                // Disable removes the board from _fishBoards, so each pass takes the new last
                // element; disableCount is fixed before the loop starts.
                for (int i = 0; i < disableCount; i++) {
                    var board = _fishBoards[_fishBoards.Count - 1];
                    board.SetFillRate(0);
                    board.Disable();
                }
            }

            // Fills boards front to back, each taking at most 1: with v = 2.5 the fills are 1, 1
            // and 0.5.
            for (int i = 0; i < FishBoardCount; i++) {
                var fillRate = Mathf.Min(1, v);
                v -= fillRate;
                _fishBoards[i].SetFillRate(fillRate);
            }
        }

        public void AddBoard(FishBoard board)
        {
            _fishBoards.Add(board);
        }
        public void RemoveBoard(FishBoard board)
        {
            _fishBoards.Remove(board);
        }

        ///创建鱼板(创建一个鱼板，并设置）
        public FishBoard CreateFishBoard()
        {
            FishBoard board = MonoPool.Allocate<FishBoard>(DataManager.Instance.gameSettingConf.FishBoardPrefab, transform);
            var follow = boatCtr.transform;
            // The first board follows the boat and each later one follows the current last board,
            // forming a chain. Init registers the new board, so it becomes CurrentBoard for the
            // next call.
            var isChild = FishBoardCount > 0;
            if (isChild)
            {
                follow = CurrentBoard.transform;
            }
            board.Init(this, follow, transform, isChild,FirstJointDis);
            return board;
        }

        private void HandelFirstJointDis(float dis)
        {
            // The distance is stored so boards created later pass it to Init; right away, only the
            // first board's anchor is changed.
            FirstJointDis = dis;
            try
            {
                if(_fishBoards != null && _fishBoards.Count > 0)
                {
                    _fishBoards[0].SetJointConnect(dis);
                }
            }
            catch (Exception e)
            {
                SLog.Error(e);
            }
        }
    }
}
