/*
 * Drives the factory model's visuals from the factory's work state and stock. It turns the working
 * animation and fish effects on or off as the state changes. It plays a one-shot work animation
 * that sends the first bar's items jumping to the end of the second bar. It keeps the second bar
 * in step with the stored fish material against the level's cap, and spawns a spray effect at the
 * fish board on each pushed fish. The state comes from the FactoryWorkCtr found in Awake, so one
 * must exist in the scene.
 */
using System.Collections.Generic;
using DG.Tweening;
using DL;
using EventDispacher = DORLABEX.EventDispacher;
using DORLABEX.Math;
using DORLABEX.Util;
using UnityEngine;
using UnityEngine.Animations;

namespace FishIdle
{
    public class FactoryModelCtr : SysBase
    {
        public Animator Animator;

        private FactoryWorkCtr workCtr;
        public  FactoryTable   fcTable;
        public  ProgressBar3D  slider1;
        public  ProgressBar3D  slider2;
        public  ParentConstraint endPos;
        public  GameObject       fishEffects;
        public ParticleSystem SprayEffects;
        public Transform dropFishPoint;
        /// <summary>
        /// Animator bool parameter that is set while the factory is in the Work state.
        /// </summary>
        public string boolName = "On";
        private bool work;

        protected override void Awake()
        {
            base.Awake();
            workCtr = FindObjectOfType< FactoryWorkCtr >( true );
            fcTable = this.GetCSVTable<FactoryTable>();
            fishEffects.SetActive(false);
            SprayEffects.gameObject.SetActive(false);
            dropFishPoint = mainScene.fishBoard;
        }

        protected override void AddEvent()
        {
            base.AddEvent();
            GlobalEvent.OnFCStateChanged.Add( new EventDispacher.SignalHandler< FCStateId >( RefreshWorkState ) );
            GlobalEvent.OnFCWorkOnce.Add( new EventDispacher.SignalHandler( WorkOnce ) );
            playerData.FactoryLv.OnValueChangedTrigger.Add( new EventDispacher.SignalHandler( RefreshSlider2 ) );
            GlobalEvent.PushOneFish.Add(new EventDispacher.SignalHandler(HanldePushOneFish));
        }

        protected override void RemoveEvent()
        {
            base.RemoveEvent();
            GlobalEvent.OnFCStateChanged.Remove( new EventDispacher.SignalHandler< FCStateId >( RefreshWorkState ) );
            GlobalEvent.OnFCWorkOnce.Remove( new EventDispacher.SignalHandler( WorkOnce ) );
            playerData.FactoryLv.OnValueChangedTrigger.Remove( new EventDispacher.SignalHandler( RefreshSlider2 ) );
            GlobalEvent.PushOneFish.Remove(new EventDispacher.SignalHandler(HanldePushOneFish));
        }

        private void HanldePushOneFish()
        {
            // A new copy is instantiated for each push, parented to the drop point and centred on
            // it. The template itself stays inactive from Awake.
            var effect =Instantiate(SprayEffects.gameObject, dropFishPoint);
            effect.transform.localPosition = Vector3.zero;
            effect.SetActive(true);
        }
        

        private void Start()
        {
            slider1.RefreshBarByFloat(0);
            RefreshWorkState();
            RefreshSlider2();
            InitBot();
        }

        private void InitBot()
        {
            Instantiate(Resources.Load<GameObject>("TransporterBot/TransporterBotLayer"));
        }

        private void RefreshSlider2()
        {
            // The bar's cap comes from the current level's logMax and its fill from
            // FC_FishMaterial. endPos is re-targeted after the bar refreshes so that it follows
            // the bar's current items.
            HugeNum max = fcTable.GetCurInfo().logMax;
            slider2.maxValue = max;
            HugeNum hugeNum = playerData.FC_FishMaterial.value;
            slider2.value = hugeNum;
            slider2.RefreshBarByHugeNum();
            RefreshEndPos();
        }

        private void RefreshWorkState(FCStateId arg)
        {
            RefreshWorkState();
        }

        private void RefreshWorkState()
        {
            // Both entering and leaving Work update the flag immediately. Switching on, however,
            // waits 2 s and checks work again, so leaving Work within that delay keeps the
            // animation and effects off.
            work = workCtr.curStateId == FCStateId.Work;
            if (work)
            {
                DOVirtual.DelayedCall(2f, delegate
                {
                    if (work)
                    {
                        Animator.SetBool(boolName, true);
                        fishEffects.SetActive(true);
                    }
                });
            }
            else
            {
                Animator.SetBool(boolName, false);
                fishEffects.SetActive(false);
            }
        }

        /// <summary>
        /// Fills the first bar and plays the tween with id fc_workonce. Once the duration of the
        /// first tween with that id has passed, each first-bar item jumps to endPos. Items are
        /// staggered by meanT = (0.8 - 0.1) / count; with 7 items that is 0.1 s, so the last item
        /// starts 0.6 s in and lands 0.2 s later. On landing, each item is hidden and restored to
        /// its saved local position and rotation. The second bar refreshes 0.2 s after the jumps
        /// begin.
        /// </summary>
        private void WorkOnce()
        {
            RefreshEndPos();
            slider1.RefreshBarByFloat(1);
            DOTween.Play("fc_workonce");
            float time = DOTween.TweensById("fc_workonce")[0].Duration();
            ExtentionFun.CLog(time.ToString(), null);
            DOVirtual.DelayedCall(time, delegate()
            {
                float arrivePercent = 0.2f;
                DOVirtual.DelayedCall(arrivePercent, delegate()
                {
                    RefreshSlider2();
                });
                float travelPercent = 1f - arrivePercent;
                float wastePercent = 0.1f;
                float meanT = (travelPercent - wastePercent) / slider1.barGos.Count;
                List<GameObject> gos = slider1.barGos;
                int cnt = gos.Count;
                for (int i = 0; i < cnt; i++)
                {
                    var go = gos[i];
                    Vector3 pos = go.transform.localPosition;
                    Quaternion rotate = go.transform.localRotation;
                    go.transform.DORotateQuaternion(endPos.transform.rotation, arrivePercent * 0.8f).SetDelay(meanT * i);
                    go.transform.DOJump(endPos.transform.position, 5, 1, arrivePercent).SetDelay(meanT * i).OnComplete(delegate
                    {
                        go.SetActive(false);
                        go.transform.localPosition = pos;
                        go.transform.localRotation = rotate;
                    }).SetAutoKill();
                }
            });
        }

        /// <summary>
        /// Points the endPos constraint at the last active item of the second bar, or at the first
        /// item when none is active, by replacing source 0 with a full-weight source. gos[0] is
        /// read unconditionally, so the bar needs at least one item.
        /// </summary>
        public void RefreshEndPos()
        {
            List<GameObject> gos = slider2.barGos;
            endPos.RemoveSource(0);
            Transform t = gos[0].transform;
            for (int i = 0; i < gos.Count; i++)
            {
                GameObject spr = gos[i];
                if (spr.activeSelf)
                {
                    t = spr.transform;
                }
            }
            endPos.AddSource(new ConstraintSource{sourceTransform = t, weight = 1});
        }

    }
}
