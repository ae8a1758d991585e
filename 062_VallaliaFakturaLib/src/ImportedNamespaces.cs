// Namespaces that files of this part import and that no file declares (as 033's ImportedNamespaces.cs does for the
// others), so that their using lines resolve.
namespace Vallalia.Lizenz { }
namespace Vallalia.FakturaLib.Controls.Grid { }
namespace Vallalia.Data.Faktura.DataTransferObjects { }
namespace Vallalia.Data.Faktura.QueryFilter { }
namespace Vallalia.Data.Faktura.Service { }
namespace Vallalia.Data.Faktura.Properties { }
namespace Vallalia.StammdatenRepositoryLib.Repositories { }
namespace Vallalia.C1Controls { }
namespace DrariRia.Repositories { }
