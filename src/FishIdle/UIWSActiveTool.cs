/*
 * Switches the workshop panel's sections and buttons to match a workshop state. Lock shows the
 * lock panel. Each unlocked state shows the unlock panel with exactly one of the upgrade, advance
 * or max info blocks. The grade, advance and max buttons are then shown to match the state.
 */
using System;
using DORLABEX.UI;
using UnityEngine;

namespace FishIdle
{
    public class UIWSActiveTool : MonoBase
    {
        public UIWorkShop_V ui;
        

        public void SetState(WSState state)
        {
            switch (state)
            {
                case WSState.None:
                case WSState.NoPlan:
                case WSState.Plan:
                    // These states return before any toggling, so panels and buttons keep whatever
                    // they showed before.
                    return;
                case WSState.Lock:
                    SetActive(ui.refPanel_Lock , true);
                    SetActive(ui.refPanel_Unlock , false);
                    // The grade button serves both unlocking and upgrading, and its label is set
                    // in the Lock and UnLock_Upgrade cases.
                    ui.refBT_Grade.btnI2Label.SetLable("解锁");
                    break;
                case WSState.UnLock_Upgrade:
                    SetActive(ui.refPanel_Lock , false);
                    SetActive(ui.refPanel_Unlock , true);
                    
                    SetActive(ui.refInfoUpgrade, true);
                    SetActive(ui.refInfoAdvance, false);
                    SetActive(ui.refInfoMax, false);
                    
                    ui.refBT_Grade.btnI2Label.SetLable("升级");
                    break;
                // The Advance and Max cases leave the grade label alone, since the grade button is
                // hidden for them below.
                case WSState.Unlock_Advance:
                    SetActive(ui.refPanel_Lock , false);
                    SetActive(ui.refPanel_Unlock , true);
                    SetActive(ui.refInfoUpgrade, false);
                    SetActive(ui.refInfoAdvance, true);
                    SetActive(ui.refInfoMax, false);
                    break;
                case WSState.Unlock_Max:
                    SetActive(ui.refPanel_Lock , false);
                    SetActive(ui.refPanel_Unlock , true);
                    SetActive(ui.refInfoUpgrade, false);
                    SetActive(ui.refInfoAdvance, false);
                    SetActive(ui.refInfoMax, true);
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(state) , state , null);
            }
            
            // Each of the three buttons is shown for just the states named here, so exactly one of
            // them is visible after a case that reaches this point.
            SetActive(ui.refBT_Grade,state == WSState.UnLock_Upgrade || state == WSState.Lock);
            SetActive(ui.refBT_Advance  , state == WSState.Unlock_Advance);
            SetActive(ui.refBT_Max  , state == WSState.Unlock_Max);
        }
    }
}
