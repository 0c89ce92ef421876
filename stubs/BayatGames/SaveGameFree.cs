// Stand-in for Bayat Games' Save Game Free namespace: imported by the game, nothing from it is used.
namespace BayatGames.SaveGameFree
{
    // A namespace with no types does not exist in another assembly's metadata, so this keeps the `using` valid.
    public static class NamespacePlaceholder { }
}
