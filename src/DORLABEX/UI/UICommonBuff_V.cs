/*
 * Runs a buff offer view whose content depends on a CDTimerType passed in the open arguments under
 * argKey. On open, it picks a reward video name for the factory, workshop and freighter types. It
 * then shows the title, the gem reward, the factory production preview and the remaining buff
 * time. When a rewarded video finishes successfully, the view closes, the buff is extended through
 * AdBuffManager, and the gem reward is credited after a short delay. Both switch statements accept
 * the same set of enum values and throw for any other value, so a new CDTimerType member must be
 * added to both.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using DG.Tweening;
using DORLABEX.View;
using I2.Loc;
using FishIdle;
using DORLABEX.Math;
using DORLABEX.EventDispacher;
using DORLABEX.Advertisement;
using DORLABEX.Util;
using DL.UnityExtensions;

namespace DORLABEX.UI
{
    public partial class UICommonBuff_V : ViewScriptBase
    {
        /// <summary>
        /// Key under which the caller must store the CDTimerType in the open arguments.
        /// ViewWillOpen reads it with _argOpen.Get.
        /// </summary>
        public const string argKey = "cdtype";
        private const string TAG = "UICommonBuff_V";
        private CDTimerType _cdTimerType;
        private SysBox _sysBox;
        private PlayerData _playerData;
        private AdBuffManager _adBuffManager;
        /// <summary>
        /// Keeps 5 unless RefreshUI assigns a table value, which happens only for AD_FC, AD_WS and
        /// AD_Freighter.
        /// </summary>
        int gemNum = 5;
        private UILayOutFixTool fixTool;

        private GeneralInfo _generalInfo;
        
        /// <summary>
        /// Fetches all dependencies here rather than in ViewDidLoad, so they are re-read on every
        /// open. RefreshUI depends on _generalInfo, _adBuffManager and _cdTimerType being set
        /// first.
        /// </summary>
        public override void ViewWillOpen()
        {
            fixTool = GetComponent<UILayOutFixTool>();
            


            _sysBox = DataManager.Instance._sysBox;
            // Index 0 is the only GeneralTable row read; it supplies the per-type gem rewards.
            _generalInfo = DataManager.Instance.GetTable<GeneralTable>().GetInfoByIndex(0);//获取通用表
            _playerData = _sysBox.playerData;
            _adBuffManager = _sysBox.adBuffManager;
            _cdTimerType = _argOpen.Get<CDTimerType>(argKey);
            
            switch (_cdTimerType)
            {
                
                case CDTimerType.AD_FC:
                    refGet.videoName = "加速_加工厂生产加速";
                    break;
                case CDTimerType.AD_WS:
                    refGet.videoName = "加速_工坊生产加速";
                    break;
                case CDTimerType.AD_Freighter:
                    refGet.videoName = "加速_运输船运行加速";
                    break;
                // These types get no video name.
                case CDTimerType.NONE:
                case CDTimerType.AD_EXP:
                case CDTimerType.AD_FISH_CD:
                case CDTimerType.FR_ATK:
                case CDTimerType.FR_RANGE:
                case CDTimerType.FR_MoveSPEED:
                    break;
                default:
                    throw new System.ArgumentOutOfRangeException();
            }
            
            
            RefreshUI();
        }


        

        /// <summary>
        /// SyncAdBuff runs after RefreshUI has already read GetBuff in ViewWillOpen, so the
        /// displayed time comes from the state before this sync.
        /// </summary>
        public override void ViewDidOpen()
        {
            refGet.onRewardVideoClosed.Add(OnVideoClosed);
            
            _adBuffManager.SyncAdBuff(_cdTimerType);
            
        }
        
        public override void ViewWillClose()
        {
            refGet.onRewardVideoClosed.Remove(OnVideoClosed);
            
        }
        /// <summary>
        /// Acts only when flag is true. Any other outcome leaves the view open and grants nothing.
        /// </summary>
        private void OnVideoClosed(bool flag, ArgShowAd argShowAd, ArgLoadAd argLoadAd)
        {

            if (flag)
            {
                Close(null, false);

                // The buff is added for the type this view was opened with, and the same type is
                // used for the sync and the display.
                _adBuffManager.AddBuff(_cdTimerType, 300f);

                DataManager.Instance._sysBox.flyIconMgr.AwardFlyFunc(AwardType.Gem, transform,
                    10, true);

                // The lambda reads the gemNum field when the 2-second DOTween delay ends, not when
                // the call is scheduled.
                DOVirtual.DelayedCall(2f, () =>
                            {
                                DataManager.Instance.playerData.Gem.Add(gemNum);
                            }
                        );
            }
        }

        /// <summary>
        /// Factory output is shown for every type, as the single-produce amount and its double. For
        /// example, 100 becomes "100", then the sprite tag, then "200". Only the image matching the
        /// current type is active; all three are hidden for the other types.
        /// </summary>
        private void RefreshUI()
        {
            HugeNum gold = DataManager.Instance._sysBox.totalCsvTablesSo.GetTable<FactoryTable>().GetOnceProduce();
            refFcInfo.text = gold.ToString() + "<sprite name=\"1f60d\">" + (gold * 2);
            
            refFactory.SetActive(_cdTimerType == CDTimerType.AD_FC );
            refWorkShop.SetActive(_cdTimerType == CDTimerType.AD_WS );
            refFreighter.SetActive(_cdTimerType == CDTimerType.AD_Freighter );
            
            string des = "";
            // Types not listed here throw, matching ViewWillOpen.
            switch (_cdTimerType)
            {
                case CDTimerType.AD_FC:
                    gemNum = _generalInfo.fishAdGem;
                    refGemNum.text = string.Format("+{0}", gemNum);
                    des = @"D_buff_title_2";
                    break;
                case CDTimerType.AD_WS:
                    des = @"D_buff_title_3";
                    gemNum = _generalInfo.rainAdGem;
                    refGemNum.text = string.Format("+{0}", gemNum);
                    break;
                case CDTimerType.AD_Freighter:
                    des = @"D_buff_title_1";
                    gemNum = _generalInfo.boatAdGem;
                    refGemNum.text = string.Format("+{0}", gemNum);
                    break;
                case CDTimerType.NONE:
                case CDTimerType.AD_EXP:
                case CDTimerType.AD_FISH_CD:
                case CDTimerType.FR_ATK:
                case CDTimerType.FR_RANGE:
                case CDTimerType.FR_MoveSPEED:
                    break;
                default:
                    throw new System.ArgumentOutOfRangeException();
            }
            // For types without a case above, des keeps its initial value.
            refText_Title.SetKey(des);
            float cd = _adBuffManager.GetBuff(_cdTimerType);
            refTime.SetTime(cd);
            // Runs last, after all text and visibility changes, so the layout fits the final
            // content.
            fixTool.RefreshLayout();

        }

    }
}
