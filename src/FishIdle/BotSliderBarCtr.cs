/*
 * Shows the bot's fish material against the factory's current UAV limit on a 3D progress bar,
 * refreshing when the factory level or that material changes. It also keeps a ParentConstraint on
 * the bar's last visible segment, and that constrained transform is where the bot's flying-fish
 * effect is emitted.
 */
using System.Collections.Generic;
using DORLABEX.EventDispacher;
using DORLABEX.Math;
using DL.View;
using UnityEngine;
using UnityEngine.Animations;

namespace FishIdle {
  public class BotSliderBarCtr : SysBase {
    public  ProgressBar3D         bar;
    public  ParentConstraint endPos;
    private FactoryTable    fcTable;

    protected override void Awake() {
    base.Awake();
    if (null == bar) {
    bar = GetComponentInChildren<ProgressBar3D>();
    }
    fcTable = GetCSVTable<FactoryTable>();
    }

    protected override void AddEvent() {
    base.AddEvent();
    playerData.FactoryLv.OnValueChangedTrigger.Add(RefreshSlider);
    playerData.FC_Bot_FishMaterial.OnValueChangedTrigger.Add(RefreshSlider);
    GlobalEvent.BotFlyFish.Add(BotFlyFish);
    }

    protected override void RemoveEvent() {
    base.RemoveEvent();
    playerData.FactoryLv.OnValueChangedTrigger.Remove(RefreshSlider);
    playerData.FC_Bot_FishMaterial.OnValueChangedTrigger.Remove(RefreshSlider);
    GlobalEvent.BotFlyFish.Remove(BotFlyFish);
    }

    void Start() {
    RefreshSlider();
    }

    void BotFlyFish() {
    // The last argument is 2 while the AD_FC buff is active, otherwise 1.
    GlobalEvent.TriggerFactoryFlyFish.Emit(endPos.transform, 3, new Vector3(1f, 1.2f, 0f),
                                     adBuffManager.GetBuff(CDTimerType.AD_FC) > 0 ? 2 : 1);
    }

    void RefreshSlider() {
    HugeNum maxValue = fcTable.GetUAV_Cur();
    bar.maxValue = maxValue;
    HugeNum v = playerData.FC_Bot_FishMaterial.value;
    bar.value = v;
    bar.RefreshBarByHugeNum();
    RefreshEndPos();
    }

    public void RefreshEndPos() {
    List<GameObject> gos = bar.barGos;
    // Replaces the source at index 0 with the last active bar segment, falling back to the first
    // segment when none is active.
    endPos.RemoveSource(0);
    Transform tar = gos[0].transform;
    for (int l = 0; l < gos.Count; l++) {
    GameObject go = gos[l];
    if (go.activeSelf) {
    tar = go.transform;
    }
    }

    endPos.AddSource(new ConstraintSource() { sourceTransform = tar, weight = 1 });
    }
    }
}
