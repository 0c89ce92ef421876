// Namespaces the game imports that supply no types: the other names of modules that live in
// DORLABEX.View, DORLABEX.EventDispacher, DORLABEX.Util and DORLABEX.UI, and modules none of whose
// types are used. Empty declarations so that their using lines compile.
namespace DL.View { }
namespace DL.Singleton { }
namespace DORLABEX.Signal { }
namespace DORLABEX.Singleton { }
namespace DORLABEX.UI.Tween { }
namespace DORLABEX.Tweening { }
namespace DORLABEX.Math.Hash { }
namespace DORLABEX.Math.Extension { }
namespace DORLABEX.Util.Exts { }
namespace DORLABEX.MessageCenter { }
namespace DORLABEX.LocalRecord { }
