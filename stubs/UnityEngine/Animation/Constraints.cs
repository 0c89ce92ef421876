// Stand-in for UnityEngine.Animations' ParentConstraint, PositionConstraint and ConstraintSource: the
// sources are kept; nothing is constrained. SetSource at index == count adds the source, because the
// blank placeholder objects carry none of the sources set in the editor.
using System.Collections.Generic;

namespace UnityEngine.Animations
{
    public struct ConstraintSource
    {
        public Transform sourceTransform { get; set; }
        public float weight { get; set; }
    }

    public abstract class ConstraintBase : Behaviour
    {
        readonly List<ConstraintSource> sources = new List<ConstraintSource>();
        public int sourceCount => sources.Count;
        public int AddSource(ConstraintSource source) { sources.Add(source); return sources.Count - 1; }
        public void RemoveSource(int index) => sources.RemoveAt(index);
        public ConstraintSource GetSource(int index) => sources[index];
        public void SetSource(int index, ConstraintSource source)
        {
            if (index == sources.Count) sources.Add(source);
            else sources[index] = source;
        }
    }

    public sealed class ParentConstraint : ConstraintBase { }
    public sealed class PositionConstraint : ConstraintBase { }
}
