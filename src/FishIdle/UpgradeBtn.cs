/*
 * Upgrade, unlock or advance button that shows a cost and switches its label, localization key and
 * clickability depending on whether the player's gold covers that cost. Each SetState entry point
 * caches the cost and the intended state, applies either that state or ShortGold at once, and
 * checks again 0.1 s later. While enabled, the button listens to gold changes and re-runs the
 * check for a cached Advance or Upgrade state. A cached Unlock state is not re-checked on gold
 * changes.
 */
using DG.Tweening; 
using DL;
using EventDispacher = DORLABEX.EventDispacher;
using DORLABEX.Math;
using DORLABEX.UI;
using DORLABEX.Util;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using System;

namespace FishIdle
{
    [RequireComponent(typeof(Button))]
    public class UpgradeBtn : MonoBehaviour
    {
        public Button btn;
        /// <summary>
        /// Fetches the Button lazily on first use when the serialized reference is empty.
        /// RequireComponent keeps one on the object.
        /// </summary>
        private Button Btn
        {
            get
            {
                if(null == btn)
                {
                    btn = GetComponent< Button >();
                }
                return btn;
            }
        }
        public UIButtonProxy uiBtn;

        public UIButtonProxy UIBtn
        {
            get
            {
                if(null == uiBtn)
                {
                    uiBtn = GetComponent< UIButtonProxy >();
                }

                return uiBtn;
            }
        }

        public TextMeshProUGUI costLabel;
        public TextMeshProUGUI BtnLabel;

        private HugeNum tempCost;                               //缓存升级花费
        private UIBtnLabelState tempState;                      //缓存按钮状态

        private void OnEnable()
        {
            // Gold changes are tracked only while the object is enabled. A state set while
            // disabled is re-evaluated only by the SetState calls themselves or by a gold change
            // after re-enabling.
            DataManager.Instance.playerData.goldCount.OnValueChangedTrigger.Add(new EventDispacher.SignalHandler(OnGoldChanged), 1000);
        }

        private void OnDisable()
        {
            // Any exception raised while unsubscribing is swallowed, so disabling the button does
            // not throw from here.
            try
            {
                DataManager.Instance.playerData.goldCount.OnValueChangedTrigger.Remove(new EventDispacher.SignalHandler(OnGoldChanged));
            }
            catch (Exception)
            {

            }

        }

        public I2Label btnI2Label
        {
            get
            {
                // Fetched from BtnLabel on every access, so BtnLabel must carry an I2Label.
                return BtnLabel.GetComponent<I2Label>();
            }
        }

        private void SetEnable(bool a)
        {
            UIBtn.enabled = a;
            Btn.interactable  = a;
        }

        /// <summary>
        /// Sets both a literal label and a localization key for each state. Unlock, Upgrade and
        /// Advance enable the button, while ShortGold and Max disable it. Max clears the key before
        /// setting its text. Normal leaves everything unchanged, and undefined values throw.
        /// </summary>
        public void SetState(UIBtnLabelState state)
        {
            switch (state)
            {
                case UIBtnLabelState.Unlock:
                    SetEnable( true );
                    btnI2Label.SetLable("解锁");
                    btnI2Label.SetKey("D_main_button_2");                    
                    break;
                case UIBtnLabelState.Upgrade:
                    SetEnable( true );
                    btnI2Label.SetLable("升级");
                    btnI2Label.SetKey("D_button_1");
                    break;
                case UIBtnLabelState.Advance:
                    SetEnable( true );
                    btnI2Label.SetLable("进阶");
                    btnI2Label.SetKey("D_button_2");
                    break;
                case UIBtnLabelState.ShortGold:
                    SetEnable( false );
                    btnI2Label.SetLable("金币不足");
                    btnI2Label.SetKey("D_button_4");
                    break;
                case UIBtnLabelState.Max:
                    SetEnable( false );
                    btnI2Label.SetKey("");
                    btnI2Label.SetLable("MAX");
                    break;
                case UIBtnLabelState.Normal:
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(state), state, null);
            }
        }

        /// <summary>
        /// The label is the TMP sprite tag followed by x and the cost. The state is chosen now from
        /// the current gold and again after 0.1 s from the gold at that moment. For example, with
        /// cost 100 and 80 gold the button shows ShortGold; if gold reaches 120 within the delay,
        /// it switches to Upgrade.
        /// </summary>
        public void SetStateUpgrade(HugeNum cost) 
        {
            tempCost = cost;                                                         //缓存花费

            costLabel.text = "<sprite name=\"Smiling face with smiling eyes\">x" + cost.ToString();       //设置花费
            tempState = UIBtnLabelState.Upgrade;                                     //缓存按钮状态
            if (MathUtil.BiggerOrEqu(DataManager.Instance.playerData.goldCount.value, cost))
            {
                SetState(UIBtnLabelState.Upgrade);                                    //升级状态
            }
            else
            {
                SetState(UIBtnLabelState.ShortGold);                                  //金币不足
            }
            DOVirtual.DelayedCall(0.1f, delegate
            {
                if (MathUtil.BiggerOrEqu(DataManager.Instance.playerData.goldCount.value, cost))
                {
                    SetState(UIBtnLabelState.Upgrade);                                    //升级状态
                }
                else
                {
                    SetState(UIBtnLabelState.ShortGold);                                  //金币不足
                }
            });
        }

        /// <summary>
        /// Same flow as SetStateUpgrade, with Unlock as the affordable state. Later gold changes do
        /// not call this again, so after the delayed check the state changes only through another
        /// explicit call.
        /// </summary>
        public void SetStateUnlock(HugeNum cost) 
        {       
            tempCost = cost;                                                         //缓存花费
            costLabel.text = "<sprite name=\"Smiling face with smiling eyes\">x" + cost.ToString();       //设置花费
            tempState = UIBtnLabelState.Unlock;                                      //缓存按钮状态
            if (MathUtil.BiggerOrEqu(DataManager.Instance.playerData.goldCount.value, cost))
            {
                SetState(UIBtnLabelState.Unlock);                                    //解锁状态
            }
            else
            {
                SetState(UIBtnLabelState.ShortGold);                                  //金币不足
            }
            DOVirtual.DelayedCall(0.1f, delegate
            {
                if (MathUtil.BiggerOrEqu(DataManager.Instance.playerData.goldCount.value, cost))
                {
                    SetState(UIBtnLabelState.Unlock);                                    //解锁状态
                }
                else
                {
                    SetState(UIBtnLabelState.ShortGold);                                  //金币不足
                }
            });
        }

        public void SetStateAdvance(HugeNum cost)
        {
            tempCost = cost;                                                         //缓存花费
            costLabel.text = "<sprite name=\"Smiling face with smiling eyes\">x" + cost.ToString();       //设置花费
            tempState = UIBtnLabelState.Advance;                                      //缓存按钮状态
            if (MathUtil.BiggerOrEqu(DataManager.Instance.playerData.goldCount.value, cost))
            {
                SetState(UIBtnLabelState.Advance);                                    //进阶状态
            }
            else
            {
                SetState(UIBtnLabelState.ShortGold);                                  //金币不足
            }
            DOVirtual.DelayedCall(0.1f, delegate
            {
                if (MathUtil.BiggerOrEqu(DataManager.Instance.playerData.goldCount.value, cost))
                {
                    SetState(UIBtnLabelState.Advance);                                    //进阶状态
                }
                else
                {
                    SetState(UIBtnLabelState.ShortGold);                                  //金币不足
                }
            });
        }

        public void SetStateMax() 
        {
            SetState(UIBtnLabelState.Max);
        }

        /// <summary>
        /// Advance is checked first and returns early, so only one re-check runs. Each re-check
        /// also schedules its own delayed check 0.1 s later.
        /// </summary>
        private void OnGoldChanged()
        {
            if (tempState == UIBtnLabelState.Advance)
            {
                SetStateAdvance(tempCost);                                                   //检查升级进阶按钮状态
                return;
            }
            if (tempState == UIBtnLabelState.Upgrade)
            {
                SetStateUpgrade(tempCost);                                                   //检查升级进阶按钮状态
            }
        }
    }
}
