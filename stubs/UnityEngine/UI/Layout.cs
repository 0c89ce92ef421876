// Stand-in for UnityEngine.UI's layout components (LayoutGroup, HorizontalOrVerticalLayoutGroup,
// ContentSizeFitter): there is no layout pass, so the rebuild calls do nothing.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class LayoutGroup : UIBehaviour
    {
        public virtual void SetLayoutHorizontal() { }
        public virtual void SetLayoutVertical() { }
    }

    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup { }

    public class ContentSizeFitter : UIBehaviour
    {
        public virtual void SetLayoutHorizontal() { }
        public virtual void SetLayoutVertical() { }
    }
}
