// Stand-in for Odin Inspector (Sirenix): the inspector attributes the game puts on members (no effect
// outside the editor) and Sirenix.Utilities.LinqExtensions.ForEach, which really runs the action.
using System;
using System.Collections.Generic;

namespace Sirenix.OdinInspector
{
    public enum ButtonSizes { Small = 0, Medium = 22, Large = 31, Gigantic = 62 }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = true)]
    public class ButtonAttribute : Attribute
    {
        public ButtonAttribute(string name, ButtonSizes size) { }
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = true)]
    public sealed class ReadOnlyAttribute : Attribute { }
}

namespace Sirenix.Utilities
{
    public static class LinqExtensions
    {
        public static IEnumerable<T> ForEach<T>(this IEnumerable<T> source, Action<T> action)
        {
            foreach (var item in source) action(item);
            return source;
        }
    }
}
