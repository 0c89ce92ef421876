/*
 * Plays a one-off jump of this fish from startPos to endPos, then hides it and passes it to the
 * callback. Curves, scales and duration come from a PushFishConf loaded once and cached in a
 * static field shared by every instance. During the jump the FishView animator runs faster unless
 * quadMode is set, the scale grows along a curve, the fish tumbles to a random rotation and it
 * arcs with a random height. On completion, animator speed and scale are restored.
 */
using System;
using DG.Tweening;
using FishIdle;
using FishIdle.Game;
using UnityEngine;

namespace FishIdle
{
    public class JumpAnim : MonoBase
    {
        private float newAnimatorSpeed = 4.6f;
        /// <summary>
        /// Static cache, filled on the first Jump call from any instance.
        /// </summary>
        private static PushFishConf conf;
        private Vector3 lastPosition;

        private FishView fishView;
        private float defaultAnimatorSpeed;
        private Vector3 defaultScale;

        public void Jump(Vector3 startPos,Vector3 endPos, Action<GameObject> cb)
        {
            if (conf == null)
            {
                conf = DataManager.Instance._sysBox.totalConfSo.LoadConf<DebugConf>().pushFishConf;
            }

            if (fishView == null)
            {
                fishView = GetComponent<FishView>();
            }

            var curve = conf.JumpCurve;
            if (!fishView.quadMode)
            {
                // Saved so that the completion handler can restore the animator to its earlier
                // speed.
                defaultAnimatorSpeed = fishView.animator.speed;
                fishView.animator.speed = newAnimatorSpeed;
            }

            // Saved on each call and restored at the end. Scaling starts at minScle times this
            // value and tweens to maxScle times it; with minScle 0.5, maxScle 1.2 and scale 1, it
            // goes from 0.5 to 1.2.
            defaultScale = transform.localScale;
            this.transform.localScale = defaultScale * conf.minScle;
            this.transform.DOScale(defaultScale * conf.maxScle, conf.dur).SetEase(curve);
            this.transform.DORotateQuaternion(UnityEngine.Random.rotation, conf.dur).SetEase(Ease.InOutCubic);

            this.transform.position = startPos;
            // Jump height is random between 10 and 20, with one bounce, over conf.dur, which is
            // the same duration as the scale and rotation tweens.
            this.transform.DOJump(endPos, UnityEngine.Random.Range(10f, 20f), 1, conf.dur).SetEase(conf.JumpCurveMove)
                .OnComplete(() =>
                {
                    // Kills any tweens still running on this transform before the scale is reset,
                    // so they cannot change it afterwards.
                    this.transform.DOKill();
                    if (!fishView.quadMode)
                    {
                        fishView.animator.speed = defaultAnimatorSpeed;
                    }
                    
                    this.transform.localScale = defaultScale;
                    // Deactivated before the callback runs, so the callback receives an inactive
                    // object.
                    this.gameObject.SetActive(false);
                    cb?.Invoke(this.gameObject);
                });
        }
    }
}
