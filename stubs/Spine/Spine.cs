// Stand-in for the Spine runtime's namespace: the game imports `Spine` but uses nothing from it.
namespace Spine
{
    // A namespace with no types does not exist in another assembly's metadata, so this keeps `using Spine;` valid.
    public static class NamespacePlaceholder { }
}
