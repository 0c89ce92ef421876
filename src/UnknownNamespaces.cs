// Namespaces that some scripts import but that supply nothing they use (their origin is not in the
// project). Each is declared empty so the using lines compile.
namespace Manager { }
namespace GateDF { }
namespace EventLoop { }
namespace InterfaceHub { }
namespace AudioChoice { }
namespace TablePlaymaker { }
namespace DC { }
namespace Mkey { }

// Types that some scripts import with `using static` but never use; their origin is unknown too.
public static class AI_FlowField { }
public static class AIMove { }
