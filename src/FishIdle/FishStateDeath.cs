/*
 * Death sequence of a fish. It is flagged dead, tipped on z, told to play die and loses its hit
 * box; it then floats to world height 0 over floatTime and waits stunTime. After the wait it is
 * reparented to the jump end point, plays the bubble effect and hit sound, and jumps, rotates and
 * shrinks into that point. RodFishOver fires when the jump ends and DestroyTheFish runs when the
 * shrink ends. All tweens are registered with an AutokillDOTweens component on the fish.
 */
using DG.Tweening;
using DL;
using DL.UnityExtensions;
using UnityEngine;

namespace FishIdle
{
    public class FishStateDeath : IFishState
    {
        private Vector3 lastPosition;

        public void Enter(FishBase fishBase)
        {
            fishBase.dead = true;
            var debugConf = DataManager.Instance.debugConf;
            lastPosition = fishBase.transform.localPosition;
            var extraRot = fishBase.transform.rotation.eulerAngles;

            var autokill = fishBase.GetOrAddComponent<AutokillDOTweens>();
            // The blendable rotate adds to the current rotation instead of replacing it.
            autokill.Track(fishBase.transform.DOBlendableRotateBy(new Vector3(extraRot.x, extraRot.y, 90), 0.7f));
            fishBase.SetTrigger("die", false);
            fishBase._fishTarget.DisAbleBox();
            var seq = DOTween.Sequence();
            seq.Append(
                autokill.Track(
                    fishBase.transform.DOMoveY(0.0f, debugConf.floatTime).SetEase(Ease.OutCirc)
                )
            );
            seq.Append(autokill.Track(DOVirtual.DelayedCall(debugConf.stunTime,
                () =>
                {
                    var lastScale = fishBase.transform.localScale;
                    var origRot = fishBase.transform.rotation.eulerAngles;
                    fishBase.transform.SetParent(fishBase.GetJumpEndPoint());
                    
                    #region 白鱼冒泡效果

                    fishBase.PlayOutWaterEffect();

                    #endregion

                    #region 播放撞到鱼的音效
                    DataManager.Instance._sysBox.audioMgr.Play(AudioType.hitFish);
                    #endregion

                    // The 0.6 s jump finishes before the 0.8 s shrink, so RodFishOver is emitted
                    // while the fish is still active, about 0.2 s before DestroyTheFish.
                    autokill.Track(fishBase.transform
                            .DOLocalJump(Vector3.zero, 25f, 1, 0.6f))
                        .SetEase(Ease.Linear)
                        .onComplete =
                        () =>
                        {
                            GlobalEvent.RodFishOver.Emit(fishBase);
                        };

                    autokill.Track(fishBase.transform.DOLocalRotate(new Vector3(0,origRot.y,origRot.z),0.3f));
                    autokill.Track(fishBase.transform.DOScale(
                            new Vector3(0.2f, 0.2f, 0.2f),
                            0.8f)).SetEase(DataManager.Instance.debugConf.jumpCurve)
                        .onComplete += () => { DestroyTheFish(fishBase); };
                })));
            autokill.Track(seq);
        }

        public void Exit(FishBase fishBase)
        {
        }

        public FishStateId GetStateId()
        {
            return FishStateId.Death;
        }

        public void Update(FishBase fishBase)
        {
        }

        /// <summary>
        /// dead is set as soon as the state is entered; ultimateDead is set only once the whole
        /// sequence is done. The manager is told only when fishMgr is set.
        /// </summary>
        private void DestroyTheFish(FishBase fish)
        {
            fish.ultimateDead = true;
            fish.gameObject.SetActive(false);
            if (null != fish.fishMgr)
            {
                fish.fishMgr.DestroyFish(fish);
            }
        }
    }
}
