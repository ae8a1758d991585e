// Namespaces that the workflow program's start (out.g.cs) imports and no file declares, declared empty so the
// using lines resolve (as 107_vallaliaworkflow3ui/src/ImportedNamespaces.cs does for the library).
namespace Vallalia.Database { }
namespace Vallalia.Fibu.BankImp { }
namespace Vallalia.Fibu.Posting { }
namespace Vallalia.Lizenz { }
namespace Vallalia.Common.ApplicationServices { }
namespace Vallalia.Common.ApplicationServices.Controls { }
