/*
 * One entry in the skin list. It shows the skin's picture, its name, its property bonuses, and one
 * of four buttons: equipped, locked with its unlock count, buy with a gem cost, or equip. Buy and
 * equip clicks emit the loading event and then run the matching skin command. Button refreshes are
 * tied to the skin-state, equipped-id and gem signals. Init must set skinId before Start, since
 * Start reads it.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using DORLABEX.EventDispacher;
using DORLABEX.UI;
using DORLABEX.Util;
using UnityEngine;
using UnityEngine.UI;

namespace FishIdle
{
    public class UISkinItem : SysBase
    {
        /// <summary>
        /// Stays -1 until Init sets it; Start's range check then skips the picture and name.
        /// </summary>
        public int skinId = -1;
        /// <summary>
        /// Only range, speed and attack are mapped, so a bonus of any other type has no panel and
        /// is not shown.
        /// </summary>
        Dictionary<ProPType, TextPanel> textPanelDic = new Dictionary<ProPType, TextPanel>();
        public TextPanel attackSpeed;
        public TextPanel atkRange;
        public TextPanel moveSpeedTextPanel;
        public TextPanel atkTextPanel;
        public GameObject btn_unLock;
        public UIButtonProxy btn_Buy;
        public UIButtonProxy btn_Eauipment;
        public GameObject btn_Equipmented;
        /// <summary>
        /// Built in Start, or on demand in RefreshBtn if a refresh comes first.
        /// </summary>
        List<GameObject> btns;
        public SkinTable table;
        public Image skin;
        public I2Label skinName;

        public void Init(int id)
        {
            skinId = id;
        }

        protected override void Awake()
        {
            base.Awake();
            table = totalCsvTablesSo.GetTable<SkinTable>();
        }

        protected override void AddEvent()
        {
            playerData.SkinStates.OnValueChangedTrigger.Add(OnRefresh, 1000);
            playerData.CurSkinID.OnValueChangedTrigger.Add(OnRefresh, 1000);
            playerData.Gem.OnValueChangedTrigger.Add(OnRefresh, 1000);
            
            btn_Buy.onClick.Add(OnClickBuy, 1000);
            
            btn_Eauipment.onClick.Add(OnEquipClick, 1000);
        }
        
        protected override void RemoveEvent()
        {
            playerData.SkinStates.OnValueChangedTrigger.Remove(OnRefresh);
            playerData.CurSkinID.OnValueChangedTrigger.Remove(OnRefresh);
            playerData.Gem.OnValueChangedTrigger.Remove(OnRefresh);
            
            btn_Buy.onClick.Remove(OnClickBuy);
            
            btn_Eauipment.onClick.Remove(OnEquipClick);
        }

        /// <summary>
        /// Takes an int id from the signal and rebuilds the buttons only when that id is this
        /// item's skin.
        /// </summary>
        void OnRefresh(int arg)
        {
            if (arg == skinId)
            {
                RefreshBtn();    
            }
        }

        void Start()
        {
            btns = new List<GameObject>()
            {
                btn_unLock,
                btn_Buy.gameObject,
                btn_Eauipment.gameObject,
                btn_Equipmented,
            };
           
            int tableLen = table.GetInfoLen();
            // The picture and name are set only when skinId lies in the range 1 to the table
            // length.
            if(skinId.IsInRange(1, tableLen))
            {
                var info = table.GetInfoByID(skinId);
                skin.sprite = info.Skin;
                skinName.SetKey(info.skinName);
            }
            
            // Init fills each panel's text reference here, even if that panel's own Awake has not
            // run.
            attackSpeed.Init();
            atkRange.Init();
            moveSpeedTextPanel.Init();
            atkTextPanel.Init();

            attackSpeed.gameObject.SetActive(false);
            
            // Filled here because RefreshBuff needs it; Dictionary.Add would throw if this ran
            // twice.
            textPanelDic.Add(ProPType.Range, atkRange);
            textPanelDic.Add(ProPType.Speed, moveSpeedTextPanel);
            textPanelDic.Add(ProPType.Attack, atkTextPanel);

                        
            RefreshBuff();
            RefreshBtn();
        }
        
        void OnRefresh()
        {
            RefreshBtn();
        }

        void OnClickBuy()
        {
            // The loading event is raised before the command runs. A purchase can still end with
            // no change when gems are short.
            GlobalEvent.ShowLoadingEvent.Emit();
            CMD_SKIN_BuyCommand command = new CMD_SKIN_BuyCommand(skinId);
            command.Execute();
        }

        void OnEquipClick()
        {
            GlobalEvent.ShowLoadingEvent.Emit();
            CMD_SKIN_SwitchCommand command = new CMD_SKIN_SwitchCommand(skinId);
            command.Execute();
        }

        /// <summary>
        /// 刷新增益，都需要刷新
        /// </summary>
        void RefreshBuff()
        {
            // Hides every mapped panel first, so only the types listed for this skin reappear.
            foreach (ProPType value in Enum.GetValues(typeof(ProPType)))
            {
                if (textPanelDic.TryGetValue(value, out TextPanel textPanel))
                {
                    textPanel.SetActive(false);
                }
            }

            // Uses GetInfoByLv for this lookup and shows no bonus when it returns null.
            SkinInfo info = table.GetInfoByLv(skinId);
            if (null != info)
            {
                SetProperty(info.propType_1, info.PropNum_1);
                SetProperty(info.propType_2, info.PropNum_2);
                SetProperty(info.propType_3, info.PropNum_3);
            }
        }
        
        void SetProperty(ProPType t, float value)
        {
            // Skips None and unmapped types. The value is a fraction shown as a percent: 0.25
            // becomes "25".
            if(t != ProPType.None && textPanelDic.TryGetValue(t, out TextPanel tp))
            {
                tp.SetActive(true);
                value *= 100;
                tp.textFormate(value.ToString("0"));
            }
        }

        void RefreshBtn()
        {
            SkinInfo info = table.GetInfoByID(skinId);
            if (null == btns)
            {
                btns = new List<GameObject>();
                btns.Add(btn_unLock.gameObject);
                btns.Add(btn_Buy.gameObject);
                btns.Add(btn_Eauipment.gameObject);
                btns.Add(btn_Equipmented.gameObject);
            }
            
            // Hides all four buttons, then at most one is shown below.
            SetActive(btns, false);

            // The equipped check comes first, so the current skin shows the equipped button
            // whatever its state.
            if (playerData.CurSkinID.value == skinId)
            {
                btn_Equipmented.gameObject.SetActive(true);
                return;
            }
            
            SkinState state = MBSingleton<DataManager>.Instance.GetBooatState(skinId);
            switch (state)
            {
                case SkinState._1_Lock:
                    btn_unLock.gameObject.SetActive(true);
                    btn_unLock.GetComponentInChildren<I2FormatText>(true).TextFormate(info.unlockNum.ToString());
                    break;
                case SkinState._2_NotOwn:
                    btn_Buy.gameObject.SetActive(true);
                    // The label is a TextMeshPro sprite tag followed by x and the cost, so a cost
                    // of 50 ends in x50.
                    btn_Buy.gameObject.GetComponentInChildren<TMPro.TextMeshProUGUI>(true).text = $"<sprite name=\"1f60b\">x{info.cost}";
                    // With too few gems, both the proxy component and the underlying button are
                    // disabled; an exact match is enough to buy.
                    bool active = playerData.Gem.value >= info.cost;
                    btn_Buy.enabled = active;
                    btn_Buy.button.interactable = active;
                    Debug.Log($"boatId {skinId}  active {active}");
                    break;
                case SkinState._3_Own:
                    btn_Eauipment.gameObject.SetActive(true);
                    break;
                case SkinState._0_None:
                    break;
                default:
                    // Any state outside the listed cases throws.
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
