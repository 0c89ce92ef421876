// Stand-in for UnityEngine.Renderer, MeshRenderer, SkinnedMeshRenderer, SpriteRenderer, Sprite, Light and
// LightShadows: state only, nothing is drawn. A renderer's bounds are those of a unit mesh at its
// transform (size = lossyScale), as no meshes exist here.
namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;

        public Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return new Bounds { center = transform.position, size = new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)) };
            }
        }
    }

    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }

    public sealed class SpriteRenderer : Renderer
    {
        public Vector2 size { get; set; } = Vector2.one;
    }

    public sealed class Sprite : Object { }

    public enum LightShadows { None, Hard, Soft }

    public sealed class Light : Behaviour
    {
        public LightShadows shadows { get; set; }
        public float shadowStrength { get; set; } = 1;
    }
}
