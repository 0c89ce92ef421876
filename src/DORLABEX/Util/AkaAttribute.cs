using System;

namespace DORLABEX.Util
{
    /// <summary>
    /// A display name (and colour) for a field or enum member in the inspector; no effect at run time.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    public class AkaAttribute : Attribute
    {
        public readonly string aka;
        public readonly string color;

        public AkaAttribute(string aka, string color = null)
        {
            this.aka = aka;
            this.color = color;
        }
    }
}
