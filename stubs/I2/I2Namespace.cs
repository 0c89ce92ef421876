// Stand-in for I2 Localization's root namespace: the game imports `I2` but uses nothing from it directly
// (I2.Loc is the working replacement in this folder's other files).
namespace I2
{
    // A namespace with no types does not exist in another assembly's metadata, so this keeps `using I2;` valid.
    public static class NamespacePlaceholder { }
}
