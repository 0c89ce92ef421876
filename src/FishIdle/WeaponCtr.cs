/*
 * Turns weapon trigger hits into damage on fish. Hits on any child TriggerEventBase, and hits
 * forwarded through GlobalEvent.SecondaryWeapon, both reach WeaponTrigger. In v2 mode it damages a
 * live, non-invincible FishView by the controller's attack value and knocks it sideways; otherwise
 * it passes the collider's FishTarget to AtkFish. Triggers are enabled only while WeaponAble is
 * true. The main collider is switched on or off by whether the player is on the boat, whenever the
 * skin or the player's position changes.
 */
using System.Collections.Generic;

using FishIdle.Excel;

using UnityEngine;

using DG.Tweening;

using DORLABEX.Math;
using Sirenix.Utilities;
using FishIdle.Game;

namespace FishIdle
{
    public class WeaponCtr : SysBase
    {
        public TriggerEventBase[] EventTriggers = null;
        private BoatWeaponInfo _boatWeaponInfo = null;
        private Collider _collider;
        public float m_Force = 20f;
        protected override void Awake()
        {
            // When the root has no Collider, the first one found in the children is used.
            _collider =GetComponent<Collider>();
            if(null==_collider)
            {
                _collider = GetComponentInChildren<Collider>();
            }
            // Triggers are collected only once, here. Triggers added later are never subscribed.
            EventTriggers = transform.GetComponentsInChildren<TriggerEventBase>();
            base.Awake();

        }
        private void Start()
        {

            EventTriggers.ForEach(t =>
            {
                t.enterEvent.AddListener(HandleTrigger);
                t.stayEvent.AddListener(HandleTrigger);
            });
          
            GlobalEvent.SecondaryWeapon.Add(WeaponTrigger);
            playerData.CurSkinID.OnValueChanged.Add(OnSwichBoat);
            GlobalEvent.playerSwichPos.Add(OnPlayerSwichPos);
            brivaRioController.WeaponAble.OnValueChangedTrigger.Add(RefreshWeaponActive);
            RefreshWeaponActive();
        }
        protected override void RemoveEvent()
        {
            base.RemoveEvent();
            EventTriggers.ForEach(t =>
            {
                t.enterEvent.RemoveListener(HandleTrigger);
                t.stayEvent.RemoveListener(HandleTrigger);
            });
             
            GlobalEvent.SecondaryWeapon.Remove(WeaponTrigger);
            playerData.CurSkinID.OnValueChanged.Remove(OnSwichBoat);
            GlobalEvent.playerSwichPos.Remove(OnPlayerSwichPos);
            brivaRioController.WeaponAble.OnValueChangedTrigger.Remove(RefreshWeaponActive);
        }

        void RefreshWeaponActive()
        {
            var result = brivaRioController.WeaponAble.value;
            EventTriggers.ForEach(t => t.EnableTrigger(result));
        }

        public void HandleTrigger(Collider other)
        {
            WeaponTrigger(transform, other) ;
        }

        private Vector3 GetKnockBackDirection(Transform weapon,FishView fishView,KnockbackFishConf knockbackFishConf)
        {
            // Sign is +1 for a fish on one side of the weapon's forward about weapon.up, and -1
            // for the other side. A fish straight ahead also gives +1, because Mathf.Sign(0) is 1.
            // The knockback therefore pushes each fish out on its own side.
            float sign = Mathf.Sign(Vector3.SignedAngle(weapon.forward, fishView.transform.position - weapon.position, weapon.up));

            // Example: with minAngle 30 and maxAngle 60, a fish on the -1 side is pushed along
            // forward turned about up by a random angle between -60 and -30 degrees.
            return Quaternion.AngleAxis(UnityEngine.Random.Range(knockbackFishConf.minAngle, knockbackFishConf.maxAngle) * sign, weapon.up) * weapon.forward;
        }
        public void WeaponTrigger(Transform trans, Collider other)
        {
            if (GameUtility.v2Mode)
            {
                if (other.CompareTag("Fish"))
                {
                    if (other.TryGetComponent(out FishView fishView) && fishView.entity != null)
                    {
                        if (fishView.entity.alive && !fishView.entity.invincible)
                        {
                            var d = brivaRioController.CalATK();
                            fishView.TakeDamage(d);
                            Vector3 dirNormal;
                            // This check runs after TakeDamage, so a killing hit uses
                            // deathKnockbackFishConf.
                            if (fishView.entity.alive)
                            {
                                dirNormal = GetKnockBackDirection(trans, fishView, fishView.entity.gameLoop.debugConf.undeathKnockbackFishConf);
                            }
                            else
                            {
                                dirNormal = GetKnockBackDirection(trans, fishView, fishView.entity.gameLoop.debugConf.deathKnockbackFishConf);
                            }
                            // Zeroing y keeps the knockback horizontal. Normalising afterwards
                            // restores unit length when the weapon is tilted.
                            dirNormal.y = 0;
                            fishView.entity.Knockback(dirNormal.normalized);
                        }
                    }
                }

            }
            else
            {
                var ft = other.GetComponent<FishTarget>();
                if (null != ft)
                {
                    AtkFish(ft);
                }
                else
                {
                    Debug.LogError("没有脚本 other.gameObject.name " + other.gameObject.name + " " + typeof(FishTarget));
                }

            }


        }

        [System.Obsolete]
        void AtkFish(FishTarget fishTarget)
        {
            if (fishTarget.DmgCD <= 0)
            {

                // Each fish has its own 0.25 second cooldown, and hits during that time are
                // dropped.
                fishTarget.DmgCD = 0.25f;
                var t = boatCtr.transform;
                // The impact point lies m_Force units ahead of the fish along the boat's forward
                // direction, which is 20 units with the default value.
                var force = fishTarget.transform.position + t.forward * m_Force;
                var d = brivaRioController.CalATK();

                fishTarget.Impact(force, d);
            }

        }
        void OnSwichBoat(int index)
        {
            RefreshActive();
        }
        void OnPlayerSwichPos(bool arg1, CustomFloatingJoystick arg2)
        {
            RefreshActive();
        }

        /// <summary>
        /// Only the main collider is toggled here; the triggers follow WeaponAble separately in
        /// RefreshWeaponActive.
        /// </summary>
        void RefreshActive()
        {
            if (brivaRioController.IsOnBoat)
            {
                int id = playerData.CurSkinID.value;
                _collider.enabled = true;
            }
            else
            {
                _collider.enabled = false;
            }
        }
    }
}
