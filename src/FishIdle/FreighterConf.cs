/*
 * Freighter upgrade data. Each boat entry holds a per-level upgrade list, and all entries read
 * their current level from the single shared FreighterLevel in player data. The display properties
 * index that list by the level, or by level + 1 when showing the next step unless already at max.
 * LevelUp spends the current level's Cost through ConsumeGold and raises the level only if the
 * gold was spent. ResetLevel zeroes both stage and level.
 */
using System.Collections.Generic;
using UnityEngine;
using DORLABEX.Util;

namespace FishIdle
{
    [CreateAssetMenu(fileName = "FishingBoatConfig", menuName = "ScriptableObject/货船升级配置")]
    public class FreighterConf : ScriptableObject
    {
        public List<FishingBoatInfo> m_FishingBoatInfoList = new List<FishingBoatInfo>();

        [System.Serializable]
        public class FishingBoatInfo
        {
            public string Name;
            public Sprite Icon;
            public int CurrentLevel => DataManager.Instance.playerData.FreighterLevel.value;
            public List<BoatUpgradeInfo> m_BoatUpgradeInfoList = new List<BoatUpgradeInfo>();
            /// <summary>
            /// CurrentLevel must lie in 0..Count-1, because it is used directly as a list index.
            /// </summary>
            public BoatUpgradeInfo CurrentUpgradeInfo => m_BoatUpgradeInfoList[CurrentLevel];
            public string CurrentBoatLevelInfo => Name + "+" + CurrentLevel.ToString();
            /// <summary>
            /// Progress scales linearly from the first to the last entry: with 5 entries at level
            /// 2, 1/4 * 2 = 0.5.
            /// </summary>
            public float CurrentLevelProgress => 1f / (m_BoatUpgradeInfoList.Count - 1) * CurrentLevel;
            /// <summary>
            /// Max is the last list index, so a list of 5 entries tops out at level 4.
            /// </summary>
            public bool IsMaxLevel => CurrentLevel == m_BoatUpgradeInfoList.Count - 1;
            public string NextAtkNum => IsMaxLevel ? "Max" : m_BoatUpgradeInfoList[CurrentLevel + 1].ATK.ToString();
            public string NextRodCount => IsMaxLevel ? "Max" : m_BoatUpgradeInfoList[CurrentLevel + 1].RodCount.ToString() + "/个";
            public string NextFishingRange => IsMaxLevel ? "Max" : m_BoatUpgradeInfoList[CurrentLevel + 1].FishingRange.ToString();

            public bool LevelUp()
            {
                // Cost is stored as a string and converted with ToHugeNum before the gold check,
                // so large costs fit.
                if (DataManager.Instance.ConsumeGold(CurrentUpgradeInfo.Cost.ToHugeNum()))
                {
                    DataManager.Instance.playerData.FreighterLevel.Add(1);
                    return true;
                }
                return false;
            }
        }

        [System.Serializable]
        public class BoatUpgradeInfo
        {
            public int Level;
            public int ATK;
            public int RodCount;
            public int FishingRange;
            public string Cost;
        }

        public void ResetLevel()
        {
            DataManager.Instance.playerData.FreighterStage.Set(0);
            foreach (var item in this.m_FishingBoatInfoList)
            {
                // Every entry shares the same FreighterLevel, so each pass sets the same value to
                // 0; with an empty list only the stage is reset.
                DataManager.Instance.playerData.FreighterLevel.Set(0);
            }
        }
    }
}
