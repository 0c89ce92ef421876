/*
 * Moves the player character with the joystick on land and parks it on the boat otherwise.
 * PlayerSwitchPos reparents the transform either to the boat's player point or to the land
 * position. On land it keeps the joystick and makes sure a Rigidbody exists; on the boat it
 * destroys the Rigidbody and clears the joystick, which FixedUpdate treats as "stay idle". While
 * the stick is held past a dead zone, FixedUpdate turns toward the stick direction and eases the
 * velocity toward a speed scaled by the stick magnitude, which it also sends to the animator.
 * PlayerMode separately hides the model on the boat for some weapon ids.
 */
using System.Collections.Generic;
using DORLABEX.EventDispacher;
using DL.UnityExtensions.UnityEngineExtensions;
using DL.UnityExtensions;
using UnityEngine;

namespace FishIdle
{
    public class PlayerCtr : SysBase
    {
        public PlayerCtrConf conf;
        private Rigidbody _rigidbody;
        private Animator _animator;
        public GameObject model;

        public CustomFloatingJoystick variableJoystick;
        public GameObject playerPos;
        Vector2 dir2;

        protected override void Awake()
        {
            base.Awake();
            _animator = GetComponentInChildren<Animator>();
            GlobalEvent.playerSwichPos.Add(PlayerSwitchPos);
        }

        protected override  void OnDestroy()
        {
            base.OnDestroy();
            GlobalEvent.playerSwichPos.Remove(PlayerSwitchPos);
        }

        void Start()
        {
            // Start applies the current boat/land state directly instead of waiting for a switch
            // event.
            PlayerSwitchPos(brivaRioController.IsOnBoat,joystick);
            PlayerMode();//玩家模式改变
        }

        private void PlayerSwitchPos(bool _isOnBoat, CustomFloatingJoystick joystic)
        {
            if (_isOnBoat)
            {
                playerPos.SetActive(false);
                variableJoystick = null;
                // Removing the Rigidbody on the boat leaves the transform simply following the
                // parent player point.
                if (transform.TryGetComponent(out _rigidbody))
                {
                    Destroy(_rigidbody);
                    _rigidbody = null;
                }
                // SetParent with false keeps local values; setting localPosition to zero and
                // copying the world rotation then snap the player onto the point.
                transform.SetParent(mainScene.boatCtr.playerPoint, false);
                transform.localPosition = Vector3.zero;
                transform.rotation = mainScene.boatCtr.playerPoint.rotation;
                Idle();
            }
            else
            {
                variableJoystick = joystic;
                if (!transform.TryGetComponent(out _rigidbody))
                {
                    _rigidbody = transform.GetOrAddComponent<Rigidbody>();
                }
                _rigidbody.isKinematic = false;
                _rigidbody.freezeRotation = true;
                // Gravity is off and rotation is frozen, so the body turns only through
                // MoveRotation. Interpolation and continuous collision smooth the moving body.
                _rigidbody.useGravity = false;
                _rigidbody.isKinematic = false;
                _rigidbody.interpolation = RigidbodyInterpolation.Interpolate;
                _rigidbody.collisionDetectionMode =CollisionDetectionMode.Continuous;
                transform.SetParent(mainScene.landPos, false);
                transform.localPosition = Vector3.zero;
                transform.rotation = mainScene.landPos.rotation;
                playerPos.SetActive(true);
            }
        }

        /// <returns>True if the direction Was calculated (Input was held down long enough)</returns>
        private bool TryGetDir(out Vector3 outDir)
        {
            // Dead zone: any magnitude up to minRange_Speed gives no direction. For example, with
            // minRange_Speed 0.1, a magnitude of 0.05 returns false, while 0.6 returns the
            // normalized stick direction.
            dir2 = variableJoystick.Direction.normalized;
            if (Mathf.Abs(variableJoystick.Direction.magnitude) <= conf.minRange_Speed)
            {
                outDir = Vector3.zero;
                return false;
            }

            // Stick y maps to world Z, so pushing the stick up moves the player along +Z.
            outDir = new Vector3(dir2.x, 0, dir2.y);
            return true;
        }

        void FixedUpdate()
        {
            if (null == variableJoystick)
            {
                Idle();
                return;
            }
            
            if (variableJoystick.isTouchDown)
            {
                float speed = variableJoystick.Direction.magnitude;
                if (TryGetDir(out Vector3 dir))
                {
                    var targetRot = Quaternion.LookRotation(dir);
                    float angleSpeed = conf.angleSpeed;
                    
                    // Each physics step turns a fraction angleSpeed * fixedDeltaTime of the
                    // remaining angle; with angleSpeed 10 and a step of 0.02 s that is 20%.
                    _rigidbody.MoveRotation(Quaternion.Slerp(transform.rotation, targetRot, angleSpeed * Time.fixedDeltaTime));
                    float lastVell = _rigidbody.velocity.magnitude;
                    // The velocity is re-aimed along the new forward every step, and its size
                    // lerps by SpeedLerp from the current speed toward maxStepSpeed times the
                    // stick magnitude, so speed eases in instead of jumping.
                    _rigidbody.velocity = transform.forward * Mathf.Lerp(lastVell, conf.maxStepSpeed * speed, conf.SpeedLerp);
                    Run(speed);
                }
                else
                {
                    Idle();
                }
            }
            else
            {
                Idle();
            }
        }

        void Run(float speed)
        {
            _animator.SetFloat("speed", speed);
        }

        void Idle()
        {
            _animator.SetFloat("speed", 0.01f);
            // On the boat the Rigidbody has been destroyed, so velocity is reset only when one
            // exists.
            if (_rigidbody)
            {
                _rigidbody.velocity = Vector3.zero;
            }
        }
        #region 各种添加删除监听器

        protected override void AddEvent()
        {
            base.AddEvent();
            playerData.BoatWeaponID.OnValueChangedTrigger.Add(PlayerMode);
            GlobalEvent.playerSwichPos.Add(RefreshPlayerMode);
        }

        protected override void RemoveEvent()
        {
            base.RemoveEvent();
            playerData.BoatWeaponID.OnValueChangedTrigger.Remove(PlayerMode);
            GlobalEvent.playerSwichPos.Remove(RefreshPlayerMode);
        }

        private void RefreshPlayerMode(bool arg1, CustomFloatingJoystick arg2)
        {
            PlayerMode();
        }
    
        /// <summary>
        /// 检测玩家模式是否切换
        /// </summary>
        private void PlayerMode()
        {
            int weaponID = playerData.BoatWeaponID.value;
            // up is the number of items in the boat weapon asset list.
            int up = mainScene.mgrSo.totalAssetSo.GetAsset<BoatWeaponSOTarget>(nameof(BoatWeaponSOTarget)).Items.Count;
            
            // The model is hidden only on the boat, when weaponID modulo the item count is above
            // 1. With 5 items, weaponID 7 gives 2 and the model is hidden; weaponID 6 gives 1 and
            // it is shown.
            bool b = brivaRioController.IsOnBoat && weaponID % up > 1;
            if (null != model)
            {
                model.SetActive(!b);
            }
        }
        #endregion
    }
}
