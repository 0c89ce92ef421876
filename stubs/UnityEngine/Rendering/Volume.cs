// Stand-in for the render pipeline's post-processing volumes (UnityEngine.Rendering: Volume,
// VolumeProfile, VolumeComponent, VolumeParameter<T>, FloatParameter, ClampedFloatParameter,
// Vector2Parameter; UnityEngine.Rendering.Universal.Vignette): the values are kept, nothing is rendered.
using System.Collections.Generic;

namespace UnityEngine.Rendering
{
    public abstract class VolumeParameter { }

    public class VolumeParameter<T> : VolumeParameter
    {
        public VolumeParameter(T value) { this.value = value; }
        public virtual T value { get; set; }
    }

    public class FloatParameter : VolumeParameter<float>
    {
        public FloatParameter(float value) : base(value) { }
    }

    public class ClampedFloatParameter : FloatParameter
    {
        public float min, max;
        public ClampedFloatParameter(float value, float min, float max) : base(value) { this.min = min; this.max = max; }
        public override float value { get => base.value; set => base.value = Mathf.Clamp(value, min, max); }
    }

    public class Vector2Parameter : VolumeParameter<Vector2>
    {
        public Vector2Parameter(Vector2 value) : base(value) { }
    }

    public class VolumeComponent : ScriptableObject
    {
        public bool active { get; set; } = true;
    }

    public sealed class VolumeProfile : ScriptableObject
    {
        public List<VolumeComponent> components = new List<VolumeComponent>();

        /// <summary>
        /// The overrides argument is ignored here, so no parameter's override state is set, and
        /// adding a type the profile already holds just appends a second component, unlike Unity,
        /// which throws in that case.
        /// </summary>
        public T Add<T>(bool overrides = false) where T : VolumeComponent
        {
            var c = CreateInstance<T>();
            components.Add(c);
            return c;
        }

        public bool TryGet<T>(out T component) where T : VolumeComponent
        {
            foreach (var c in components)
                if (c is T t) { component = t; return true; }
            component = null;
            return false;
        }
    }

    public class Volume : MonoBehaviour
    {
        public VolumeProfile sharedProfile;
    }
}

namespace UnityEngine.Rendering.Universal
{
    public sealed class Vignette : VolumeComponent
    {
        public ClampedFloatParameter intensity = new ClampedFloatParameter(0, 0, 1);
        public ClampedFloatParameter smoothness = new ClampedFloatParameter(0.2f, 0.01f, 1);
        public Vector2Parameter center = new Vector2Parameter(new Vector2(0.5f, 0.5f));
    }
}
