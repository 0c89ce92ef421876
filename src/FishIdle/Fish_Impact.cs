/*
 * Each call to Impact slides the object by its local offset over 0.7 seconds, easing out
 * exponentially.
 */
using DG.Tweening;
using UnityEngine;

namespace FishIdle
{
    public class Fish_Impact : MonoBehaviour
    {
        public Vector3 m_Offset = new Vector3(0,0,20);
        public void Impact()
        {
            "击退".CLog();
            transform.DOLocalMove( transform.localPosition+m_Offset, 0.7f).SetEase(Ease.OutExpo);
        }
    }
}
