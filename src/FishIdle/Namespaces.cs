// The game's own namespaces that some scripts import but that hold no type yet: declared empty so
// the using lines compile.
namespace FishIdle.Excel { }
namespace FishIdle.Language { }
namespace FishIdle.Native { }
namespace FishIdle.Game.MsgCenter.CMD { }
