/*
 * Ties DOTween tweens to this component's lifetime: tracked tweens leave the list when they
 * complete or are killed, and any still listed are killed when the GameObject is destroyed.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace FishIdle
{
    public class AutokillDOTweens: MonoBehaviour
    {
        private List<Tween> tweens;
        
        public Tween Track(Tween tween)
        {
            if (tween == null)
            {
                return null;
            }

            if (tweens == null)
            {
                tweens = new List<Tween>(1);
            }

            if (tweens.Contains(tween))
            {
                return tween;
            }

            tweens.Add(tween);
            tween.onKill += () => this.tweens?.Remove(tween);
            tween.onComplete += () => this.tweens?.Remove(tween);
            return tween;
        }

        private void OnDestroy()
        {
            if (tweens != null)
            {
                var ts = this.tweens;
                // Nulling the field before the loop makes the onKill handlers, which use ?., skip
                // removal instead of changing the list being iterated.
                tweens = null;
                foreach (var t in ts)
                {
                    t.Kill();
                }
            }
        }
    }
}
