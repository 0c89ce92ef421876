/*
 * Moves a helicopter through a four-state cycle: wait on the pad, take off, fly laps of a DOTween
 * path while dropping fish food, and land. Which way it goes depends on whether the AD_FISH_CD ad
 * buff still has time left. Every transition goes through ChangeState, which reads the remaining
 * buff time and dispatches to a State_ method. That method either forwards straight to another
 * state or starts a tween whose completion callback calls ChangeState again, so the buff value
 * decides where the chain stops. Start and buff-change events re-enter ChangeState with the
 * current state. The wheel spin is its own looping tween, started on take-off or when something
 * enters the pond control room trigger while idle.
 */
using System.Collections.Generic;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Core.PathCore;
using DG.Tweening.Plugins.Options;
using FishIdle;
using UnityEngine;

namespace FishIdle
{
    public class HelicopterModelCtr : SysBase
    {
        [Header("直升机的移动速度")] public float moveSpeed = 2f;

        [Header("直升机")] public Transform helicopter;
        [Header("鱼饵粒子")] public ParticleSystem dropFishFoodPerticle;

        [Header("移动")] public DOTweenPath moveDoTweenPath;

        [Header("时间")] public float takeoffTime = 2f;//起飞花的时间
        public float takeoffWaitTime = 1f; //起飞完成后等待的时间
        public float landingRotateTime = 1f;//降落开始后，对准降落位置的时间
        public float landingTime = 2f;//降落花的时间

        [Header("轮子")] public Transform wheel;

        [Header("轮子旋转速度(每秒多少度)")] public float wheelRoatateSpeed = 10f;

        [Header("位置点")] public Transform waitPoint;
        public Transform takeoffEndPoint;

        /// <summary>
        /// Together these let a state method tell a repeated call for the same state (lastState
        /// equal to the new state) apart from a real transition.
        /// </summary>
        private HelicopterState currentSate;
        private HelicopterState lastState;

        public enum HelicopterState
        {
            IDLING,     //等待
            TAKEOFFING, //正在起飞
            FLYING,     //飞行
            LANDING,    //降落
        }

        /// <summary>
        /// Only buff events for this timer type move the helicopter.
        /// </summary>
        private CDTimerType cdType = CDTimerType.AD_FISH_CD;

        List<Vector3> movePoints = new List<Vector3>();

        private TweenerCore<Vector3, Path, PathOptions> tweenerCore;

        /// <summary>
        /// This value is added to the current local rotation (LocalAxisAdd), so each loop is one
        /// full turn around local Z.
        /// </summary>
        private Vector3 wheelRotateEndValue = new Vector3(0, 0, 360);
        private TweenerCore<Quaternion, Vector3, QuaternionOptions> wheelTweenerCore;
        private Sequence takeoffSequence;
        private Sequence landingSequence;
        
        protected override void Awake()
        {
            base.Awake();
            GlobalEvent.AdDoubleBuff.Add(OnADValueChange);
        }
        
        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Kills the path and wheel tweens so they stop driving transforms of the destroyed
            // object.
            HelicopterMove_Finish();
            AnimWheel_Finish();
            GlobalEvent.AdDoubleBuff.Remove(OnADValueChange);
        }

        UITrigger _trigger;
        void Start()
        {
            // The trigger comes from a static dictionary. If the pond control room trigger has not
            // registered by the time Start runs, no enter or exit handling is hooked up.
            if (UITrigger.uiTriggerDic.TryGetValue(Building_Type.PondCtrRoom, out _trigger))
            {
                _trigger.enterEvent.AddListener(HandleEnter);
                _trigger.exitEvent.AddListener(HandleExit);
            }
            dropFishFoodPerticle.gameObject.SetActive(false);
            lastState = HelicopterState.IDLING;
            currentSate = HelicopterState.IDLING;
            // Re-enters the idle state, which goes straight to take-off if the buff is already
            // running.
            ReFreshActive();
        }

        private void HandleEnter(Collider other)
        {
            // Trigger events only affect the wheel while idling; in every other state the state
            // machine controls the wheel tween.
            if (currentSate == HelicopterState.IDLING)
            {
                AnimWheel_Start();
            }
        }

        private void HandleExit(Collider other)
        {
            if (currentSate == HelicopterState.IDLING)
            {
                AnimWheel_Finish();
            }
        }
        private void OnADValueChange(CDTimerType arg1, float arg2)
        {
            if (cdType == arg1)
            {
                ReFreshActive();
            }
        }

        void ReFreshActive()
        {
            ChangeState(currentSate);
        }

        private void ChangeState(HelicopterState state)
        {
            // lastState is overwritten before dispatch. Example: while flying with buff time left,
            // ChangeState(FLYING) makes lastState FLYING, and State_Flying returns early if a path
            // tween still exists.
            lastState = currentSate;
            currentSate = state;
            // Read fresh on each transition; any value above zero counts as the buff being active.
            float lostTime = DataManager.Instance._sysBox.adBuffManager.GetBuff(cdType);
            switch (currentSate)
            {
                case HelicopterState.IDLING:
                    State_Idling(lostTime);
                    break;
                case HelicopterState.TAKEOFFING:
                    State_Takeoffing(lostTime);
                    break;
                case HelicopterState.FLYING:
                    State_Flying(lostTime);
                    break;
                case HelicopterState.LANDING:
                    State_Landing(lostTime);
                    break;
                default:
                    break;
            }
        }

        private void ClearTakeoffAnim()
        {
            if (takeoffSequence != null)
            {
                takeoffSequence.Kill();
                takeoffSequence = null;
            }
        }

        private void ClearLandingAnim()
        {
            if (landingSequence != null)
            {
                landingSequence.Kill();
                landingSequence = null;
            }
        }

        private void AnimWheel_Start()
        {
            AnimWheel_Finish();
            wheel.localRotation = Quaternion.identity;
            // With SetSpeedBased the duration argument acts as a speed in degrees per second.
            // SetLoops(-1) repeats the spin until AnimWheel_Finish kills it.
            wheelTweenerCore = wheel.DOLocalRotate(wheelRotateEndValue, wheelRoatateSpeed, RotateMode.LocalAxisAdd);
            wheelTweenerCore.SetSpeedBased();
            wheelTweenerCore.SetEase(Ease.Linear);
            wheelTweenerCore.SetLoops(-1);
        }

        private void AnimWheel_Finish()
        {
            if (wheelTweenerCore != null)
            {
                wheelTweenerCore.Kill();
                wheelTweenerCore = null;
            }
        }

        private void HelicopterMove_Start(Vector3[] points, bool isClosedPath, TweenCallback callback)
        {
            // All three kinds of movement tween are killed first so that no two tweens move the
            // helicopter at the same time.
            HelicopterMove_Finish();
            ClearTakeoffAnim();
            ClearLandingAnim();
            tweenerCore =
                helicopter.DOPath(movePoints.ToArray(), moveSpeed, PathType.CatmullRom, PathMode.Full3D);
            tweenerCore.SetEase(Ease.Linear);
            tweenerCore.SetSpeedBased(true);
            // A closed path makes the tween return to its first point. Rotation around the X axis
            // is locked while the helicopter orients along the path.
            tweenerCore.plugOptions.isClosedPath = isClosedPath;
            tweenerCore.plugOptions.lockRotationAxis = AxisConstraint.X;
            tweenerCore.plugOptions.orientType = OrientType.ToPath;
            tweenerCore.plugOptions.lookAhead = 0.01f;
            tweenerCore.onComplete = callback;
        }

        private void HelicopterMove_Finish()
        {
            if (tweenerCore != null)
            {
                tweenerCore.Kill();
                tweenerCore = null;
            }
        }

        private void State_Idling(float lostTime)
        {
            // When idle with buff time left it goes straight to take-off; otherwise it only stops
            // the wheel.
            if (lostTime > 0)
            {
                ChangeState(HelicopterState.TAKEOFFING);
            }
            else
            {
                AnimWheel_Finish();
            }
        }

        private void State_Takeoffing(float lostTime)
        {
            if (lostTime > 0)
            {
                // Returns early only when a path tween is still alive and this is a repeated call
                // for TAKEOFFING.
                if (tweenerCore != null && lastState == HelicopterState.TAKEOFFING)
                {
                    return;
                }

                AnimWheel_Start();
                HelicopterMove_Finish();
                ClearLandingAnim();
                ClearTakeoffAnim();

                takeoffSequence = DOTween.Sequence();
                // Take-off is an eased move to takeoffEndPoint over takeoffTime, then a pause of
                // takeoffWaitTime, then the switch to FLYING.
                takeoffSequence.Append(helicopter.DOMove(takeoffEndPoint.position, takeoffTime, false).SetEase(Ease.InOutQuad));
                takeoffSequence.AppendInterval(takeoffWaitTime);
                takeoffSequence.AppendCallback(() =>
                {
                    // Clearing the field first means that ClearTakeoffAnim, called inside
                    // HelicopterMove_Start, no longer finds this sequence to kill while its own
                    // callback is running.
                    takeoffSequence = null;
                    ChangeState(HelicopterState.FLYING);
                });
             
            }
            else
            {
                // If the buff ends during take-off, landing starts. Its path begins from the
                // current position only, because takeoffEndPoint is added only when coming from
                // FLYING.
                ChangeState(HelicopterState.LANDING);
            }
        }

        private void State_Flying(float lostTime)
        {
            if (lostTime > 0)
            {
                if (tweenerCore != null && lastState == HelicopterState.FLYING)
                {
                    return;
                }

                // The path starts at the helicopter's current position and then follows the
                // DOTweenPath waypoints, so the first lap joins the route from wherever take-off
                // ended.
                movePoints.Clear();
                movePoints.Add(helicopter.position);
                movePoints.AddRange(moveDoTweenPath.path.wps);

                dropFishFoodPerticle.gameObject.SetActive(true);
                // The path is closed only on repeat laps, when lastState is FLYING. The callback
                // nulls tweenerCore so the next FLYING entry passes the guard above and starts
                // another lap.
                HelicopterMove_Start(movePoints.ToArray(), lastState == HelicopterState.FLYING, () =>
                {
                    tweenerCore = null;
                    ChangeState(HelicopterState.FLYING);
                });
            }
            else
            {
                ChangeState(HelicopterState.LANDING);
            }
        }

        private void State_Landing(float lostTime)
        {
            if (lostTime > 0)
            {
                // If the buff comes back during landing, the helicopter turns around into
                // take-off.
                ChangeState(HelicopterState.TAKEOFFING);
            }
            else
            {
                if (tweenerCore != null && lastState == HelicopterState.LANDING)
                {
                    return;
                }

                dropFishFoodPerticle.gameObject.SetActive(false);
                movePoints.Clear();
                movePoints.Add(helicopter.position);

                // Coming from flight, it first returns to takeoffEndPoint before descending.
                if (lastState == HelicopterState.FLYING)
                {
                    movePoints.Add(takeoffEndPoint.position);
                }

                HelicopterMove_Start(movePoints.ToArray(), false, () =>
                {
                    // Once the path ends, it turns to waitPoint's orientation, moves onto
                    // waitPoint, and goes idle. The field is cleared before ChangeState for the
                    // same reason as in take-off.
                    landingSequence = DOTween.Sequence();
                    landingSequence.Append(helicopter.DORotate(waitPoint.eulerAngles, landingRotateTime, RotateMode.Fast).SetEase(Ease.InOutQuad));
                    landingSequence.Append(helicopter.DOMove(waitPoint.position, landingTime, false).SetEase(Ease.InOutQuad));
                    landingSequence.AppendCallback(() =>
                    {
                        landingSequence = null;
                        ChangeState(HelicopterState.IDLING);
                    });
                });
            }
        }
    }
}
