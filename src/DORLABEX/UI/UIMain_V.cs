/*
 * Drives the main HUD: fish stock over warehouse capacity, gold, gems, fish pond level, and an
 * experience bar with a moving handle. ViewDidLoad draws every value once, publishes the icon
 * transforms in static fields and records base scales in the shared panel config. ViewDidOpen
 * subscribes each display to its player data value, and ViewDidClose removes those subscriptions.
 * Most value changes pulse an icon and its number with a scale tween that returns to the recorded
 * scales. An experience event spawns a pooled effect that flies from a world position to the bar
 * handle.
 */
using System;
using System.Collections.Generic;
using AudioChoice;
using DG.Tweening;
using DORLABEX;
using DORLABEX.Advertisement;
using DORLABEX.Cache;
using DL.Cache;
using DORLABEX.EventDispacher;
using DORLABEX.Math;
using DORLABEX.Signal;
using DORLABEX.Singleton;
using DORLABEX.Util;
using DORLABEX.View;
using Sirenix.Utilities;
using FishIdle;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static DORLABEX.UnityExtensions.UnityEngineExtensions;
using DLPanelConf = FishIdle.PanelConf;

#pragma warning disable CS0108
#pragma warning disable CS0109

namespace DORLABEX.UI
{
    [DisallowMultipleComponent]
    public class UIMain_V : ViewScriptBase
    {
        /// <summary>
        /// Serialized scene references, each exposed read-only through the matching public ref
        /// property below.
        /// </summary>
        [SerializeField] protected TextMeshProUGUI _refCurrentLv;
        [SerializeField] protected Image _refFill;
        [SerializeField] protected Image _refFishHeadIcon;
        [SerializeField] protected TextMeshProUGUI _refFishHeadNum;
        [SerializeField] protected RectTransform _refFishHeadPanel;
        [SerializeField] protected Image _refGoldIcon;
        [SerializeField] protected TextMeshProUGUI _refGoldNum;
        [SerializeField] protected RectTransform _refHandle;
        [SerializeField] protected Image _refImageIcon;
        [SerializeField] protected Image _refPearlIcon;
        [SerializeField] protected TextMeshProUGUI _refPearNum;
        [SerializeField] protected UIButtonProxy _refSetIcon;
        [SerializeField] protected TextMeshProUGUI _refSpeedNum;

        public TextMeshProUGUI refCurrentLv => _refCurrentLv;

        public Image refFill => _refFill;

        public Image refFishHeadIcon => _refFishHeadIcon;

        public TextMeshProUGUI refFishHeadNum => _refFishHeadNum;

        public RectTransform refFishHeadPanel => _refFishHeadPanel;

        public Image refGoldIcon => _refGoldIcon;

        public TextMeshProUGUI refGoldNum => _refGoldNum;

        public RectTransform refHandle => _refHandle;

        public Image refImageIcon => _refImageIcon;

        public Image refPearlIcon => _refPearlIcon;

        public TextMeshProUGUI refPearNum => _refPearNum;

        public UIButtonProxy refSetIcon => _refSetIcon;

        public TextMeshProUGUI refSpeedNum => _refSpeedNum;

        private SysBox sysBox;
        private DLPanelConf.UIMainConf panelConf;

        /// <summary>
        /// Static handles to the HUD icons, assigned in ViewDidLoad; they point at this view's
        /// transforms until assigned again.
        /// </summary>
        public static Transform GoldIconTrans;
        public static Transform PearIconTrans;
        public static Transform FishIconTrans;

        /// <summary>
        /// Loaded on the first experience effect and reused for later ones.
        /// </summary>
        private GameObject effectExpPrefab;
        /// <summary>
        /// Scratch vectors reused across calls; each use overwrites them first.
        /// </summary>
        private Vector3 uiPos = Vector3.zero;
        private Vector2 anchorPos = Vector2.zero;
        public override void ViewDidLoad()
        {
            // A SysBox is created here only when none is set yet.
            if (sysBox == null) sysBox = new SysBox();
            
            // Must be set before RefreshAll, because the refresh methods read tween settings from
            // it.
            panelConf = DataManager.Instance.panelConf.m_UIMainConfig;
            
            // Draws every display once; the fish counter is drawn with its pulse turned off.
            RefreshAll();

            GoldIconTrans = refGoldIcon.transform;
            PearIconTrans = refPearlIcon.transform;
            FishIconTrans = refFishHeadIcon.transform;
            
            // Base scales that every pulse returns to; the gold and gem pulses reuse these same
            // fish values.
            panelConf.originFishIconScale = refFishHeadIcon.transform.localScale;
            panelConf.originFishCountScale = refFishHeadNum.transform.localScale;

            // Inactive children are searched too; the button is switched on only when it is both
            // uninitialised and inactive.
            var fishPondUpgradeBtn = transform.GetComponentInChildren<FishPondUpgradeBtn>(true);
            if(!fishPondUpgradeBtn.IsInited && !fishPondUpgradeBtn.gameObject.activeSelf)
                fishPondUpgradeBtn.gameObject.SetActive(true);
        }
        
        public override void ViewDidOpen()
        {
            // Fish stock and weapon level both trigger an animated fish refresh, since the
            // capacity shown comes from the boat weapon table.
            sysBox.playerData.Boat_Fish.OnValueChangedTrigger.Add(RefreshFish);
            sysBox.playerData.BoatWeaponLevel.OnValueChangedTrigger.Add(RefreshFish);
            // These events pass the new value, which the handlers display directly.
            sysBox.playerData.goldCount.OnValueChanged.Add(RefreshGold);
            sysBox.playerData.Gem.OnValueChanged.Add(RefreshPearl);
            sysBox.playerData.fishPondLevel.OnValueChanged.Add(RefreshPondLv);
            sysBox.playerData.CurrentExp.OnValueChanged.Add(RefreshExp);
            refSetIcon.button.onClick.AddListener(OnSetBtnClick);
            GlobalEvent.onCreateEffecExp.Add(OnCreateEffectExp);
        }

        /// <summary>
        /// Mirrors ViewDidOpen one for one, so reopening does not register handlers twice.
        /// </summary>
        public override void ViewDidClose()
        {
            sysBox.playerData.Boat_Fish.OnValueChangedTrigger.Remove(RefreshFish);
            sysBox.playerData.BoatWeaponLevel.OnValueChangedTrigger.Remove(RefreshFish);
            sysBox.playerData.goldCount.OnValueChanged.Remove(RefreshGold);
            sysBox.playerData.Gem.OnValueChanged.Remove(RefreshPearl);
            sysBox.playerData.fishPondLevel.OnValueChanged.Remove(RefreshPondLv);
            sysBox.playerData.CurrentExp.OnValueChanged.Remove(RefreshExp);
            refSetIcon.button.onClick.RemoveListener(OnSetBtnClick);
            
            GlobalEvent.onCreateEffecExp.Remove(OnCreateEffectExp);
        }

        private void RefreshAll()
        {
            RefreshFish(false);
            RefreshGold(sysBox.playerData.goldCount.value);
            RefreshPearl(sysBox.playerData.Gem.value);
            RefreshPondLv(sysBox.playerData.fishPondLevel.value);
            RefreshExp(sysBox.playerData.CurrentExp.value);
        }
        private void RefreshFish()
        {
            RefreshFish(true);
        }
        /// <summary>
        /// Shows stock as amount/max, for example 40/100. With playAnim, the icon and number scale
        /// to GetTweenScale over fishIconTweenDuration. When the icon tween completes, both scale
        /// back to their recorded base scales over the same duration.
        /// </summary>
        private void RefreshFish(bool playAnim)
        {
            HugeNum amount = sysBox.playerData.Boat_Fish.value;
            var boatWeapon = DataManager.Instance.GetTable<BoatWeaponTable>();
            HugeNum max = boatWeapon.GetCurMaxWareHouse();
            refFishHeadNum.text = amount + "/" + max;

            if (!playAnim) return;
            
            refFishHeadNum.transform.DOScale(panelConf.GetTweenScale(), panelConf.fishIconTweenDuration);
            refFishHeadIcon.transform.DOScale(panelConf.GetTweenScale(), panelConf.fishIconTweenDuration).onComplete
                = () =>
                {
                    refFishHeadIcon.transform.DOScale(panelConf.originFishIconScale,panelConf.fishIconTweenDuration);
                    refFishHeadNum.transform.DOScale(panelConf.originFishCountScale,panelConf.fishIconTweenDuration);
                };
        }

        /// <summary>
        /// Same pulse as RefreshFish, run on every gold change, returning to the fish base scales.
        /// </summary>
        private void RefreshGold(HugeNum value)
        {
            refGoldNum.text = value.ToString();

            refGoldNum.transform.DOScale(panelConf.GetTweenScale(), panelConf.fishIconTweenDuration);
            refGoldIcon.transform.DOScale(panelConf.GetTweenScale(), panelConf.fishIconTweenDuration).onComplete
                = () =>
                {
                    refGoldIcon.transform.DOScale(panelConf.originFishIconScale,panelConf.fishIconTweenDuration);
                    refGoldNum.transform.DOScale(panelConf.originFishCountScale,panelConf.fishIconTweenDuration);
                };
        }

        /// <summary>
        /// Gems are a plain int, unlike gold's HugeNum; the pulse is the same as for gold.
        /// </summary>
        private void RefreshPearl(int value)
        {
            refPearNum.text = value.ToString();

            refPearNum.transform.DOScale(panelConf.GetTweenScale(), panelConf.fishIconTweenDuration);
            refPearlIcon.transform.DOScale(panelConf.GetTweenScale(), panelConf.fishIconTweenDuration).onComplete
                = () =>
                {
                    refPearlIcon.transform.DOScale(panelConf.originFishIconScale, panelConf.fishIconTweenDuration);
                    refPearNum.transform.DOScale(panelConf.originFishCountScale, panelConf.fishIconTweenDuration);
                };
        }

        /// <summary>
        /// The lv argument is not used; the level is read from player data again.
        /// </summary>
        private void RefreshPondLv(int lv)
        {
            refCurrentLv.text = "LV." + sysBox.playerData.fishPondLevel.value.ToString();
        }
        
        /// <summary>
        /// ExpFill gives a fraction used both as the bar fill and as the handle's horizontal
        /// anchor. The label rounds up, so 0.423 shows 43%.
        /// </summary>
        private void RefreshExp(int amount=0)
        {
            var fishPond = sysBox.totalCsvTablesSo.GetTable<FishIdle.FishPondTable>();
            var anchorX = refFill.fillAmount = fishPond.ExpFill();

            // Anchors are structs, so each one is copied, changed and assigned back; min and max
            // get the same x, which pins the handle to that point.
            anchorPos = refHandle.anchorMin;
            anchorPos.x = anchorX;
            refHandle.anchorMin = anchorPos;
            
            anchorPos = refHandle.anchorMax;
            anchorPos.x = anchorX;
            refHandle.anchorMax = anchorPos;
            
            refSpeedNum.text = $"{UnityEngine.Mathf.CeilToInt(100*anchorX)}%";
        }

        private void OnSetBtnClick()
        {
            MainScene.OpenPanel<UISet_V>();
        }

        private GameObject GetAdBtnTimeText(Transform trf)
        {
            Transform tr = trf.Find("Image/Image/Time");
            if (tr) return tr?.gameObject;
            else return null;
        }
        
        /// <summary>
        /// Loads the prefab once and takes an effect from the pool, parented to this view. The
        /// world position is converted into this panel's UI space as the start point, and onFinish
        /// goes to Initialize. The flight target is the bar handle, expressed in this view's local
        /// space.
        /// </summary>
        private void OnCreateEffectExp(Vector3 position, Action onFinish)
        {
            if (effectExpPrefab == null)
                effectExpPrefab = CachedResources.Load<GameObject>("Prefabs/CartoonFireTorchGreen_Exp");
            
            uiPos.z = 0;
            var effect = MonoPool.Allocate<EffectExp>(effectExpPrefab,transform);
            uiPos = (Vector3)DLUtils.ConvertWorldPosToUICameraPos(position, (RectTransform)transform);
            effect.Initialize(uiPos, onFinish);
            
            uiPos = transform.InverseTransformPoint(refHandle.position);
            effect.FlyToUI(uiPos);
        }
    }
}
