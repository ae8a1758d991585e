// Namespaces that files of this part import and that no file declares (as 033's ImportedNamespaces.cs does for the
// others), so that their using lines resolve.
namespace Vallalia.Services { }
namespace Vallalia.WebClientLib { }
namespace Vallalia.Data.Interfaces { }
namespace Vallalia.Data.Interfaces.Controller { }
namespace Vallalia.Data.Interfaces.Repositories { }
