// Namespaces the game imports that supply no types: modules none of whose types are used, and the
// DORLABEX names of modules that live under DL (DORLABEX.Cache = DL.Cache, DORLABEX.UnityExtensions
// = DL.UnityExtensions, DORLABEX.MelravanAdapter = DL.MelravanAdapter). Empty declarations so that
// their using lines compile.
namespace DL.Res { }
namespace DL.CSVConf { }
namespace DL.Sound { }
namespace DL.Pool { }
namespace DL.Pools { }
namespace DL.Pools.Detail { }
namespace DL.Entity { }
namespace DL.Utils { }
namespace DL.UnityExtensions.UnityEngineExtensions { }
namespace DL.UnityExtensions.Event { }
namespace DL.Unity { }
namespace DL.Unity.UI { }
namespace DL.UIFramework { }
namespace DL.RefactorUI { }
namespace DL.Localization { }
namespace DL.Id { }
namespace DL.Extensions { }
namespace DL.DesignPattern { }
namespace DL.Config.Extend { }
namespace DORLABEX.Cache { }
namespace DORLABEX.MelravanAdapter { }

namespace DORLABEX.UnityExtensions
{
    /// <summary>Named by a using static; the extension methods are DL.UnityExtensions.UnityObjectExtensions.</summary>
    public static class UnityEngineExtensions
    {
    }
}
