/*
 * Shows a button that opens the fish pond panel only while the pond table reports full experience
 * and the pond is not at max level. The check runs once at Start and again on every change of the
 * player's current experience.
 */
using DORLABEX.EventDispacher;
using DORLABEX.UI;
using DORLABEX.Util;
using UnityEngine;
using UnityEngine.UI;

namespace FishIdle
{
    public class FishPondUpgradeBtn : SysBase
    {
        [SerializeField] private Button btn;

        private bool isInited;
        public bool IsInited
        {
            get { return isInited; }
        }

        protected override void Awake()
        {
            base.Awake();
            btn = transform.GetComponent<Button>();
        }

        private void Start()
        {
            isInited = true;
            // Start does the first check. Later checks come from the experience listener
            // registered in AddEvent, which RemoveEvent undoes.
            Refresh();
        }

        protected override void AddEvent()
        {
            base.AddEvent();
            playerData.CurrentExp.OnValueChangedTrigger.Add(OnExpChange, 1000, false);
            btn.onClick.AddListener(OnBtnClick);
        }

        protected override void RemoveEvent()
        {
            base.RemoveEvent();
            playerData.CurrentExp.OnValueChangedTrigger.Remove(OnExpChange);
            btn.onClick.RemoveListener(OnBtnClick);
        }

        private void OnExpChange()
        {
            Refresh();
        }

        private void Refresh()
        {
            FishPondTable table = totalCsvTablesSo.GetTable<FishPondTable>();
            // Only full experience below max level shows the button. Max level or unfilled
            // experience hides it.
            if (table.ExpIsFull())
            {
                if (table.IsMaxLv())
                {
                    this.SetActive(false);
                }
                else
                {
                    this.SetActive(true);
                }
            }
            else
            {
                this.SetActive(false);
            }
        }

        private void OnBtnClick()
        {
            MainScene.OpenPanel<UIFishPond_V>();
        }
    }
}
