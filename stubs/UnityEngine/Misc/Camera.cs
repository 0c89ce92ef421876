// Stand-in for UnityEngine.Camera: a perspective camera whose point conversions are computed for real
// from its transform (position, rotation), fieldOfView (vertical, degrees) and the Screen size.
// Camera.main = the first enabled camera tagged "MainCamera", else the first camera.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000;
        public float aspect => (float)Screen.width / Screen.height;

        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (var cam in FindObjectsOfType<Camera>())
                {
                    if (cam.enabled && cam.CompareTag("MainCamera")) return cam;
                    if (first == null) first = cam;
                }
                return first;
            }
        }

        float TanHalfFov => (float)System.Math.Tan(fieldOfView * System.Math.PI / 360);

        // Camera-space direction (z = 1) through a viewport point.
        Vector3 ViewportDirection(float vx, float vy) =>
            new Vector3((vx * 2 - 1) * TanHalfFov * aspect, (vy * 2 - 1) * TanHalfFov, 1);

        public Ray ViewportPointToRay(Vector3 pos)
        {
            Vector3 dir = transform.TransformDirection(ViewportDirection(pos.x, pos.y));
            return new Ray(transform.position + dir * nearClipPlane, dir.normalized);
        }

        public Ray ScreenPointToRay(Vector3 pos) =>
            ViewportPointToRay(new Vector3(pos.x / Screen.width, pos.y / Screen.height, pos.z));

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = transform.InverseTransformPoint(position);
            float ndcX = v.x / (v.z * TanHalfFov * aspect), ndcY = v.y / (v.z * TanHalfFov);
            return new Vector3((ndcX + 1) * 0.5f * Screen.width, (ndcY + 1) * 0.5f * Screen.height, v.z);
        }

        // position.z = distance in front of the camera, as in Unity.
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 d = ViewportDirection(position.x / Screen.width, position.y / Screen.height) * position.z;
            return transform.position + transform.TransformDirection(d);
        }
    }
}
