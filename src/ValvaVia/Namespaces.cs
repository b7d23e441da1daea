// Namespaces that files of the program import but that hold nothing they use.
namespace Tools { }
namespace ProjectConfigTool { }
namespace ConfigToolII.Config { }
namespace ExceptionHandling { }
namespace Solrenor.SocSys { }
namespace Solrenor.UnitSurveillance { }
namespace Extensions { }
