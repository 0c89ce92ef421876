/*
 * While enabled, loops a fade on this object's CanvasGroup, adding one if absent: 0.2 s from
 * transparent to opaque, then 0.8 s back to transparent, repeating without end.
 */
using DG.Tweening;
using DL.UnityExtensions;
using UnityEngine;

namespace FishIdle
{
    public class FadeAnim : MonoBase
    {
        private void OnEnable()
        {
            var group = transform.GetOrAddComponent<CanvasGroup>();
            var sequence = DOTween.Sequence();
            sequence.Append(group.DOFade(1, 0.2f).From(0));
            sequence.Append(group.DOFade(0, 0.8f));
            sequence.SetLoops(-1);
            // Tagging the tween with the GameObject's instance ID lets OnDisable kill it by that
            // ID; re-enabling builds a fresh sequence.
            sequence.SetId(gameObject.GetInstanceID());
        }

        private void OnDisable()
        {
            DOTween.Kill(gameObject.GetInstanceID());
        }
    }
}
