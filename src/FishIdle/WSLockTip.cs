/*
 * Unlock button shown for a locked workshop. It keeps the button's enabled state in step with
 * whether the gold count covers the table's unlock cost, refreshing when gold changes and when
 * enabled. A click runs the unlock command for wsid and opens the workshop UI if the state has
 * moved above Lock.
 */
using DG.Tweening;
using DORLABEX.UI;
using DORLABEX.Util;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace FishIdle
{
    public class WSLockTip:SysBase
    {
        [Range(1,3)]
        public int wsid = 1;

        private UpgradeBtn btn;

        protected override void Awake()
        {
            base.Awake();
            // The button is taken from the children in Awake, so OnEnable and Refresh depend on
            // one being present.
            btn             = GetComponentInChildren<UpgradeBtn>();
            playerData.goldCount.OnValueChangedTrigger.Add(OnGoldChanged);
        }

        private void OnEnable()
        {
            btn.btn.onClick.AddListener(OnClick);
            RefreshBtn();
        }

        private void Start()
        {
        }
        

        protected override void OnDestroy()
        {
            base.OnDestroy();
            btn.btn.onClick.RemoveListener(OnClick);
            playerData.goldCount.OnValueChangedTrigger.Remove(OnGoldChanged);
        }

        void OnClick()
        {
            new CMD_WS_Ulock(wsid).Execute();
            // The state is checked again after the command, so the workshop UI opens only when the
            // state now compares above Lock.
            if (playerData.WS_States.Get(wsid) > WSState.Lock)
            {
                MainScene.OpenUI<UIWorkShop_V , int>("ws_id" , wsid);
            }
        }

        void RefreshBtn()
        {
            Refresh();
            // Refreshes now and again 0.1 seconds later through DOTween, so the label and enabled
            // state are recomputed a second time shortly after.
            DOVirtual.DelayedCall(0.1f , Refresh);
        }

        void Refresh()
        {
            var cost = MBSingleton<DataManager>.Instance.GetTable<WorkShopTable>().GetUnlockCost(wsid);
            // The label text is the same in both branches. Only the button's interactable flag and
            // the UIBtn component's enabled flag follow the gold check.
            if(playerData.goldCount.value.BiggerOrEqu(cost))
            {
                btn.btn.interactable = true;
                btn.UIBtn.enabled = true;
                btn.costLabel.text = $"<sprite name=\"Smiling face with smiling eyes\">x"+cost;
            }
            else
            {
                btn.btn.interactable = false;
                btn.UIBtn.enabled    = false;
                btn.costLabel.text   =$"<sprite name=\"Smiling face with smiling eyes\">x"+cost;
            }
        }

        void OnGoldChanged()
        {
            RefreshBtn();
        }
        
    }
}
