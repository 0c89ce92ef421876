/*
 * Animates fish icons moving from the factory model's end position to a target whenever
 * TriggerFactoryFlyFish fires. Awake caches the factory end position, the 3D progress bar and the
 * bar's first child, which serves as the fish template; Start builds a pool of clones of that
 * template. Fly takes fish from the pool, tweens each one to the target and then returns it to the
 * pool, so the pool must exist before the first event arrives.
 */
using DL.Cache;
using DORLABEX.EventDispacher;
using DORLABEX.Util;
using FishIdle;
using UnityEngine;
using DG.Tweening;

namespace FishIdle
{
    public class FactoryFlyFishAnim : SysBase
    {
        private ProgressBar3D bar;

        public Transform endTarget;
        private Transform endTrans;
        private GameObject fishOrgin;

        private ObjectPool<Transform> fishPool;
        private FactoryModelCtr _factoryModelCtr;

        protected override void Awake()
        {
            base.Awake();
            _factoryModelCtr = GetComponentInChildren<FactoryModelCtr>();
            endTrans = _factoryModelCtr.endPos.transform;
            bar = GetComponentInChildren<ProgressBar3D>();
            fishOrgin = bar.transform.GetChild(0).gameObject;
        }

        protected override void AddEvent()
        {
            base.AddEvent();

            GlobalEvent.TriggerFactoryFlyFish.Add(Fly, order: 1000);
        }

        protected override void RemoveEvent()
        {
            base.RemoveEvent();

            GlobalEvent.TriggerFactoryFlyFish.Remove(Fly);
        }

        void Start()
        {
            var fac = FindObjectOfType<FactoryModelCtr>();

            // After the factory delegate, the three callbacks apply the same reset: hide the fish,
            // reparent it to the bar and restore the end pose and template scale, so the shrink
            // from one flight does not carry into the next.
            fishPool = new ObjectPool<Transform>(
                5, false,
                () =>
                {
                    // New clones start at the factory end position, parented to the bar, with the
                    // template's scale.
                    var instantiate = Instantiate(fishOrgin, bar.transform).transform;
                    instantiate.SetParent(bar.transform);
                    instantiate.position = endTrans.position;
                    instantiate.rotation = endTrans.rotation;
                    instantiate.localScale = fishOrgin.transform.localScale;
                    return instantiate.transform;
                },
                t =>
                {
                    t.gameObject.SetActive(false);
                    t.SetParent(bar.transform);
                    t.position = endTrans.position;
                    t.rotation = endTrans.rotation;
                    t.localScale = fishOrgin.transform.localScale;
                },
                t =>
                {
                    t.gameObject.SetActive(false);
                    t.SetParent(bar.transform);
                    t.position = endTrans.position;
                    t.rotation = endTrans.rotation;
                    t.localScale = fishOrgin.transform.localScale;
                },
                t =>
                {
                    t.gameObject.SetActive(false);
                    t.SetParent(bar.transform);
                    t.position = endTrans.position;
                    t.rotation = endTrans.rotation;
                    t.localScale = fishOrgin.transform.localScale;
                }
            );
        }

        /// <summary>
        /// The endTrans parameter hides the field of the same name. The final hop and its null
        /// check use the parameter, falling back to endTarget, which keeps the last non-null value.
        /// </summary>
        public void Fly(Transform endTrans, int count, Vector3 offset, float timeScle)
        {
            // Each tween below, and each delayed call, gets timeScale set to timeScle, so a value
            // of 2 halves both the 0.3 s spacing and every tween duration.
            var dur = 1;

            if (null != endTrans)
            {
                this.endTarget = endTrans;
            }

            // Fish i starts after i × 0.3 s, so a count of 3 starts fish at 0, 0.3 and 0.6 s.
            for (int i = 0; i < count; i++)
            {
                DOVirtual.DelayedCall(i * .3f, () =>
                {
                    var fish = fishPool.GetOrCreate();
                    fish.gameObject.SetActive(true);
                    // endTarget is read when the delayed call fires, so a later Fly with a new
                    // target also redirects fish from this call that have not spawned yet.
                    fish.DOMove(endTarget.position + offset, dur).SetEase(Ease.OutSine).OnComplete(() =>
                    {
                        // After reaching the target plus offset, each fish makes a 0.2-second hop
                        // to endTrans and is then returned to the pool. A null endTrans falls back
                        // to endTarget.
                        fish.DOMove((endTrans != null ? endTrans : endTarget).position, .2f).SetEase(Ease.InFlash).SetAutoKill().OnComplete(() =>
                        {
                            fishPool.Reclaim(fish.transform);
                        }).timeScale = timeScle;
                    }).SetAutoKill().timeScale = timeScle;
                    // The rotation, and the optional shrink, run for 0.9 s and finish 0.1 s before
                    // the 1 s move.
                    fish.DORotateQuaternion(endTarget.rotation, dur - .1f).SetEase(Ease.Flash).SetAutoKill().timeScale = timeScle;

                    // Only a positive x offset shrinks the fish, to 70% of its current scale.
                    if (offset.x > 0)
                    {
                        var s = fish.localScale * .7f;
                        fish.DOScale(s, dur - .1f).SetEase(Ease.Flash).SetAutoKill().timeScale = timeScle;
                    }
                }).timeScale = timeScle;
            }
        }
    }
}
