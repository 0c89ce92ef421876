// Stand-in for the Joystick Pack's Joystick base class (global namespace): the pack's drag math, so a
// drag (OnDrag with a screen position) sets Direction. The pack's axis options and snapping are left
// out: their enum AxisOptions lives in the game's src/Joystick.cs, which this assembly cannot see.
// handle, canvas, cam and input are protected (the game's subclass uses them).
using UnityEngine;
using UnityEngine.EventSystems;

public class Joystick : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler
{
    public float Horizontal => input.x;
    public float Vertical => input.y;
    public Vector2 Direction => new Vector2(Horizontal, Vertical);

    [SerializeField] private float handleRange = 1;
    [SerializeField] private float deadZone = 0;
    [SerializeField] protected RectTransform background = null;
    [SerializeField] protected RectTransform handle = null;
    private RectTransform baseRect = null;
    protected Canvas canvas;
    protected Camera cam;
    protected Vector2 input = Vector2.zero;

    protected virtual void Start()
    {
        baseRect = GetComponent<RectTransform>();
        canvas = GetComponentInParent<Canvas>();
        if (canvas == null) Debug.LogError("The Joystick is not placed inside a canvas");
        handle.anchoredPosition = Vector2.zero;
    }

    public virtual void OnPointerDown(PointerEventData eventData) => OnDrag(eventData);

    public void OnDrag(PointerEventData eventData)
    {
        cam = null;
        if (canvas.renderMode == RenderMode.ScreenSpaceCamera) cam = canvas.worldCamera;
        Vector2 position = RectTransformUtility.WorldToScreenPoint(cam, background.position);
        Vector2 radius = background.sizeDelta * 0.5f;
        Vector2 delta = eventData.position - position;
        input = new Vector2(delta.x / (radius.x * canvas.scaleFactor), delta.y / (radius.y * canvas.scaleFactor));
        float magnitude = input.magnitude;
        if (magnitude <= deadZone) input = Vector2.zero;
        else if (magnitude > 1) input = input.normalized;
        handle.anchoredPosition = new Vector2(input.x * radius.x * handleRange, input.y * radius.y * handleRange);
    }

    public virtual void OnPointerUp(PointerEventData eventData)
    {
        input = Vector2.zero;
        handle.anchoredPosition = Vector2.zero;
    }

    protected Vector2 ScreenPointToAnchoredPosition(Vector2 screenPosition)
    {
        if (!RectTransformUtility.ScreenPointToLocalPointInRectangle(baseRect, screenPosition, cam, out Vector2 localPoint))
            return Vector2.zero;
        Vector2 size = baseRect.sizeDelta;
        return localPoint - new Vector2(background.anchorMax.x * size.x, background.anchorMax.y * size.y)
               + new Vector2(baseRect.pivot.x * size.x, baseRect.pivot.y * size.y);
    }
}
