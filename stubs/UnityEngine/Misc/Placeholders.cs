// Stand-in for UnityEngine.Assertions and UnityEngine.UIElements: imported by the game, nothing used.
namespace UnityEngine.Assertions
{
    // A namespace with no types does not exist in another assembly's metadata, so this keeps the `using` valid.
    public static class NamespacePlaceholder { }
}

namespace UnityEngine.UIElements
{
    public static class NamespacePlaceholder { }
}
