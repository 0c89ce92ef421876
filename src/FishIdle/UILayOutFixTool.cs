/*
 * Forces layout passes on the ContentSizeFitters and layout groups beneath this object.
 * RefreshLayout collects the components again so later additions are included.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine.UI;

namespace FishIdle
{
    public class UILayOutFixTool : MonoBase
    {
        public List<ContentSizeFitter> sizeFitters;
        public List<HorizontalOrVerticalLayoutGroup> _layoutGroups;
        protected override void Awake()
        {
            base.Awake();
            Init();
        }

        private void Init()
        {
            sizeFitters = transform.GetComponentsInChildren<ContentSizeFitter>().ToList();
            _layoutGroups = transform.GetComponentsInChildren<HorizontalOrVerticalLayoutGroup>().ToList();
        }

        public void RefreshLayout()
        {
            Init();
            Refresh();
            // Runs a second pass 0.2 seconds later. The true argument ignores timeScale, so the
            // pass still runs when time is paused.
            DOVirtual.DelayedCall(0.2f, Refresh, true);
        }
        private void Refresh()
        {
            sizeFitters?.ForEach(s =>
            {
                s.SetLayoutHorizontal();
                s.SetLayoutVertical();
            });
            _layoutGroups?.ForEach(l =>
            {
                l.SetLayoutHorizontal();
                l.SetLayoutVertical();
            });
        }
    }
}
