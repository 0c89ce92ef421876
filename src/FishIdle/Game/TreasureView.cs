/*
 * Treasure visuals and physics layer lookup. Layers resolves the Weapon, Boat and Fish layer
 * numbers once. TreasureView notices when the boat touches the treasure, records the boat and
 * moves its entity into the Hitted state. Later, the entity can play either a knock-back jump away
 * from the boat or a pickup effect that flies into the boat. Each of these returns false unless a
 * boat hit was recorded, and each has a Stop method that kills its main tween.
 */
using DORLABEX.UnityExtensions;
using DL.UnityExtensions;
using DG.Tweening;
using UnityEngine;   

namespace FishIdle.Game 
{
    public static class Layers
    {
        public static readonly int layerWeapon;

        public static readonly int layerBoat;

        public static readonly int layerFish;

        /// <summary>
        /// Runs once before the first access. A name with no matching layer gives -1.
        /// </summary>
        static Layers()
        {
            layerWeapon = LayerMask.NameToLayer("Weapon");
            layerBoat = LayerMask.NameToLayer("Boat");
            layerFish = LayerMask.NameToLayer("Fish");
        }
    }

    public sealed class TreasureView : MonoBehaviour
    {
        [Header("獎勵類型")]
        public FloatingRewardType treasureType;

        [Header("特效")]
        public Transform effect;

        [Header("爆炸粒子")]
        public Transform boomEffect;

        [Header("箱子")]
        public GameObject box;

        public TreasureEntity treasureEntity;

        [HideInInspector]
        public Transform boatHit;

        private Vector3 moveForward;

        private Vector3 jumpDstination;

        private float jumpSpeed;

        private float distance;

        private float jumpPower;

        private Sequence jumpSequence;

        private Tweener getTreasureTweener;

        /// <summary>
        /// Turns on the child found by the name "anim-" plus the given name, e.g. "anim-open".
        /// </summary>
        public void PlayAnimation(string name)
        {
            transform.ActivateChild("anim-" + name);
        }

        public void StopAnimation(string name)
        {
            transform.DeactivateChild("anim-" + name);
        }

        /// <summary>
        /// Only contact with the boat layer counts, and only while the entity exists and is
        /// hittable. Each such contact deals one hit.
        /// </summary>
        private void OnTriggerEnter(Collider other)
        {
            if (other.gameObject.layer == Layers.layerBoat && treasureEntity != null && treasureEntity.hittable)
            {
                treasureEntity.TakeHit(1);
                boatHit = other.transform;
                treasureEntity.stateMachine.ChangeState(treasureEntity, TreasureStateID.Hitted);
            }
        }

        public bool TryKnockBackAnimation(TweenCallback onComplete = null)
        {
            if (boatHit == null)
            {
                return false;
            }

            var debugConf = treasureEntity.gameLoop.debugConf;
            distance = Random.Range(debugConf.knockbackTreasureConf.minDistance, debugConf.knockbackTreasureConf.maxDistance);
            jumpSpeed = Random.Range(debugConf.knockbackTreasureConf.minJumpSpeed, debugConf.knockbackTreasureConf.maxJumpSpeed);
            jumpPower = Random.Range(debugConf.knockbackTreasureConf.minJumpPower, debugConf.knockbackTreasureConf.maxJumpPower);
            // The direction points away from the boat, and its height part is cleared so the jump
            // target stays at the treasure's height.
            moveForward = (transform.position - boatHit.position).normalized;
            moveForward.y = 0;
            jumpDstination = transform.position + moveForward * distance;

            // The duration is distance divided by speed, e.g. 6 units at 3 units per second gives
            // a 2 s jump with one bounce.
            jumpSequence = transform.DOJump(jumpDstination, jumpPower, 1, distance / jumpSpeed)
                .SetEase(debugConf.knockbackTreasureConf.moveCurve);
            
            // Assigning onComplete replaces any earlier callback on this sequence.
            jumpSequence.onComplete = onComplete;
            return true;
        }

        //目標得假想碰撞出發，取消回彈的tween動畫(怕取消不完全，額外做的防呆機制)
        public void KnockBackAnimationStop()
        {
            if (jumpSequence != null)
            {
                jumpSequence.Kill();
                jumpSequence = null;
            }
        }

        public bool TryGetTreasureAnimation(TweenCallback onComplate = null)
        {
            if (boatHit == null)
            {
                return false;
            }

            // The effect is moved under the boat so the second move to the local zero point ends
            // at the boat's origin.
            effect.SetParent(boatHit);

            boomEffect.gameObject.SetActive(true);

            box.SetActive(false);

            getTreasureTweener = effect.DOMove(effect.transform.position + Vector3.up * 10, 0.5f)
               .SetEase(Ease.OutQuint);

            // After the 0.5 s rise, the effect moves to the boat for another 0.5 s. The effect
            // object is then destroyed and the callback runs, if one was given.
            getTreasureTweener.onComplete = () =>
            {
                effect.DOLocalMove(Vector3.zero, 0.5f)
                .SetEase(Ease.InQuint)
                .onComplete = () =>
                {
                    Destroy(effect.gameObject);
                    onComplate?.Invoke();
                };

            };

            return true;
        }

        /// <summary>
        /// Kills only the tween held in getTreasureTweener.
        /// </summary>
        public void GetTreasureAnimationStop()
        {
            if (getTreasureTweener != null)
            {
                getTreasureTweener.Kill();
                getTreasureTweener = null;
            }
        }
    }
}
