/*
 * Pickup effect that pops an object out by a random offset and then flies it to a target point.
 * When it arrives, the object is handed to ExtentionFun.Push, hidden, and the completion callback
 * runs. Initialize must run before FlyToUI. It places the object at the spawn position plus
 * offset, activates it and stores the callback that the end of FlyToUI's sequence invokes.
 */
using DG.Tweening;
using DORLABEX.Util;
using UnityEngine;
using Random = UnityEngine.Random;

namespace FishIdle
{
    public class EffectExp : MonoBehaviour
    {
        //水平方向角度范围
        [Header("生成角度范围")] public float minHorSpawnAngle = 10;
        public float maxHorSpawnAngle = 30;

        //垂直方向角度范围
        public float minVerSpawnAngle = 10;
        public float maxVerSpawnAngle = 30;

        [Header("弹出距离")] public float minDistance = 1;
        public         float maxDistance     = 2;
        [Header("生成偏移量")] public          Vector3 offset;

        [Header("飞向目标的速度")] public         float   flyTime = 1.5f;
        private                         Vector3 radPos  = Vector3.zero;
        private                         float   horAngle;
        private                         float   verAngle;
        private                         float   distance;
        private                         System.Action onFinish;
        private                         Vector3       uiPos;

        private int RandomSign()
        {
            return Random.Range(0, 2) != 0 ? 1 : -1;
        }

        /// <summary>
        /// Builds the pop-out offset. x is drawn from the horizontal range and y from the vertical
        /// range, each with a random sign, since Random.Range(0, 2) yields 0 or 1. z stays 0
        /// because radPos starts at zero and z is never written. With the defaults of 10 to 30, a
        /// result could be (-17, 25, 0).
        /// </summary>
        private Vector3 GetRandomForce()
        {
            radPos.x = Random.Range(minHorSpawnAngle, maxHorSpawnAngle) * RandomSign();
            radPos.y = Random.Range(minVerSpawnAngle, maxVerSpawnAngle) * RandomSign();
            return radPos;
        }

        public void Initialize(Vector3 position, System.Action onFinish)
        {
            this.onFinish                    =  onFinish;
            transform.localPosition          =  position + offset;
            gameObject.SetActive(true);
        }

        public void FlyToUI(Vector3 UIPos)
        {
            // The sequence pops the object out to the random offset, pauses 0.1 s, then eases to
            // UIPos in local space over flyTime.
            var seq = DOTween.Sequence();
            seq.SetSpeedBased(true);
            seq.Append(transform.DOLocalMove(transform.localPosition + GetRandomForce(), 0.5f));
            seq.AppendInterval(0.1f);
            seq.Append(transform.DOLocalMove(UIPos, flyTime).SetEase(Ease.InOutSine));
            seq.AppendCallback(() =>
            {
                ExtentionFun.Push(gameObject);
                gameObject.SetActive(false);
                onFinish?.Invoke();
            });
        }
    }
}
