/*
 * Applies one floating reward, either the normal or the ad-boosted variant, when Execute runs.
 * Timed types add a buff for the table's normal or ad duration. Fish and Gem play a fly-icon
 * effect, add the reward to player data and call Board one second later. NONE does nothing, and
 * any value not listed throws.
 */
using System;
using DL.Cache;
using DORLABEX.Math;
using DORLABEX.Util;
using UnityEngine;
using DG.Tweening;
using FishIdle;
using InterfaceHub;
using Manager;
using UnityEngine.Assertions;
using DataManager = FishIdle.DataManager;

namespace FishIdle
{
    public class CMD_FR_GetReward : ICMD
    {
        private FloatingRewardType _type;
        private bool _isAdReward;

        public CMD_FR_GetReward(FloatingRewardType type,bool isAdReward)
        {
            _type = type;
            _isAdReward = isAdReward;
        }

        public void Execute()
        {
            var frTable = DataManager.Instance.GetTable<FloatingRewardTable>();
            var frInfo = frTable.GetByFRType(_type);

            // The ad flag chooses both this buff duration and, below, the icon count (20 instead
            // of 10) and the reward amounts.
            float dur = _isAdReward ? frInfo.adDuration : frInfo.normalDuration;

            switch (_type)
            {
                case FloatingRewardType.Attack:
                    DataManager.Instance._sysBox.adBuffManager.AddBuff(CDTimerType.FR_ATK, dur);
                    break;
                case FloatingRewardType.Range:
                    DataManager.Instance._sysBox.adBuffManager.AddBuff(CDTimerType.FR_RANGE, dur);
                    break;
                case FloatingRewardType.Speed:
                    DataManager.Instance._sysBox.adBuffManager.AddBuff(CDTimerType.FR_MoveSPEED, dur);
                    break;
                case FloatingRewardType.Fish:
                    DataManager.Instance._sysBox.flyIconMgr.AwardFlyFunc(AwardType.Fish, null,
                        _isAdReward ? 20 : 10);
                    // Boat_Fish gets the table's current fish reward, while the per-level
                    // dictionary gets Parameter[0], truncated to int, at the level of the FishInfo
                    // whose ID equals the pond level, whatever the ad flag.
                    HugeNum fishCount = frTable.GetCurFishReward(_isAdReward);
                    int pondLv = DataManager.Instance.playerData.fishPondLevel.value;
                    var fishTable = DataManager.Instance._sysBox.totalCsvTablesSo.GetTable<FishTable>();
                    FishInfo info = fishTable.GetInfoByID(pondLv);

                    var pd = DataManager.Instance.playerData;
                    pd.Boat_Fish.Add(fishCount);

                    int nmb = (int) DataManager.Instance.GetTable<FloatingRewardTable>().GetByFRType(FloatingRewardType.Fish)
                        .Parameter[0];
                    pd.Boat_FishDic.AddValue(info.level, nmb);
                    // Board runs one second later, after the fly-icon effect has started.
                    DOVirtual.DelayedCall(1f, () => { DataManager.Instance.playerData.Boat_Fish.Board(); });
                    break;
                case FloatingRewardType.Gem:
                    DataManager.Instance._sysBox.flyIconMgr.AwardFlyFunc(AwardType.Gem, null,
                        _isAdReward ? 20 : 10);
                    int gem = frTable.GetGemReard(_isAdReward, false);
                    DataManager.Instance.playerData.Gem.Add(gem);
                    DOVirtual.DelayedCall(1f, () => { DataManager.Instance.playerData.Gem.Board(); });
                    break;
                case FloatingRewardType.NONE:
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
