// Stand-in for DemiLib's namespaces (DG.DemiLib, DG.DemiLib.External): imported by the game, nothing used.
namespace DG.DemiLib
{
    // A namespace with no types does not exist in another assembly's metadata, so this keeps the `using` valid.
    public static class NamespacePlaceholder { }
}

namespace DG.DemiLib.External
{
    public static class NamespacePlaceholder { }
}
