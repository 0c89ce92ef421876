/*
 * Drives a single fish. Start builds a FishStateMachine that holds every behaviour state, and each
 * ManagedUpdate ticks the current state and then runs detection. The states call back into Move,
 * Attack and TryCheckAndChangeSpecialState, which read conf and the flock's bounds and switch
 * state when the boat is seen or hurtTarget is set. InitData supplies the flock, which positions,
 * fish counts and Move's depth clamp depend on. ToBoat, ToStun and ToAlive move the fish into
 * death, stun, or back into its flock.
 */
using System;
using DORLABEX.Util;
using UnityEngine;
using TargetType = FishIdle.CinemachineCtr.TargetType;

namespace FishIdle
{
    //鱼个体
    //完全参考案例Fish04_FinalCode用状态机重写
    [Obsolete("v2版废弃")]
    public class FishBase : MonoBehaviour
    {
        //  资产的表现配置
        public FishSaveItem saveData;
        public FishInfo talbeInfo; 
        public FishConf conf;

        /// <summary>
        /// Not serialized, so it must be assigned before PlayOutWaterEffect, which takes particles
        /// from its cache.
        /// </summary>
        [NonSerialized] public FishMananger fishMgr;
        [NonSerialized] public Transform trfFish;

        //鱼的状态
        public bool dead;
        public bool ultimateDead;//鱼的终极死亡
        public bool sleepForGood;//鱼经过很长时间都没有被产出水, 直接永久休眠

        [Header("鱼状态行为")]
        [Tooltip("鱼状态机")] public FishStateMachine stateMachine;
        [Tooltip("鱼初始化状态ID")] public FishStateId initialStateId;

        [Header("预制体")]
        [Tooltip("鱼出水粒子预制体")] public GameObject outWaterParticlePrefab;

        [Header("动画管理器")] public Animator animator;

        [HideInInspector] public FishFlock flock;//鱼群
        [HideInInspector] public Detection detection;
        [HideInInspector] public Target hurtTarget;
        /// <summary>
        /// Eased a little toward the requested speed on each Move call instead of being set
        /// directly, so starts and stops ramp.
        /// </summary>
        [HideInInspector] public float moveSpeed;//实际朝向时间的鱼速度
        /// <summary>
        /// Squared length of the last direction passed to Move; FishStateMove treats a value below
        /// 0.1 as having arrived.
        /// </summary>
        [HideInInspector] public float sqrDistanceToTarget;

        float rotateSpeed;
        float rotateDuration;
        /// <summary>
        /// Set by ToBoat and read back through GetJumpEndPoint.
        /// </summary>
        Transform jumpEndPoint;//鱼跳的终点
        Quaternion newRotation;//鱼的旋转
        public Vector3 newPosition;//鱼的位置
        float nextAttackTime;
        public FishTarget _fishTarget;

        private bool _started;

        public string curState;
        public Vector3 relivePoint;

        void Awake()
        {
            trfFish = transform;
            _fishTarget = GetComponent<FishTarget>();
            detection = GetComponent<Detection>();
        }

        void Start()
        {
            _started = true;
            moveSpeed = 0f;

            stateMachine = new FishStateMachine(this);

            // Only Move and Idle get weights, so ChangeStateByRandom picks between those two;
            // every other state is entered by an explicit ChangeState.
            stateMachine.RegisterState(new FishStateMove(), conf.moveWeight);
            stateMachine.RegisterState(new FishStateIdle(), conf.idleWeight);
            stateMachine.RegisterState(new FishStateWarningEscape());
            stateMachine.RegisterState(new FishStateHurtEscape());
            stateMachine.RegisterState(new FIshStateAttack());
            stateMachine.RegisterState(new FishStateDeath());
            stateMachine.RegisterState(new FishReliveState());
            stateMachine.RegisterState(new Fish2FactoryState());
            stateMachine.RegisterState(new FishStateSleepForGood());
            // The states must be registered before this call, because the machine looks states up
            // by id and skips ids with no registered state.
            stateMachine.ChangeState(initialStateId);

            //设置侦查距离 侦查目标
            detection.SetDetectDistance(conf.seeDistance);
            detection.SetDetectTargetType(TargetType.Boat);
        }

        //执行更新
        public void ManagedUpdate()
        {
            //鱼状态机更新
            stateMachine.Update();
            // Copies the active state's name into a public string each frame.
            curState = stateMachine.currentStateId.ToString();

            //鱼雷达侦察
            detection.Detecting();
        }

        //初始化数据
        //参数||配置
        //id ,配置id 
        public void InitData(FishSaveItem data,FishInfo talbeInfo,FishFlock flock)
        {
            this.talbeInfo = talbeInfo;
            saveData = data;
            this.flock = flock;
            
            // Spawns at a random point in the flock's ring; it is paired with the count increment
            // that ToBoat later undoes.
            transform.position = flock.GetRandomPosition();
            
            flock.AddCuurentFishCount(1);
        }

        public void ToStun(Transform endPoint = null)
        {
            stateMachine.ChangeState(FishStateId.Stun);
        }

        public void ToBoat(Transform toPoint)
        {
            // Decrements before dying so the flock's GetIsFull sees a free slot.
            // SubCuurentFishCount never goes below zero.
            flock.SubCuurentFishCount(1);
            
            GlobalEvent.OnRodFish.Emit(this);

            // The boat cabin becomes the landing point that later states read through
            // GetJumpEndPoint.
            jumpEndPoint = MBSingleton<DataManager>.Instance._sysBox.mainScene.boatCtr.cabin;//登船点

            stateMachine.ChangeState(FishStateId.Death);
        }

        //播放出水效果
        public void PlayOutWaterEffect()
        {
            // Uses the fish's x and z but the flock's height for the splash.
            var position = new Vector3(transform.position.x, flock.transform.position.y, transform.position.z);
            var particle = outWaterParticlePrefab.GetComponent<ParticleSystem>();

            var pool = fishMgr.GetCache(particle, out bool _);
            // LookRotation(up) points the particle's forward axis straight up.
            pool.GetOrCreate(position, Quaternion.LookRotation(Vector3.up));
        }

        public void ToAlive()
        {
            transform.SetParent(flock.transform);
            transform.position = flock.GetRandomPosition();
            stateMachine.ChangeState(FishStateId.Move);

            // The box collider is re-enabled only if one is attached.
            if (TryGetComponent<BoxCollider>(out BoxCollider col))
            {
                col.enabled = true;
            }

            gameObject.SetActive(true);
        }

        public Transform GetJumpEndPoint()
        {
            return jumpEndPoint;
        }

        //是否看到目标
        public bool IsSeeTarget()
        {
            if (null == detection.detectTarget)
            {
                return false;
            }

            return true;
        }

        //移动，
        //参数|鱼当前位置到下一个目标位置的方向
        //参数|鱼的移动速度
        public void Move(Vector3 direction, float mSpeed, float minRotateSpeed = 1f, float maxRotateSpeed = 60f)
        {
            // 鱼实际移动速度
            moveSpeed += Time.deltaTime * conf.addDeltaSpeed * (mSpeed - moveSpeed);
            sqrDistanceToTarget = direction.sqrMagnitude;

            //帧间系数
            rotateDuration = sqrDistanceToTarget / (conf.freeMoveSpeed * conf.freeMoveSpeed);
            rotateSpeed = Mathf.Clamp(1f / rotateDuration, minRotateSpeed, maxRotateSpeed);

            newRotation = Quaternion.LookRotation(direction);
            transform.rotation = Quaternion.Slerp(transform.rotation, newRotation, Time.deltaTime * rotateSpeed);

            //位移
            newPosition = transform.position + transform.forward * Time.deltaTime * moveSpeed;
            // Clamps absolute world y to the flock's depth bounds after moving along the fish's
            // forward axis.
            newPosition.y = Mathf.Clamp(newPosition.y, flock.conf.deeperRange, flock.conf.uperRange);

            transform.position = newPosition;
        }


        //攻击目标
        public void Attack(Target target)
        {
            SetTrigger("eat");
            
            // With time 10 and an interval of 3, attack is not offered again before 13.
            nextAttackTime = Time.time + conf.attackInterval;
            //广播鱼攻击事件
            GlobalEvent.FishAttackEvent.Emit(this);
        }

        public bool TryCheckAndChangeSpecialState()
        {
            // Priority is attack when the cooldown has passed, otherwise warning escape. If
            // neither has weight, hurt escape is still checked. Returning true tells the calling
            // state to skip the rest of its update.
            if (IsSeeTarget())
            {
                if (conf.attackWeight > 0 && nextAttackTime <= Time.time)
                {
                    //攻击权重大于0且攻击冷却结束时进入攻击状态
                    stateMachine.ChangeState(FishStateId.Attack);
                    return true;
                }
                else if (conf.warningEscapeWeight > 0)
                {
                    stateMachine.ChangeState(FishStateId.WarningEscape);
                    return true;
                }
            }

            if (null != hurtTarget && conf.hurtEscapeWeight > 0)
            {
                stateMachine.ChangeState(FishStateId.HurtEscape);
                return true;
            }

            return false;
        }
        
        public void SetTrigger(string t,bool force = false)
        {
            if (force)
            {
                animator.SetTrigger(t);
                return;
            }
            
            if (null!=animator)
            {
                animator.SetTrigger(t);
            }
        }
    }
}
