// Stand-in for UnityEngine.RectTransformUtility: Unity's math between screen points and a
// RectTransform's plane. A null camera means a screen-space-overlay canvas (world = screen pixels).
namespace UnityEngine
{
    public static class RectTransformUtility
    {
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint) =>
            cam == null ? new Vector2(worldPoint.x, worldPoint.y) : (Vector2)cam.WorldToScreenPoint(worldPoint);

        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam,
            out Vector3 worldPoint)
        {
            worldPoint = Vector2.zero;
            Ray ray = cam == null
                ? new Ray(new Vector3(screenPoint.x, screenPoint.y, -100), Vector3.forward)
                : cam.ScreenPointToRay(screenPoint);
            var plane = new Plane(rect.rotation * new Vector3(0, 0, -1), rect.position);
            if (!plane.Raycast(ray, out float enter)) return false;
            worldPoint = ray.GetPoint(enter);
            return true;
        }

        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam,
            out Vector2 localPoint)
        {
            localPoint = Vector2.zero;
            if (!ScreenPointToWorldPointInRectangle(rect, screenPoint, cam, out Vector3 world)) return false;
            localPoint = rect.InverseTransformPoint(world);
            return true;
        }
    }
}
