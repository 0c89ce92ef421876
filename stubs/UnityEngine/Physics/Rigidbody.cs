// Stand-in for UnityEngine.Rigidbody, CharacterJoint and their enums: settings and velocity are kept,
// MovePosition/MoveRotation move the transform at once; the only simulation is that the physics step after
// FixedUpdate slows a non-kinematic body by its linear drag and moves it by its velocity (no gravity or contacts;
// AddForce only changes velocity as one fixed step of ForceMode.Force on mass 1).
namespace UnityEngine
{
    public enum CollisionDetectionMode { Discrete, Continuous, ContinuousDynamic, ContinuousSpeculative }
    public enum RigidbodyInterpolation { None, Interpolate, Extrapolate }

    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public float drag { get; set; }
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;
        public bool freezeRotation { get; set; }
        public RigidbodyInterpolation interpolation { get; set; }
        public CollisionDetectionMode collisionDetectionMode { get; set; }
        public Vector3 position => transform.position;

        public void MovePosition(Vector3 position) => transform.position = position;
        public void MoveRotation(Quaternion rot) => transform.rotation = rot;
        public void AddForce(Vector3 force) => velocity += force * Time.fixedDeltaTime;

        // The physics step (EngineHost runs it after FixedUpdate): the drag slows the body, then it moves by its velocity.
        internal void Simulate(float dt)
        {
            if (isKinematic) return;
            velocity *= Mathf.Max(0f, 1f - drag * dt);
            if (velocity != Vector3.zero) transform.position += velocity * dt;
        }
    }

    public class CharacterJoint : Component
    {
        public Rigidbody connectedBody { get; set; }
        public Vector3 connectedAnchor { get; set; }
        public bool autoConfigureConnectedAnchor { get; set; } = true;
    }
}
